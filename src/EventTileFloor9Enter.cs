/*
 * Moves the player into the floor-9 area when they step on this tile. It stops the animation and
 * music, waits for the map-change transition, then places the player at `to`, turns the dungeon
 * light on and starts the active map's music.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Tilemaps;

public class EventTileFloor9Enter : MapEventTile
{
    /// <summary> 移動する座標 </summary>
    [SerializeField] private Vector2Int to;

    public override IEnumerator OnTile(Player player = null)
    {
        RPGSceneManager.Player.StopAnimation();
        AudioManager.DestroyBgm();

        // マップの変更
        yield return RPGSceneManager.MapChange.ChangeMapCo();
        // Only x and y come from `to`; the player's current z is kept.
        RPGSceneManager.SetPlayer(new Vector3Int(to.x, to.y, RPGSceneManager.Player.Pos.z));
        // This runs after SetPlayer so that MoveEvent receives the updated Pos.
        RPGSceneManager.MapManager.MoveEvent(RPGSceneManager.Player.Pos);

        // 電気をつける
        RPGSceneManager.MapManager.DungeonLight.gameObject.SetActive(true);

        RPGSceneManager.MapManager.ActiveMap.PlayBGM();
    }

    public override IEnumerator InspectTile(Player player = null)
    {
        yield break;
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
