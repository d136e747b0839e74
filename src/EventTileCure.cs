/*
 * Healing tile: inspecting asks yes or no, and on yes spawns an effect under the player, waits 2
 * s, cures every occupied party slot, refreshes the submenu and shows a closing message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventTileCure : MapEventTile
{
    [SerializeField] private Vector3Int openDirection;
    [SerializeField] private GameObject _effect;

    public override IEnumerator OnTile(Player player = null)
    {
        yield return null;
    }

    public override IEnumerator InspectTile(Player player = null)
    {
        yield return RPGSceneManager.MessageWindow.ShowMessageYesNo(Localize.Get("ENENT_MESSAGE05", Local.OTHER));

        if (RPGSceneManager.MessageWindow.IsYes)
        {
            // Uses the player argument's transform, so the caller must pass a player for this
            // branch.
            Instantiate(_effect, player.transform);
            yield return new WaitForSeconds(2f);
            for (int i = 0; i < RPGSceneManager.BattleManager.Party.Length; i++)
            {
                // Null party slots are skipped.
                if (RPGSceneManager.BattleManager.Party[i] != null)
                {
                    RPGSceneManager.BattleManager.Party[i].CureInDungeon();
                }
            }

            // Refreshed after all cures so the submenu shows the new values.
            RPGSceneManager.SubMenu.UpdateSubMenu();

            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE06", Local.OTHER));
        }
    }

    public override IEnumerator UseCommandTile(SpecialCommand command, Player player = null)
    {
        yield break;
    }

    public override IEnumerator UseMagicTile(Magic magic, Player player = null)
    {
        yield break;
    }
}
