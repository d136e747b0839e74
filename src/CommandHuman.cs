/*
 * Defines a command that sets two turns of defense before battle and does nothing on its own
 * battle turn. PreBattleAction adds 2 to defBuffTurn, sets IsDefense and plays a short pose with
 * sound. FieldAction shows a message and then sets IsDeffence on the active map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Command/Human")]
public class CommandHuman : SpecialCommand
{
    public override IEnumerator PreBattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {

        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;
        string cName = BattleManager.Party[party].charaName;

        RPGSceneManager.BattleSystem.SystemMessage =
            Localize.Get("BATTLE_PARTY_ACTION33",Local.OTHER).Replace("{name}", cName);
        // Adds to any defBuffTurn already present, so repeated uses stack turns.
        BattleManager.Party[party].BattleParameter.defBuffTurn += 2;
        BattleManager.Party[party].BattleParameter.IsDefense = true;
        AudioManager.PlaySE(commandSE);
        RPGSceneManager.BattleSystem.BattleImageController.PlayAnime(party, "PlayerStopAction");
        yield return new WaitForSeconds(1f / battleSpeed);
        RPGSceneManager.BattleSystem.BattleImageController.PlayAnime(party, "PlayerDefault");
    }

    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party)
    {
        string charaName = RPGSceneManager.BattleManager.Party[party].CharaName;

        yield return RPGSceneManager.MessageWindow.ShowMessage(
            Localize.Get("FIELD_PARTY_ACTION18",Local.OTHER).Replace("{name}", charaName));

        // Set only after the message coroutine has finished.
        RPGSceneManager.ActiveMap.IsDeffence = true;
    }
}
