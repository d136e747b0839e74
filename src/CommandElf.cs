/*
 * Defines a command that casts a set Magic on its user in battle, with a chance that shrinks after
 * each success, and that on the field triggers an event tile that accepts it. Its pre-battle step
 * only counts down agiBuffTurn. The field action checks the tile in front before the tile under
 * the player, so an event in front wins when both qualify.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Command/Elf")]
public class CommandElf : SpecialCommand
{
    [SerializeField] Color color;
    [SerializeField] Magic magic;

    public override IEnumerator PreBattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        BattleManager BattleManager = RPGSceneManager.BattleManager;
        // Decreases by one on every PreBattleAction call; no lower bound is applied here.
        BattleManager.Party[party].BattleParameter.agiBuffTurn--;//ターン経過
        yield return null;
    }


    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;
        string cName = BattleManager.Party[party].charaName;

        RPGSceneManager.BattleSystem.SystemMessage =
            Localize.Get("BATTLE_PARTY_ACTION13",Local.OTHER).Replace("{name}", cName);
        RPGSceneManager.BattleSystem.BattleImageController.PlayAnime(party, "PlayerMagic");
        // Random.Range with int bounds excludes the upper bound, so success is 1 in MeisouNum. A
        // value of 1 always succeeds; the doubling below then makes it 2 and then 4, giving
        // chances of 1/2 and then 1/4.
        if(UnityEngine.Random.Range(0,BattleManager.Party[party].BattleParameter.MeisouNum) == 0)
        {
            AudioManager.PlaySE(commandSE);
            yield return RPGSceneManager.BattleSystem.MagicFlash(color);
            // The caster's own index is passed as the target, so the magic lands on the user.
            yield return magic.BattleAction(RPGSceneManager, party, party);
            BattleManager.Party[party].BattleParameter.MeisouNum *= 2;
        }
        else
        {
            // On failure only the two waits and the failure message run, and MeisouNum stays
            // unchanged.
            yield return new WaitForSeconds(1f / battleSpeed);
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_PARTY_ACTION14",Local.OTHER).Replace("{name}", cName);
            yield return new WaitForSeconds(1f / battleSpeed);
        }

    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party)
    {

        List<string> textList = new List<string>();
        string charaName = RPGSceneManager.BattleManager.Party[party].CharaName;
        textList.Add(Localize.Get("BATTLE_PARTY_ACTION13", Local.OTHER).Replace("{name}", charaName));

        Vector3Int frontPos = RPGSceneManager.Player.Pos + (Vector3Int)RPGSceneManager.Player.PlayerDirection;
        Map.Mass mass = RPGSceneManager.ActiveMap.GetMassData(frontPos);
        // massOn is the tile the player stands on, and it is used only when the tile in front has
        // no usable event.
        Map.Mass massOn = RPGSceneManager.ActiveMap.GetMassData(RPGSceneManager.Player.Pos);

        if(mass.mapEventTile!=null && mass.mapEventTile.IsEnableUseCommand(this))
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage("", textList);
            yield return RPGSceneManager.Flash.FlashMagic(color, RPGSceneManager.Player);
            yield return mass.mapEventTile.UseCommandTile(this);
        }
        else if(massOn.mapEventTile != null && massOn.mapEventTile.IsEnableUseCommand(this))
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage("", textList);
            yield return RPGSceneManager.Flash.FlashMagic(color, RPGSceneManager.Player);
            yield return massOn.mapEventTile.UseCommandTile(this);
        }
        else
        {
            textList.Add(Localize.Get("BATTLE_NONE_SKILL",Local.OTHER));
            yield return RPGSceneManager.MessageWindow.ShowMessage("", textList);
        }
    }
}
