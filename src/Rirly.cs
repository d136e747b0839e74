/*
 * An NPC whose behaviour follows event flags. InitNPC decides its facing, whether it is hidden,
 * and whether its adventure encounter stays set. TalkNPC picks one of four message lists in
 * priority order; only the last branch hands over the item and sets HasBraveSword, so later talks
 * take a different branch. BeatAdventureCo shows its messages, records IsBeatAvalon and grants an
 * achievement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rirly : NPC
{
    //勇者がいない、または倒れている
    public List<string> MessagesNoHero = new List<string>();

    //勇者の剣を持っている
    public List<string> MessagesHasSword = new List<string>();

    //マサを倒した
    public List<string> MessagesMasa = new List<string>();

    //アヴァロンを倒した
    public List<string> MessagesMasaBeat = new List<string>();

    /// <summary>
    /// Handed over in TalkNPC; its NameItem fills the {item} placeholder.
    /// </summary>
    [SerializeField]
    Item item;

    public override void InitNPC()
    {
        base.InitNPC();

        // After the clear, the NPC keeps encounterAdventure. After the floor 10 event and before
        // the clear, it is hidden. Otherwise it faces down with no adventure encounter.
        if (RPGSceneManager.EventFlag.IsClear)
        {
            SetDirection(Vector3Int.down);
        }
        else if (RPGSceneManager.EventFlag.IsClearFloor10Event)
        {
            IsHide = true;
            encounterAdventure = null;
            return;
        }
        else
        {
            SetDirection(Vector3Int.down);
            encounterAdventure = null;
        }
    }

    protected override IEnumerator TalkNPC()
    {
        // Checked in order: cleared, sword already held, main character missing or dead, and
        // finally the handover.
        if (RPGSceneManager.EventFlag.IsClear)
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage("", MessagesMasa, true, true);
        }
        else if (RPGSceneManager.EventFlag.HasBraveSword)
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage("", MessagesHasSword, true, true);
        }
        else if (RPGSceneManager.BattleManager.MainCharacter == null || RPGSceneManager.BattleManager.MainCharacter.BattleParameter.Dead)
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage("", MessagesNoHero, true, true);
        }
        else
        {
            //勇者の剣の入手
            yield return RPGSceneManager.MessageWindow.ShowMessage("", Messages, true, true);

            yield return new WaitForSeconds(0.5f);

            yield return RPGSceneManager.MessageWindow.ShowMessageSE2(Localize.Get("ENENT_MESSAGE32", Local.OTHER).Replace("{item}", item.NameItem));

            // The flag is set after the messages, so any later talk goes to the MessagesHasSword
            // branch.
            RPGSceneManager.EventFlag.HasBraveSword = true;
            RPGSceneManager.BattleManager.ItemsAdd(item, true);
            AchievementManager.SetAchievement("ACHIEVEMENT_7");
        }
    }

    protected override IEnumerator BeatAdventureCo()
    {
        yield return new WaitForSeconds(0.5f);

        yield return RPGSceneManager.MessageWindow.ShowMessage("", MessagesMasaBeat, true, false);

        // Set after the messages, then the achievement is granted.
        RPGSceneManager.EventFlag.IsBeatAvalon = true;

        //アヴァロン討伐の実績
        AchievementManager.SetAchievement("ACHIEVEMENT_13");
    }
}
