/*
 * A boss that faces down when set up and gives the party one configured item, either when it is
 * beaten or when the configured thief command is used on it. Both paths check the party's item
 * list first and skip the reward when the item is already held. Beating it also records the
 * floor-7 flag in the scene's event flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossDragon : Boss
{
    [SerializeField] private Item item;
    [SerializeField] private SpecialCommand thiefCommand;

    public override void InitNPC()
    {
        base.InitNPC();

        //フロア７のドラゴン参照
        SetDirection(Vector3Int.down);
        if (!RPGSceneManager.EventFlag.IsBeatBossFloor7)
        {
            SetDirection(Vector3Int.down);
        }
    }

    protected override IEnumerator BeatBossCo()
    {
        // An item that is already held skips the message, the grant and the achievement, but the
        // beaten flag below is set either way.
        if (!RPGSceneManager.BattleManager.Items.Contains(item))
        {
            yield return new WaitForSeconds(0.2f);
            yield return RPGSceneManager.MessageWindow.ShowMessageSE2(Localize.Get("ENENT_MESSAGE16", Local.OTHER).Replace("{item}", item.NameItem), null);
            RPGSceneManager.BattleManager.ItemsAdd(item, true);
            AchievementManager.SetAchievement("ACHIEVEMENT_5");
        }
        RPGSceneManager.EventFlag.IsBeatBossFloor7 = true;
    }

    public override IEnumerator UseCommandNPC(SpecialCommand command)
    {
        // Any command other than the configured one falls through to the end and does nothing.
        if (command == thiefCommand)
        {
            if (RPGSceneManager.BattleManager.Items.Contains(item))
            {
                yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("BATTLE_PARTY_ACTION7", Local.OTHER), null, true, false);
            }
            else
            {
                yield return RPGSceneManager.MessageWindow.ShowMessageSE2(Localize.Get("BATTLE_PARTY_ACTION6", Local.OTHER).Replace("{item}", item.NameItem), null);
                RPGSceneManager.BattleManager.ItemsAdd(item, true);
                AchievementManager.SetAchievement("ACHIEVEMENT_5");
            }
        }
        yield break;
    }
}
