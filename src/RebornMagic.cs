/*
 * Revives one fallen ally at a cost to the caster, both in battle and from the menu. BattleAction
 * first runs the shared Magic.BattleAction. Only when the target's Condition is し does it reset
 * the target to ふつう, play effects on both target and caster, hit the caster for 999 and restore
 * the target to MaxHP. FieldAction writes the same kind of result straight into the parameters and
 * reports success as the last value it yields.
 */
using UnityEngine;
using System.Collections.Generic;

//蘇生魔法
[CreateAssetMenu(menuName = "Magic/RebornMagic")]
public class RebornMagic : Magic
{
    /// <summary>
    /// Prefab played over the caster's image, while the base BattleEffect plays over the revived
    /// target.
    /// </summary>
    [SerializeField]
    private GameObject BattleEffect2;

    public override System.Collections.IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;

        yield return base.BattleAction(RPGSceneManager, party, target);

        var targetNumber = target;
        if (BattleManager.Party[target].BattleParameter.Condition == Condition.し)
        {
            // Instantiate with a parent treats the position argument as world space, so the next
            // line reassigns localPosition to place the effect over the party slot image.
            var anime = Instantiate(BattleEffect, RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[targetNumber].gameObject.transform.localPosition, Quaternion.identity, RPGSceneManager.BattleSystem.BattleImageController.transform);
            anime.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[targetNumber].gameObject.transform.localPosition;
            anime.GetComponent<Animator>().SetFloat("speed", battleSpeed);

            // Condition is reset before the wait and the recovery, so the target is already ふつう
            // while the effects play.
            BattleManager.Party[targetNumber].BattleParameter.Condition = Condition.ふつう;

            var anime2 = Instantiate(BattleEffect2, RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[party].gameObject.transform.localPosition, Quaternion.identity, RPGSceneManager.BattleSystem.BattleImageController.transform);
            anime2.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[party].gameObject.transform.localPosition;
            anime2.GetComponent<Animator>().SetFloat("speed", battleSpeed);

            // Waits scale inversely with BattleSpeed: at speed 2 this pause is 1.5 / 2 = 0.75
            // seconds.
            yield return new WaitForSeconds(1.5f / battleSpeed);

            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get(BattleMessageKey, Local.OTHER).Replace("{name}", RPGSceneManager.BattleManager.Party[targetNumber].charaName);
            // The caster's damage is started as its own coroutine and not awaited, so it plays
            // alongside the target's recovery, which this method does wait for.
            RPGSceneManager.StartCoroutine(RPGSceneManager.BattleSystem.PlayerDamage(party, 999, false));
            yield return RPGSceneManager.BattleSystem.PlayerRecover(targetNumber, BattleManager.Party[targetNumber].BattleParameter.MaxHP);//回復処理（キャラメーション付き）
            RPGSceneManager.BattleSystem.RefleshBattleStatusWindow();//ステータス再読み込み
            RPGSceneManager.BattleSystem.RefleshCondition();//状態異常再読み込み
        }
        else
        {
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_NONE_SKILL", Local.OTHER);
            yield return new WaitForSeconds(1.5f / battleSpeed);//待機
        }

        yield return null;
    }

    public override System.Collections.IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        bool isSuccessful = true;
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;

        var targetNumber = target;

        // A caster whose own Condition is し cannot cast from the menu, so nothing changes and
        // false is yielded.
        if(BattleManager.Party[party].BattleParameter.Condition == Condition.し)
        {
            isSuccessful = false;
        }
        else if(BattleManager.Party[targetNumber].BattleParameter.Condition == Condition.し)
        {
            BattleManager.Party[targetNumber].BattleParameter.Condition = Condition.ふつう;
            BattleManager.Party[targetNumber].BattleParameter.HP = BattleManager.Party[targetNumber].BattleParameter.MaxHP;

            GameObject anime = Instantiate(BattleEffect, RPGSceneManager.MainMenu.MagicImage.battlePlayerImages[targetNumber].gameObject.transform.localPosition, Quaternion.identity, RPGSceneManager.MainMenu.MagicImage.transform);
            anime.gameObject.transform.localPosition = RPGSceneManager.MainMenu.MagicImage.battlePlayerImages[targetNumber].gameObject.transform.localPosition;
            anime.GetComponent<Animator>().SetFloat("speed", battleSpeed);

            // The caster's HP drops to 0 inside a dungeon, or anywhere when
            // SkillManager.IsFukkatsu is false for the caster. Only outside a dungeon with
            // IsFukkatsu true does the caster keep HP and skip the second effect.
            if (RPGSceneManager.InDungeon || !RPGSceneManager.SkillManager.IsFukkatsu(BattleManager.Party[party].BattleParameter))
            {
                BattleManager.Party[party].BattleParameter.HP = 0;

                var anime2 = Instantiate(BattleEffect2, RPGSceneManager.MainMenu.MagicImage.battlePlayerImages[party].gameObject.transform.localPosition, Quaternion.identity, RPGSceneManager.MainMenu.MagicImage.transform);
                anime2.gameObject.transform.localPosition = RPGSceneManager.MainMenu.MagicImage.battlePlayerImages[party].gameObject.transform.localPosition;
                anime2.GetComponent<Animator>().SetFloat("speed", battleSpeed);
            }

            isSuccessful = true;
        }
        else
        {
            isSuccessful = false;
        }

        // The outcome is delivered as the enumerator's final Current value rather than as a return
        // value.
        yield return isSuccessful;
    }
}
