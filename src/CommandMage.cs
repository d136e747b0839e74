/*
 * A party member's special command that, in battle, casts the magic held by an equipped rod. On
 * the field it triggers an event tile in front of or under the player. BattleAction stops early
 * with messages when no weapon is equipped or the weapon is not a rod carrying magic. Otherwise it
 * plays the command sound, flashes the magic's color, picks a target from the magic's target kind
 * and hands the rest to that magic's own BattleAction. The target argument passed in is not used,
 * and PreBattleAction only yields once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Command/Mage")]
public class CommandMage : SpecialCommand
{
    private Color color;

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
        Weapon weapon = BattleManager.Party[party].BattleParameter.AttackWeapon;

        RPGSceneManager.BattleSystem.BattleImageController.PlayAnime(party, "PlayerAttack");

        // With no weapon, only the message and one pause are shown before the coroutine ends.
        if (weapon == null)
        {
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_PARTY_ACTION21", Local.OTHER).Replace("{name}", charaName);
            yield return new WaitForSeconds(1.2f / battleSpeed);
            yield break;
        }
        RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_PARTY_ACTION22", Local.OTHER).Replace("{name}", charaName).Replace("{item}", weapon.NameItem);

        // A weapon that is not a rod, or a rod with no magic, shows the use message for one pause
        // and then the no-skill message for another.
        if (weapon.WeaponKind != WeaponKind.Rod || weapon.Magic == null)
        {
            yield return new WaitForSeconds(1.2f / battleSpeed);
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_NONE_SKILL", Local.OTHER);
            yield return new WaitForSeconds(1.2f / battleSpeed);
            yield break; ;
        }

    
        //-------------------
        //杖で魔法を使った時の処理
        AudioManager.PlaySE(commandSE);

        yield return RPGSceneManager.BattleSystem.MagicFlash(weapon.Magic.Color, false);

        //魔法のエフェクトを表示して判定
        int targetNumber;

        // The target index follows the magic's target kind: a random enemy group, a random party
        // member, or 0 when the magic needs no target.
        switch (weapon.Magic.MagicBattleTarget)
        {
            case BattleTarget.Enemy:
                targetNumber = RPGSceneManager.BattleSystem.RandomTargetEnemyGroup();
                break;
            case BattleTarget.Party:
                targetNumber = RPGSceneManager.BattleSystem.RandomTargetParty();
                break;
            case BattleTarget.None:
                targetNumber = 0;
                break;
            default:
                //ここにはこない
                targetNumber = 0;
                break;

        }
        // The magic runs its whole battle action with the caster's index and the chosen target,
        // and this command ends when that finishes.
        yield return weapon.Magic.BattleAction(RPGSceneManager, party, targetNumber);
    }

    public override IEnumerator PreBattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party)
    {
        List<string> msgList = new List<string>();
        string charaName = RPGSceneManager.BattleManager.Party[party].CharaName;
        msgList.Add(Localize.Get("FIELD_PARTY_ACTION6", Local.OTHER).Replace("{name}", charaName));

        Vector3Int front = RPGSceneManager.Player.Pos + RPGSceneManager.Player.PlayerDirection;
        Map.Mass mass = RPGSceneManager.ActiveMap.GetMassData(front);
        Map.Mass massOn = RPGSceneManager.ActiveMap.GetMassData(RPGSceneManager.Player.Pos);

        // The square in front is checked before the square the player stands on. The first whose
        // event tile accepts this command gets the message, then the flash in color, then the
        // tile's handler, in that order.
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
        else
        {
            // When neither tile accepts, the no-skill line follows the action line.
            msgList.Add(Localize.Get("BATTLE_NONE_SKILL", Local.OTHER));
            yield return RPGSceneManager.MessageWindow.ShowMessage("", msgList, true);
        }
    }

}
