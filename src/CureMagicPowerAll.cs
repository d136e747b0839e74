/*
 * Restores one point to every MP slot of each living party member during battle, after the base
 * class's spell start has run. A first pass over Party builds TargetList with one flag per slot,
 * and a second pass spawns an effect over each flagged portrait. MP is raised only after a
 * half-second wait, and then either a success message or a no-target message is shown. Every wait
 * is divided by BattleSpeed, so a speed of 2 halves it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Magic/CureMagicPowerAll")]

public class CureMagicPowerAll : Magic
{
    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager,int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;


        yield return base.BattleAction(RPGSceneManager,party,target);
        string targetName = "";
        bool isHit = false;

        // One entry per Party slot, in slot order, so the later loops can index it with the same
        // i; empty and dead slots get false.
        List<bool> TargetList = new();
        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            //以下味方にかけるとき
            if(BattleManager.Party[i] == null)
            {
                TargetList.Add(false);
            }
            else if (!BattleManager.Party[i].BattleParameter.Dead)
            {
                if (targetName == "") 
                {
                    targetName = BattleManager.Party[i].CharaName;
                }
                TargetList.Add(true);
                isHit = true;
            }
            else
            {
                TargetList.Add(false);
            }
        }

        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            if (TargetList[i])
            {
                GameObject effectIns = Instantiate(BattleEffect, RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[i].gameObject.transform.localPosition, Quaternion.identity, RPGSceneManager.BattleSystem.BattleImageController.transform);
                effectIns.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[i].gameObject.transform.localPosition;
                effectIns.GetComponent<Animator>().SetFloat("speed", battleSpeed);
                // Cleared after the first flagged member's effect is created, so every later
                // effect in this loop is instantiated with sound effects disabled.
                AudioManager.IsEnablePlaySE = false;
            }
        }
        // Turned back on after the loop, whether or not any effect was spawned.
        AudioManager.IsEnablePlaySE = true;
        if (isHit)
        {
            yield return new WaitForSeconds(0.5f / battleSpeed);

            for (int i = 0; i < BattleManager.Party.Length; i++)
            {
                if (TargetList[i])
                {
                    for (int j = 0; j < BattleManager.Party[i].BattleParameter.MP.Length; j++)
                    {
                        // A slot only rises when it is below its cap, so a slot at 3 of 5 becomes
                        // 4 while a slot at 5 of 5 stays; one cast cannot push a slot past
                        // MaxMPHosei.
                        if (BattleManager.Party[i].BattleParameter.MP[j] < BattleManager.Party[i].BattleParameter.MaxMPHosei[j])
                        {
                            BattleManager.Party[i].BattleParameter.MP[j] += 1;
                        }
                    }
                }
            }

            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_PARTY_ACTION30", Local.OTHER);
            yield return new WaitForSeconds(1.2f / battleSpeed);
        }
        else
        {
            // Reached only when every slot was empty or dead, so no MP changed and no effect was
            // created.
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_NONE_SKILL", Local.OTHER);
            yield return new WaitForSeconds(1.5f / battleSpeed);
        }
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }
}
