/*
 * A party member's special command that, in battle, shows the cast message, animation, sound and a
 * flash in color. It then hands over to the assigned magic's battle action with the given target
 * and ends when that finishes, with no pause of its own. On the field it checks the event tile in
 * front of the player, then the tile underfoot, then an NPC on the front square. The first that
 * accepts this command gets the message, the flash and its handler; if none does, the no-skill
 * line is shown. PreBattleAction only yields once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Command/Priest")]
public class CommandPriest : SpecialCommand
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

        RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_PARTY_ACTION26", Local.OTHER).Replace("{name}", charaName);

        RPGSceneManager.BattleSystem.BattleImageController.PlayAnime(party, "PlayerMagic");

        AudioManager.PlaySE(commandSE);

        // The flash must finish before the magic starts, so the two effects play one after the
        // other.
        yield return RPGSceneManager.BattleSystem.MagicFlash(color, false);

        // The target index goes straight to the magic, which handles its own effects and timing.
        yield return magic.BattleAction(RPGSceneManager, party, target);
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
        // The character on the front square is cast to NPC; it is used only after both tile checks
        // fail.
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
