/*
 * A party member's special command that, in battle, shows the cast message, animation, sound and a
 * flash in color. It then runs the assigned magic's battle action on the given target, followed by
 * one more pause. On the field it tries three candidates in order: the event tile in front of the
 * player, the tile under the player, and an NPC on the front square. The first that accepts this
 * command gets the message, the flash and its own command handler; otherwise the no-skill line is
 * appended and shown. PreBattleAction only yields once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Command/Paladin")]
public class CommandPaladin : SpecialCommand
{
    [SerializeField]
    private Color color;
    [SerializeField]
    private Magic magic;

    /// <summary>
    /// バトル内でのアクション
    /// </summary>
    /// <param name="RPGSceneManager"></param>
    /// <param name="party">実行番号</param>
    /// <param name="target">対象番号</param>
    /// <returns></returns>
    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;

        BattleManager BattleManager = RPGSceneManager.BattleManager;
        string charaName = BattleManager.Party[party].charaName;
        RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_PARTY_ACTION25", Local.OTHER).Replace("{name}", charaName);

        RPGSceneManager.BattleSystem.BattleImageController.PlayAnime(party, "PlayerMagic");

        AudioManager.PlaySE(commandSE);

        // The flash finishes before the magic starts, so the two effects never overlap.
        yield return RPGSceneManager.BattleSystem.MagicFlash(color, false);

        // The target index is passed through unchanged, so the caller decides who is affected.
        yield return magic.BattleAction(RPGSceneManager, party, target);

        // Extra pause after the magic ends, 1.5 seconds at speed 1 and 0.75 at speed 2.
        yield return new WaitForSeconds(1.5f / battleSpeed);

        yield return null;
    }

    public override IEnumerator PreBattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party)
    {
        List<string> msgList = new List<string>();
        string charaName = RPGSceneManager.BattleManager.Party[party].CharaName;
        msgList.Add(Localize.Get("BATTLE_PARTY_ACTION25", Local.OTHER).Replace("{name}", charaName));

        Vector3Int front = RPGSceneManager.Player.Pos + RPGSceneManager.Player.PlayerDirection;
        Map.Mass mass = RPGSceneManager.ActiveMap.GetMassData(front);
        Map.Mass massOn = RPGSceneManager.ActiveMap.GetMassData(RPGSceneManager.Player.Pos);

        // The front square's character is cast to NPC here, but it is consulted only when neither
        // tile accepted the command.
        var NPC = (NPC)mass.character;

        if (mass.mapEventTile != null && mass.mapEventTile.IsEnableUseCommand(this))
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage("", msgList, true);
            yield return RPGSceneManager.Flash.FlashMagic(color, RPGSceneManager.Player);
            yield return mass.mapEventTile.UseCommandTile(this);
        }
        else if (massOn.mapEventTile != null && massOn.mapEventTile.IsEnableUseCommand(this))
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage("", msgList, true);
            yield return RPGSceneManager.Flash.FlashMagic(color, RPGSceneManager.Player);
            yield return massOn.mapEventTile.UseCommandTile(this);
        }
        else if (NPC != null && NPC.IsEnableUseCommand(this))
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage("", msgList, true);
            yield return RPGSceneManager.Flash.FlashMagic(color, RPGSceneManager.Player);
            yield return NPC.UseCommandNPC(this);
        }
        else
        {
            msgList.Add(Localize.Get("BATTLE_NONE_SKILL", Local.OTHER));
            yield return RPGSceneManager.MessageWindow.ShowMessage("", msgList, true);
        }
    }

}
