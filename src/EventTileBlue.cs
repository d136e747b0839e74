/*
 * Tile with two inspect outcomes chosen by the player's facing: facing down grants a serialized
 * item once, guarded by HasBraveShield; any other facing, or no player, offers an optional battle
 * with a serialized encounter group.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventTileBlue : MapEventTile
{
    [SerializeField] private EncounterEnemies encounter;
    [SerializeField] private Item item;

    public override IEnumerator OnTile(Player player = null)
    {
        yield break;
    }

    public override IEnumerator InspectTile(Player player = null)
    {
        // A null player takes the battle branch; facing down after the item was taken does
        // nothing.
        if (player != null && player.PlayerDirection == Vector3Int.down)
        {
            if (!RPGSceneManager.EventFlag.HasBraveShield)
            {
                yield return RPGSceneManager.MessageWindow.ShowMessage(
                    Localize.Get("ENENT_MESSAGE16", Local.OTHER).Replace("{item}", item.NameItem));

                RPGSceneManager.BattleManager.ItemsAdd(item, true);
                RPGSceneManager.EventFlag.HasBraveShield = true;
                AchievementManager.SetAchievement("ACHIEVEMENT_9");
            }
        }
        else
        {
            yield return RPGSceneManager.MessageWindow.ShowMessageYesNo(Message);

            if (RPGSceneManager.MessageWindow.IsYes)
            {
                // The achievement is granted on agreeing, before the battle result is known.
                AchievementManager.SetAchievement("ACHIEVEMENT_24");
                yield return RPGSceneManager.BattleSystem.EncountEnemy(encounter, false, false);

                // On IsZenmetsu the coroutine only clears InDungeon and returns, skipping the
                // submenu reset and BGM restart.
                if (RPGSceneManager.BattleManager.IsZenmetsu)
                {
                    RPGSceneManager.InDungeon = false;
                    yield break;
                }

                // Fleeing and winning both reset the submenu and restart the map BGM; the early
                // return only skips the repeated lines below.
                if (RPGSceneManager.BattleSystem.IsRun)
                {
                    RPGSceneManager.SubMenu.ResetSubMenu();
                    RPGSceneManager.MapManager.ActiveMap.PlayBGM();
                    yield break;
                }

                RPGSceneManager.SubMenu.ResetSubMenu();
                RPGSceneManager.MapManager.ActiveMap.PlayBGM();
            }
        }
    }

    public override IEnumerator UseCommandTile(SpecialCommand command, Player player = null)
    {
        yield break;
    }

    public override IEnumerator UseMagicTile(Magic magic, Player player = null)
    {
        yield return null;
    }
}
