/*
 * Revives one fallen ally with 1 HP, at no cost to the caster. After the shared
 * Magic.BattleAction, BattleAction acts only when the target's Condition is し: it shows the
 * effect, waits, announces the revival and restores 1 HP. Only then does it set Condition to ふつう
 * and refresh the status and condition displays. FieldAction applies the same result directly to
 * the parameters and yields whether it succeeded.
 */
using UnityEngine;
using System.Collections.Generic;

//蘇生魔法
[CreateAssetMenu(menuName = "Magic/RebornMagic2")]
public class RebornMagic2 : Magic
{
    public override System.Collections.IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;

        yield return base.BattleAction(RPGSceneManager, party, target);

        var targetNumber = target;
        // A target in any other Condition gets the BATTLE_NONE_SKILL message instead, and the turn
        // still spends 1.5 / BattleSpeed seconds.
        if (BattleManager.Party[target].BattleParameter.Condition == Condition.し)
        {
            var anime = Instantiate(BattleEffect, RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[targetNumber].gameObject.transform.localPosition, Quaternion.identity, RPGSceneManager.BattleSystem.BattleImageController.transform);
            anime.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[targetNumber].gameObject.transform.localPosition;
            anime.GetComponent<Animator>().SetFloat("speed", battleSpeed);

            yield return new WaitForSeconds(1.5f / battleSpeed);

            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get(BattleMessageKey, Local.OTHER).Replace("{name}", RPGSceneManager.BattleManager.Party[targetNumber].charaName);
            // The recovery of 1 is awaited before Condition changes, so the target becomes ふつう
            // only after the recovery animation finishes.
            yield return RPGSceneManager.BattleSystem.PlayerRecover(targetNumber, 1);//回復処理（キャラメーション付き）

            BattleManager.Party[targetNumber].BattleParameter.Condition = Condition.ふつう;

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

        // Only the target's Condition is checked here. A target in し is set to ふつう with exactly 1
        // HP, and any other target makes the cast yield false.
        if (BattleManager.Party[targetNumber].BattleParameter.Condition == Condition.し)
        {
            BattleManager.Party[targetNumber].BattleParameter.Condition = Condition.ふつう;
            BattleManager.Party[targetNumber].BattleParameter.HP = 1;

            GameObject anime = Instantiate(BattleEffect, RPGSceneManager.MainMenu.MagicImage.battlePlayerImages[targetNumber].gameObject.transform.localPosition, Quaternion.identity, RPGSceneManager.MainMenu.MagicImage.transform);
            anime.gameObject.transform.localPosition = RPGSceneManager.MainMenu.MagicImage.battlePlayerImages[targetNumber].gameObject.transform.localPosition;
            anime.GetComponent<Animator>().SetFloat("speed", battleSpeed);

            isSuccessful = true;
        }
        else
        {
            isSuccessful = false;
        }

        yield return isSuccessful;
    }
}
