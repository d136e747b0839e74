/*
 * Battle spell that removes one configured condition from every party member who has it, setting
 * each back to Condition.ふつう with an effect over their portrait. A first pass marks targets in a
 * list parallel to the party array; a second pass spawns the effects and cures them. The single
 * message names only the first member found.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName ="Magic/StatusRecoveryMagicAll")]
public class StatusRecoveryAllMagic : Magic
{
    [SerializeField] private Condition Condition;
    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        var BattleSystem = RPGSceneManager.BattleSystem;
        float battleSpeed = BattleSystem.BattleSpeed;
        var BattleManager = RPGSceneManager.BattleManager;
        yield return base.BattleAction(RPGSceneManager, party, target);
        bool flg = false;
        // There is one entry per party slot, so targetNums[i] lines up with Party[i] in the second
        // loop.
        List<bool> targetNums = new List<bool>();
        string name = "";
        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            if (BattleManager.Party[i] == null)
            {
                targetNums.Add(false);
            }
            else if (BattleManager.Party[i].BattleParameter.Condition == Condition)
            {
                if (name == "")
                {
                    name = BattleManager.Party[i].CharaName;
                }
                targetNums.Add(true);
                flg = true;
            }
            else
            {
                targetNums.Add(false);
            }
        }
        if (flg)
        {
            for (int i = 0; i < BattleManager.Party.Length; i++)
            {
                if (targetNums[i])
                {
                    GameObject inst = Instantiate(BattleEffect, BattleSystem.BattleImageController.battlePlayerImages[i].gameObject.transform.localPosition, Quaternion.identity, BattleSystem.BattleImageController.transform);
                    inst.gameObject.transform.localPosition = BattleSystem.BattleImageController.battlePlayerImages[i].gameObject.transform.localPosition;
                    inst.GetComponent<Animator>().SetFloat("speed", battleSpeed);
                    // Sound effects are switched off while any effect is spawned and switched back
                    // on after the loop.
                    AudioManager.IsEnablePlaySE = false;
                    BattleManager.Party[i].BattleParameter.Condition = Condition.ふつう;

                }
            }
            AudioManager.IsEnablePlaySE = true;
            BattleSystem.SystemMessage = Localize.Get(BattleMessageKey, Local.OTHER).Replace("{name}", name);
        }
        else
        {
            BattleSystem.SystemMessage = Localize.Get("BATTLE_NONE_SKILL", Local.OTHER);
        }
        // The wait shrinks as speed rises: at BattleSpeed 2 it lasts 0.75 s.
        yield return new WaitForSeconds(1.5f / battleSpeed);
        BattleSystem.RefleshBattleStatusWindow();
        BattleSystem.RefleshCondition();
        yield return null;
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        // Yields false, because the spell does nothing outside battle.
        yield return false;
    }
}
