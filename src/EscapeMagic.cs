/*
 * Ends a battle as a successful run, and in the field sets up leaving a dungeon. In battle, two
 * helper coroutines are started on BattleSystem at timed offsets, so the effects over each party
 * portrait and the hide animations overlap. After a further 3 s the battle is closed with IsRun
 * set. In the field, FieldAction only stores EndMenuCroutine on RPGSceneManager for later use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Magic/Escape")]

public class EscapeMagic : Magic
{
    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager,int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;

        yield return base.BattleAction(RPGSceneManager,party,target);
        yield return new WaitForSeconds(0.50f / battleSpeed);
        // Started on BattleSystem and not yielded, so the effects keep playing while this method
        // moves on to the hide step 0.4 s later.
        RPGSceneManager.BattleSystem.StartCoroutine(AnimationCo(RPGSceneManager));
        yield return new WaitForSeconds(0.40f / battleSpeed);
        RPGSceneManager.BattleSystem.StartCoroutine(PlayerHideCo(RPGSceneManager));
        yield return new WaitForSeconds(3.00f / battleSpeed);
        // IsRun is set before CloseBattle so it is already true when the battle closes.
        RPGSceneManager.BattleSystem.IsRun = true;
        RPGSceneManager.BattleSystem.CloseBattle(false);
    }

    IEnumerator AnimationCo(RPGSceneManager RPGSceneManager)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;

        for (int party = 0; party < BattleManager.Party.Length; party++)
        {
            if (BattleManager.Party[party] != null)
            {
                GameObject effectIns = Instantiate(BattleEffect, RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[party].gameObject.transform.localPosition, Quaternion.identity, RPGSceneManager.BattleSystem.BattleImageController.transform);
                effectIns.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[party].gameObject.transform.localPosition;
                effectIns.GetComponent<Animator>().SetFloat("speed", battleSpeed);
                yield return new WaitForSeconds(0.20f / battleSpeed);
            }
        }
    }

    IEnumerator PlayerHideCo(RPGSceneManager RPGSceneManager)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;

        for (int party = 0; party < BattleManager.Party.Length; party++)
        {
            if (BattleManager.Party[party] != null)
            {

                RPGSceneManager.BattleSystem.BattleImageController.PlayAnime(party, "PlayerHide");
                // Each existing member hides 0.2 s after the previous one; empty slots add no
                // delay.
                yield return new WaitForSeconds(0.20f / battleSpeed);
            }
        }
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        if (RPGSceneManager.InDungeon)
        {
            // The coroutine is only created and stored here, not started; the bool yielded next is
            // true in a dungeon and false elsewhere.
            RPGSceneManager.EndMenuCroutine = EndMenuCroutine(RPGSceneManager);
            yield return true;
        }
        else
        { 
            yield return false;
        }
    }

    IEnumerator EndMenuCroutine(RPGSceneManager RPGSceneManager)
    {
        // These menu-side waits are plain seconds and are not divided by BattleSpeed.
        yield return new WaitForSeconds(0.3f);
        yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("MAGIC_FIELD_MESSAGE05", Local.OTHER));
        // Only a map with IsEnableExit clears InDungeon; otherwise a second message is shown and
        // InDungeon stays true.
        if (RPGSceneManager.ActiveMap.IsEnableExit)
        {
            RPGSceneManager.InDungeon = false;
        }
        else
        {
            yield return new WaitForSeconds(0.3f);
            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("MAGIC_FIELD_MESSAGE10", Local.OTHER));
        }
    }
}
