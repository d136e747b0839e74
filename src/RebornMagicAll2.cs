/*
 * Revives every fallen ally at once with 1 HP during battle; outside battle it only yields null.
 * BattleAction marks each party slot holding a member whose Condition is し and plays one effect
 * per marked slot. It then starts a 1 HP recovery for each marked member, resets them to ふつう and
 * shows one shared message.
 */
using UnityEngine;
using System.Collections.Generic;

//全体蘇生魔法
[CreateAssetMenu(menuName = "Magic/RebornMagicAll2")]
public class RebornMagicAll2 : Magic
{
    public override System.Collections.IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;

        yield return base.BattleAction(RPGSceneManager, party, target);

        //死亡しているキャラのみ対象に
        var targetExist = false;
        // One entry per Party slot, in slot order, so later loops can index it with the same i;
        // empty slots are marked false.
        List<bool> TargetList = new List<bool>();
        var targetName = "";
        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            if ((BattleManager.Party[i] == null))
            {
                TargetList.Add(false);//いない場合
            }
            else if (BattleManager.Party[i].BattleParameter.Condition == Condition.し)
            {
                if (targetName == "")
                {
                    targetName = BattleManager.Party[i].CharaName;
                }
                TargetList.Add(true);
                targetExist = true;
            }
            else
            {
                TargetList.Add(false);//対象外
            }
        }

        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            if (TargetList[i] == true)
            {
                var anime = Instantiate(BattleEffect, RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[i].gameObject.transform.localPosition, Quaternion.identity, RPGSceneManager.BattleSystem.BattleImageController.transform);
                anime.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[i].gameObject.transform.localPosition;
                anime.GetComponent<Animator>().SetFloat("speed", battleSpeed);

                // Only the first effect can play its sound: the flag is cleared after each
                // instantiation and set back once all effects exist.
                AudioManager.IsEnablePlaySE = false;//エフェクト音の重複は無し
            }
        }
        AudioManager.IsEnablePlaySE = true;
        
        //対象となる味方がいる場合のみ成功
        if (targetExist)
        {
            // A short 0.5 / BattleSpeed pause lets the effects start before recovery begins.
            yield return new WaitForSeconds(0.5f / battleSpeed);

            for (int i = 0; i < BattleManager.Party.Length; i++)
            {
                if (TargetList[i] == true)
                {
                    // Recoveries are started, not awaited, so all revived members recover at once
                    // while the 1.2 / BattleSpeed wait below covers them.
                    RPGSceneManager.BattleSystem.StartCoroutine(RPGSceneManager.BattleSystem.PlayerRecover(i, 1));//回復処理（キャラメーション付き）

                    BattleManager.Party[i].BattleParameter.Condition = Condition.ふつう;
                }
            }
            
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("MAGIC_BATTLE_MESSAGE_MIRACLE12", Local.OTHER);
            yield return new WaitForSeconds(1.2f / battleSpeed);//待機
        }
        else
        {
            // With no member in Condition し, the spell fails with the BATTLE_NONE_SKILL message.
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_NONE_SKILL", Local.OTHER);
            yield return new WaitForSeconds(1.5f / battleSpeed);//待機
        }
    }

    public override System.Collections.IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }
}
