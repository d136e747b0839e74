/*
 * A trap asset that teleports the player. It finds the player's x,y in the active map's
 * WarpPosFrom list, takes the WarpPosTo entry at the same index, runs the transition, places the
 * player at that entry, and triggers events there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Tilemaps;

[CreateAssetMenu(menuName = "Trap/Warp")]
public class TrapWarp : Trap
{
	public override IEnumerator OnTile(RPGSceneManager manager)
	{
		yield return manager.MessageWindow.ShowMessage(Localize.Get("TRAP_MESSAGE11", Local.OTHER).Replace("{name}", this.TrapName), null, true, false);
		Vector2Int playerPos = new Vector2Int(manager.Player.Pos.x, manager.Player.Pos.y);
		// If nothing matches, or the matching index has no WarpPosTo entry, the destination stays
		// (0, 0).
		Vector2Int to = Vector2Int.zero;
		for (int i = 0; i < manager.ActiveMap.TrapTile.WarpPosFrom.Count; i++)
		{
			if (playerPos == manager.ActiveMap.TrapTile.WarpPosFrom[i] && i < manager.ActiveMap.TrapTile.WarpPosTo.Count)
			{
				to = manager.ActiveMap.TrapTile.WarpPosTo[i];
				break;
			}
		}
		yield return manager.MapChange.ChangeMapCo("", "", 0f, null);
		manager.SetPlayer(new Vector3Int(to.x, to.y, manager.Player.Pos.z));
		manager.MapManager.MoveEvent(manager.Player.Pos);
		yield break;
	}
}
