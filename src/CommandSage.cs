/*
 * A party member's special command that, in battle, shows the cast message, animation, sound and a
 * flash in color, then runs the assigned magic with the given target. On the field it tries to
 * lift a curse from the lowest-index cursed party member. Two random draws decide the outcome: a
 * level-based roll cures the target; if that fails, a coin flip can curse the uncursed caster
 * instead; otherwise the cast simply misses. A cursed caster, or a party with no cursed member,
 * ends the action early with messages. PreBattleAction only yields once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Command/Sage")]
public class CommandSage : SpecialCommand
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
        BattlePlayer battlePlayer = RPGSceneManager.BattleManager.Party[party];
        // A cursed caster gets only a message. This also means the caster can never be the target
        // found below.
        if (battlePlayer.BattleParameter.Condition == Condition.のろい)
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("FIELD_PARTY_ACTION9", Local.OTHER).Replace("{name}", charaName));
            yield break;
        }

        List<string> msgList = new List<string>();

        //呪われてるパーティを選ぶ
        int randomParty = -1;
        // Empty slots are skipped and the loop stops at the first cursed member, so randomParty
        // ends as the lowest such index or stays -1.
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

        // The caster rolls 0 to Level*8-1 against the target's 0 to CursedPower-1. At level 5
        // against power 20 that is 0-39 versus 0-19, so a higher level makes a cure likelier.
        bool hit = UnityEngine.Random.Range(0, battlePlayer.BattleParameter.Level * 8) >= UnityEngine.Random.Range(0, targetChara.BattleParameter.CursedPower);
        // A fair coin flip that matters only when the cure roll fails.
        bool success = (UnityEngine.Random.Range(0, 2) == 0);

        msgList.Add(Localize.Get("FIELD_PARTY_ACTION11", Local.OTHER).Replace("{name}", charaName).Replace("{target}", targetName));

        if (hit)
        {
            // 回復成功
            targetChara.CureCurse();
            // The curse has already been removed before the cast message and flash play; the cure
            // message comes after them.
            yield return RPGSceneManager.MessageWindow.ShowMessage("", msgList, true);
            yield return RPGSceneManager.Flash.FlashMagic(color, RPGSceneManager.Player);
            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("FIELD_PARTY_ACTION12", Local.OTHER).Replace("{name}", charaName).Replace("{target}", targetName));
        }
        else if (success && battlePlayer.BattleParameter.Condition == Condition.ふつう)
        {
            //回復失敗だけど、一応成功
            yield return RPGSceneManager.MessageWindow.ShowMessage("", msgList, true);
            yield return RPGSceneManager.Flash.FlashMagic(color, RPGSceneManager.Player);
            // On a failed cure with a winning flip, the caster, whose condition must be
            // Condition.ふつう, becomes cursed with CursedItem set to ItemKind.Item.
            battlePlayer.BattleParameter.Condition = Condition.のろい;
            battlePlayer.BattleParameter.CursedItem = ItemKind.Item;

            //呪われました
            var coroutine = RPGSceneManager.StartCoroutine(RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("FIELD_PARTY_ACTION13", Local.OTHER).Replace("{name}", charaName).Replace("{target}", targetName), null, false));
            // The curse message runs as a separate coroutine. Meanwhile this one blocks input,
            // pauses the music and plays cursedSE for 2.5 seconds. Input returns before the music
            // resumes, and the last yield waits for the message to finish.
            PlayerInputManager.IsInputEnable = false;
            AudioManager.PauseBbm();
            AudioManager.PlaySE(cursedSE);
            yield return new WaitForSeconds(2.5f);
            PlayerInputManager.IsInputEnable = true;
            yield return new WaitForSeconds(0.5f);	//曲の再生位置と曲の再生開始のタイミングがズレない様、BGM再生タイミングをちょっと遅らせる
            AudioManager.ResumeBgm();
            yield return coroutine;
        }
        else
        {
            //失敗
            msgList.Add(Localize.Get("BATTLE_MISS_SKILL", Local.OTHER));
            yield return RPGSceneManager.MessageWindow.ShowMessage("", msgList, true);
        }
        // Reached after any of the three outcomes, but not after the early exits above.
        RPGSceneManager.SubMenu.ResetSubMenu();
    }

}
