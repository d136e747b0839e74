/*
 * Defines a command whose effects come from the pre-battle step and the field action.
 * PreBattleAction shows a message, sets IsMamonoyobi on the member and plays a spell animation
 * with sound; BattleAction only yields one frame. FieldAction starts a forced encounter through
 * Player.EncountForce.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Command/Mamonoyobi")]
public class CommandExplorerRace : SpecialCommand
{
    public override IEnumerator PreBattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;
        string cName = BattleManager.Party[party].charaName;

        RPGSceneManager.BattleSystem.SystemMessage =
            Localize.Get("BATTLE_PARTY_ACTION12",Local.OTHER).Replace("{name}", cName);

        BattleManager.Party[party].BattleParameter.IsMamonoyobi = true;

        RPGSceneManager.BattleSystem.BattleImageController.PlayAnime(party, "PlayerMagic");
        // At speed 1 the sound starts 0.2 s into the animation, and the whole step lasts 1.4 /
        // battleSpeed seconds.
        yield return new WaitForSeconds(0.2f / battleSpeed);
        AudioManager.PlaySE(commandSE);

        yield return new WaitForSeconds(1.2f / battleSpeed);
    }

    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party)
    {
        yield return RPGSceneManager.Player.EncountForce();
    }
}
