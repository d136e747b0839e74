/*
 * A party member's special command that, in battle, raises that member's own attack buff at the
 * cost of defense. On the field it triggers the event tile in front of the player, but only under
 * story flags. BattleAction shows a message and a cast animation, waits, then either applies the
 * buff pair with an up effect and a down effect or reports that attack can go no higher.
 * PreBattleAction only yields once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Command/Hero")]
public class CommandHero : SpecialCommand
{

    /// <summary>
    /// Prefab spawned over the acting member's image when attack rises; BattleEffectDown is spawned
    /// at the same spot for the defense drop.
    /// </summary>
    [SerializeField]
    private GameObject BattleEffectUp;

    [SerializeField]
    private GameObject BattleEffectDown;

    /// <summary>
    /// バトル内でのアクション
    /// </summary>
    /// <param name="RPGSceneManager"></param>
    /// <param name="party">実行番号</param>
    /// <param name="target">対象番号</param>
    /// <returns></returns>
    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        // Every pause below is a base time divided by this value, so at speed 2 the 1.2 second
        // pause lasts 0.6 seconds.
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;

        BattleManager BattleManager = RPGSceneManager.BattleManager;
        string charaName = BattleManager.Party[party].charaName;

        RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_PARTY_ACTION20", Local.OTHER).Replace("{name}", charaName);

        AudioManager.PlaySE(commandSE);

        RPGSceneManager.BattleSystem.BattleImageController.PlayAnime(party, "PlayerMagic");

        yield return new WaitForSeconds(1.2f / battleSpeed);

        // The buff applies only while atkBuffBattle is under 2: a value of 1 becomes 3 and
        // defBuffBattle falls by one, for example from 0 to -1. At 2 or more nothing changes and
        // only the no-raise message shows.
        if (BattleManager.Party[party].BattleParameter.atkBuffBattle < 2)
        {
            BattleManager.Party[party].BattleParameter.defBuffBattle -= 1;
            BattleManager.Party[party].BattleParameter.atkBuffBattle += 2;
            int targetNumber = party;

            // Instantiate with a parent reads the position as world space, so the next line sets
            // localPosition again to put the effect over the member's image inside the controller.
            GameObject BattleEffectObj = Instantiate(BattleEffectUp, RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[targetNumber].gameObject.transform.localPosition, Quaternion.identity, RPGSceneManager.BattleSystem.BattleImageController.transform);
            BattleEffectObj.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[targetNumber].gameObject.transform.localPosition;
            // The effect's Animator speed follows the battle speed so the animation keeps pace
            // with the shortened pauses.
            BattleEffectObj.GetComponent<Animator>().SetFloat("speed", battleSpeed);
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_BUFF_ATK_MAX", Local.OTHER);
            yield return new WaitForSeconds(1.0f / battleSpeed);

            GameObject BattleEffectObj02 = Instantiate(BattleEffectDown, RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[targetNumber].gameObject.transform.localPosition, Quaternion.identity, RPGSceneManager.BattleSystem.BattleImageController.transform);
            BattleEffectObj02.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[targetNumber].gameObject.transform.localPosition;
            BattleEffectObj02.GetComponent<Animator>().SetFloat("speed", battleSpeed);
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_DEBUFF_DEF", Local.OTHER);
            yield return new WaitForSeconds(1.5f / battleSpeed);
        }
        else
        {
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_BUFF_ATK_NO_UP", Local.OTHER);
            yield return new WaitForSeconds(1.5f / battleSpeed);
        }
    }

    public override IEnumerator PreBattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party)
    {
        List<string> msgList = new List<string>();
        string charaName = RPGSceneManager.BattleManager.Party[party].charaName;
        msgList.Add(Localize.Get("BATTLE_PARTY_ACTION20", Local.OTHER).Replace("{name}", charaName));

        Vector3Int front = RPGSceneManager.Player.Pos + RPGSceneManager.Player.PlayerDirection;
        // The front square is the player's position plus facing direction. Its event tile must
        // accept this command, the brave sword flag must be set and the floor 10 event must not
        // yet be cleared.
        Map.Mass mass = RPGSceneManager.ActiveMap.GetMassData(front);

        //前の四角に向いている場合に限りメッセージ送りできる
        if (mass.mapEventTile != null && mass.mapEventTile.IsEnableUseCommand(this) && RPGSceneManager.EventFlag.HasBraveSword && !RPGSceneManager.EventFlag.IsClearFloor10Event)
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage("", msgList, true);
            // The tile's command handling starts only after the message window has closed.
            yield return mass.mapEventTile.UseCommandTile(this);
        }
        else
        {
            // On any failed check the no-skill line follows the action line in the same window.
            msgList.Add(Localize.Get("BATTLE_NONE_SKILL", Local.OTHER));
            yield return RPGSceneManager.MessageWindow.ShowMessage("", msgList, true);
        }
    }

}
