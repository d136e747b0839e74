/*
 * Ends the dungeon when the player steps on this tile. It stops the player's animation and clears
 * InDungeon without saving any settings. Inspecting, commands and magic have no effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Tilemaps;

public class EventTileExit : MapEventTile
{

    public override IEnumerator OnTile(Player player = null)
    {
        RPGSceneManager.Player.StopAnimation();

        // コンフィグの保存は行わない
        // セーブポイントでの保存のみにする

        // ダンジョンは入口で終了
        RPGSceneManager.InDungeon = false;
        yield return null;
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
