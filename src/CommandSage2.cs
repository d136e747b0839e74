/*
 * A party member's special command that, in battle, shows the cast message, animation, sound and a
 * flash in color, then runs the assigned magic with the given target. On the field it refuses when
 * the caster is cursed. Otherwise it finds the lowest-index cursed party member and always cures
 * it, with no roll, before showing the cast message, the flash and the cure message. When no
 * member is cursed, the action line and the no-skill line are shown instead. PreBattleAction only
 * yields once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Command/Sage2")]
public class CommandSage2 : SpecialCommand
{
    [SerializeField]
    private Color color;
    [SerializeField]
    private Magic magic;
    [SerializeField]
    private AudioClip cursedSE;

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

        RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_PARTY_ACTION27", Local.OTHER).Replace("{name}", charaName);
        RPGSceneManager.BattleSystem.BattleImageController.PlayAnime(party, "PlayerMagic");
        AudioManager.PlaySE(commandSE);

        // The flash completes before the magic's own battle action begins.
        yield return RPGSceneManager.BattleSystem.MagicFlash(color, false);

        yield return magic.BattleAction(RPGSceneManager, party, target);
    }

    public override IEnumerator PreBattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party)
    {
        string charaName = RPGSceneManager.BattleManager.Party[party].CharaName;
        // A cursed caster gets only a message. This also rules the caster out as the target found
        // below.
        if (RPGSceneManager.BattleManager.Party[party].BattleParameter.Condition == Condition.のろい)
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("FIELD_PARTY_ACTION9", Local.OTHER).Replace("{name}", charaName));
            yield break;
        }

        List<string> msgList = new List<string>();

        //呪われてるパーティを選ぶ
        int randomParty = -1;
        // Empty slots are skipped and the loop stops at the first cursed member. With members 1
        // and 3 cursed, member 1 is the one cured.
        for (int i = 0; i < RPGSceneManager.BattleManager.Party.Length; i++)
        {
            if (RPGSceneManager.BattleManager.Party[i] != null && RPGSceneManager.BattleManager.Party[i].BattleParameter.Condition == Condition.のろい)
            {
                randomParty = i;
                break;
            }
        }
        if (randomParty == -1)
        {
            //呪われてるパーティがいないとき
            msgList.Add(Localize.Get("FIELD_PARTY_ACTION10", Local.OTHER).Replace("{name}", charaName));
            msgList.Add(Localize.Get("BATTLE_NONE_SKILL", Local.OTHER));
            yield return RPGSceneManager.MessageWindow.ShowMessage("", msgList, true);
            yield break;
        }

        //以下フィールドで使った時
        var targetChara = RPGSceneManager.BattleManager.Party[randomParty];
        string targetName = targetChara.charaName;

        msgList.Add(Localize.Get("FIELD_PARTY_ACTION11", Local.OTHER).Replace("{name}", charaName).Replace("{target}", targetName));

        // 回復成功
        targetChara.CureCurse();

        // The curse is removed before any of these messages play, so the party state has already
        // changed while the window is open.
        yield return RPGSceneManager.MessageWindow.ShowMessage("", msgList, true);
        yield return RPGSceneManager.Flash.FlashMagic(color, RPGSceneManager.Player);
        yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("FIELD_PARTY_ACTION12", Local.OTHER).Replace("{name}", charaName).Replace("{target}", targetName));

        // Runs only on the cure path; the early exits above leave the submenu as it is.
        RPGSceneManager.SubMenu.ResetSubMenu();
    }

}
