/*
 * Opens a door with a number code when the tile is inspected. The prompt fills
 * MessageWindow.Password, which is then compared with the serialized password. On a match it shows
 * a message, plays the door sound, records the break and calls BreakTile. Otherwise it shows a
 * failure message, and the player can inspect again and retry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Tilemaps;

public class EventTilePasswordDoor : MapEventTile
{
    [SerializeField] private int password;

    public override IEnumerator OnTile(Player player = null)
    {
        yield return null;
    }

    public override IEnumerator InspectTile(Player player = null)
    {
        // メッセージウィンドウにcoから答えを取得する
        yield return RPGSceneManager.MessageWindow.ShowMessagePassword(Localize.Get("ENENT_MESSAGE07", Local.OTHER));
        // An exact integer comparison: for example, with password 1234 only an entry of 1234 opens
        // the door.
        if (RPGSceneManager.MessageWindow.Password == password)
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE08", Local.OTHER));
            RPGSceneManager.MapManager.PlayDoorSE();
            // 子供のタイルを削除
            RPGSceneManager.MapManager.IsBrokenEventMass[PosNum] = true;
            BreakTile();
            yield return null;
        }
        else
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE09", Local.OTHER));
        }
    }

    public override IEnumerator UseCommandTile(SpecialCommand command, Player player = null)
    {
        yield return null;
    }

    public override IEnumerator UseMagicTile(Magic magic, Player player = null)
    {
        yield return null;
    }
}
