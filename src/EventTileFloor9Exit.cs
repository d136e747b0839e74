/*
 * Moves the player to `to` when they step on this tile, using the same placement as the floor-9
 * entrance. The first time this happens on floor 9 with a living main character, it plays a movie
 * between closing and reopening the screen. IsPlaying9FMovie is set before the movie, so later
 * visits take the plain path. Both paths set the dungeon light, play the music and reset the room
 * mask at the new position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Tilemaps;

public class EventTileFloor9Exit : MapEventTile
{
    /// <summary> 移動する座標 </summary>
    [SerializeField] private Vector2Int to;

    public override IEnumerator OnTile(Player player = null)
    {
        RPGSceneManager.Player.StopAnimation();
        AudioManager.DestroyBgm();

        // セーブとイベントがかぶったら普通に変更するだけ
        // シラ部長がいない、または倒れているなら普通に変更するだけ
        // 9階層目以外なら普通に変更するだけ
        if (RPGSceneManager.EventFlag.IsPlaying9FMovie
        || RPGSceneManager.BattleManager.MainCharacter == null
        || RPGSceneManager.BattleManager.MainCharacter.BattleParameter.Dead 
        || RPGSceneManager.MapManager.Floor != 9)
        {
            // マップの変更
            yield return RPGSceneManager.MapChange.ChangeMapCo();
            // The plain path runs when the movie flag is already set, there is no main character,
            // the main character is dead, or the floor is not 9. The null test comes before Dead,
            // so Dead is never read on a missing character.
            RPGSceneManager.SetPlayer(new Vector3Int(to.x, to.y, RPGSceneManager.Player.Pos.z));
            RPGSceneManager.MapManager.MoveEvent(RPGSceneManager.Player.Pos);

            // The dungeon light is switched on only when the active map is not lit itself.
            RPGSceneManager.MapManager.DungeonLight.gameObject.SetActive(!RPGSceneManager.MapManager.ActiveMap.IsOnLight);
        }
        else
        {
            // 他者の部室へ行く
            RPGSceneManager.EventFlag.IsPlaying9FMovie = true;

            // マップの変更
            yield return RPGSceneManager.MapChange.ChangeMapCloseCo();
            yield return RPGSceneManager.InsertMovie.PlayEventMovie9F();

            // The player is moved while the screen is still closed after the movie, so OpenCo
            // reveals them already at `to`.
            RPGSceneManager.SetPlayer(new Vector3Int(to.x, to.y, RPGSceneManager.Player.Pos.z));
            RPGSceneManager.MapManager.MoveEvent(RPGSceneManager.Player.Pos);

            RPGSceneManager.MapManager.DungeonLight.gameObject.SetActive(!RPGSceneManager.MapManager.ActiveMap.IsOnLight);

            // 部室の背景に戻る
            yield return RPGSceneManager.MapChange.OpenCo();
        }

        RPGSceneManager.MapManager.ActiveMap.PlayBGM();

        // マスク上書き
        RPGSceneManager.MapManager.ActiveMap.InRoomTile.InitTile(RPGSceneManager.Player.Pos);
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
