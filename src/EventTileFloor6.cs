/*
 * Shows two localized messages one after the other when the tile is inspected while facing up. Any
 * other facing, stepping on it, commands and magic all have no effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Tilemaps;

public class EventTileFloor6 : MapEventTile
{

    public override IEnumerator OnTile(Player player = null)
    {
        yield break;
    }

    public override IEnumerator InspectTile(Player player = null)
    {
        // イベントタイルなら上向きに調べるとメッセージチェック
        if (player.PlayerDirection == Vector3Int.up)
        {
            // The list is built again on each inspection from the current localization.
            List<string> messages = new List<string>();
            messages.Add(Localize.Get("ENENT_MESSAGE11", Local.OTHER));
            messages.Add(Localize.Get("ENENT_MESSAGE12", Local.OTHER));
            yield return RPGSceneManager.MessageWindow.ShowMessage("", messages);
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
