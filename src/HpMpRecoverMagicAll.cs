/*
 * Fully restores HP and MP of every living party member in battle. One pass marks each non-null,
 * not-Dead member in TargetList, indexed like BattleManager.Party, and notes whether anyone
 * qualifies. Effects are then spawned on each target's image. If someone qualified, each target
 * gets a 999-point HP recovery and every MP entry set to the matching MaxMPHosei value. Otherwise
 * the no-effect message is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Magic/HpMpRecoverMagicAll")]
public class HpMpRecoverMagicAll : Magic
{
    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;
        yield return base.BattleAction(RPGSceneManager, party, target);
        int i;
        // Becomes true as soon as one living member is found. It decides both the message and
        // whether any recovery happens.
        bool isPartyAlive = false;
        List<bool> TargetList = new List<bool>();

        string battlePlayerName = "";
        for (i = 0; i < BattleManager.Party.Length; i++)
        {
            if (BattleManager.Party[i] == null)
            {
                TargetList.Add(false);
            }
            else if (!BattleManager.Party[i].BattleParameter.Dead)
            {
                if (battlePlayerName == "")
                {
                    battlePlayerName = BattleManager.Party[i].CharaName;
                }
                TargetList.Add(true);
                isPartyAlive = true;
            }
            else
            {
                TargetList.Add(false);
            }
        }

        for (i = 0; i < BattleManager.Party.Length; i++)
        {
            if (TargetList[i])
            {
                // Instantiate with a parent takes a world position, so localPosition is set again
                // on the next line to sit the effect on the member's image.
                GameObject go = Instantiate(BattleEffect, RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[i].gameObject.transform.localPosition, Quaternion.identity, RPGSceneManager.BattleSystem.BattleImageController.transform);
                go.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[i].gameObject.transform.localPosition;
                go.GetComponent<Animator>().SetFloat("speed", battleSpeed);
                // Later spawns in this loop start with sound effects disabled. The flag is
                // restored right after the loop.
                AudioManager.IsEnablePlaySE = false;
            }
        }
        AudioManager.IsEnablePlaySE = true;

        if (isPartyAlive)
        {
            yield return new WaitForSeconds(0.5f / battleSpeed);
            for (i = 0; i < BattleManager.Party.Length; i++)
            {
                if (TargetList[i])
                {
                    // Recovery coroutines run side by side on BattleSystem. MP is written
                    // immediately, without waiting for them.
                    RPGSceneManager.BattleSystem.StartCoroutine(RPGSceneManager.BattleSystem.PlayerRecover(i, 999));
                    // MP and MaxMPHosei are read with the same index j, so MaxMPHosei needs at
                    // least as many entries as MP.
                    for (int j = 0; j < BattleManager.Party[i].BattleParameter.MP.Length; j++)
                    {
                        BattleManager.Party[i].BattleParameter.MP[j] = BattleManager.Party[i].BattleParameter.MaxMPHosei[j];
                    }
                }
            }

            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_MAGIC_MESSAGE_RECOVER_HP_MP", Local.OTHER);
            yield return new WaitForSeconds(1.2f / battleSpeed);
        }
        else
        {
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_NONE_SKILL", Local.OTHER);
            // With no living member there is no 0.5 second pause, only this 1.5 second one.
            yield return new WaitForSeconds(1.5f / battleSpeed);
        }
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }
}
