/*
 * Revives every fallen party member in battle. Members whose Condition is Condition.し are
 * collected first, and each gets an effect spawned on its image. After a short pause, each of them
 * is set to Condition.ふつう and healed to MaxHP. The target list is built once, indexed in step with
 * BattleManager.Party, so all later loops agree on who is affected. The closing message depends on
 * whether anyone qualified, and the status window and conditions are redrawn at the end.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "Magic/MiracleList/AllReborn")]
public class AllRebornMagic : Magic
{
    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;
        // The base action only waits one frame, so yielding it first gives every spell the same
        // one-frame start.
        yield return base.BattleAction(RPGSceneManager, party, target);

        List<bool> TargetList = new List<bool>();

        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            // Empty party slots still get an entry, so TargetList[i] always refers to Party[i].
            if (BattleManager.Party[i] == null)
            {
                TargetList.Add(false);
            }
            else if (BattleManager.Party[i].BattleParameter.Condition == Condition.し)
            {
                TargetList.Add(true);
            }
            else
            {
                TargetList.Add(false);
            }
        }

        bool message = false;
        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            if (TargetList[i])
            {
                // With a parent given, Instantiate takes the position as world space, so the next
                // line sets localPosition to put the effect on the member's image inside the
                // controller.
                GameObject go = Instantiate(BattleEffect, RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[i].gameObject.transform.localPosition, Quaternion.identity, RPGSceneManager.BattleSystem.BattleImageController.transform);
                go.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[i].gameObject.transform.localPosition;
                go.GetComponent<Animator>().SetFloat("speed", battleSpeed);
                // Only the first spawn runs with IsEnablePlaySE true. Later spawns in this loop
                // start with it false, and it is switched back on right after the loop.
                AudioManager.IsEnablePlaySE = false;
                message = true;
            }
        }
        AudioManager.IsEnablePlaySE = true;

        // Waits are divided by battle speed, so at speed 2 this pause lasts 0.25 seconds.
        yield return new WaitForSeconds(0.5f / battleSpeed);

        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            if (TargetList[i])
            {
                BattleManager.Party[i].BattleParameter.Condition = Condition.ふつう;
                // Each recovery runs as its own coroutine on BattleSystem. The yield below starts
                // the next one a frame later rather than waiting for this one to finish.
                RPGSceneManager.BattleSystem.StartCoroutine(RPGSceneManager.BattleSystem.PlayerRecover(i, BattleManager.Party[i].BattleParameter.MaxHP));
                yield return null;
            }
        }

        // message is true only if at least one member had Condition.し.
        if (message)
        {
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get(BattleMessageKey, Local.OTHER);
        }
        else
        {
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_NONE_SKILL", Local.OTHER);
        }

        yield return new WaitForSeconds(1.5f / battleSpeed);
        // The redraws come after the final wait, so the window shows the revived state.
        RPGSceneManager.BattleSystem.RefleshBattleStatusWindow();
        RPGSceneManager.BattleSystem.RefleshCondition();
        yield return null;
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }
}
