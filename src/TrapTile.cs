/*
 * Keeps two tilemaps for a 20 by 20 trap grid. trapFlagTile holds every trap marker, and trapTile
 * shows the ones revealed. A cell maps to a flat index as x + y * 20, which is the layout of the
 * open-trap flag arrays. InitTile rebuilds the visible layer from saved flags, and OnTile reveals
 * and runs the trap at a position. With isLoop set, each revealed tile is also drawn in the eight
 * neighbouring copies offset by 20 cells.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class TrapTile : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public void InitTile(bool[] isOpenTrap, bool isLoop, RPGSceneManager manager = null)
	{
		if (manager != null)
		{
			this.RPGSceneManager = manager;
		}
		// Clears first so tiles from an earlier call do not stay visible.
		this.trapTile.ClearAllTiles();
		for (int i = 0; i < isOpenTrap.Length; i++)
		{
			Vector3Int pos = new Vector3Int(i % 20, i / 20, 0);
			Trap trap = this.GetTrap(pos);
			// A cell is revealed if it is saved as open or if its trap asset has IsOpen set. The
			// flag is written back into the caller's array, so always-open traps also become saved
			// as open.
			if (isOpenTrap[i] || (trap != null && trap.IsOpen))
			{
				isOpenTrap[i] = true;
				TileBase tile = this.trapFlagTile.GetTile(pos);
				this.OpenTrap(pos, tile, isLoop);
			}
		}
	}

	/// <summary>
	/// Compares each trap's TileBase with the marker at pos. The first match wins, and the result
	/// is null if none matches.
	/// </summary>
	private Trap GetTrap(Vector3Int pos)
	{
		Trap result = null;
		for (int i = 0; i < this.traps.Count; i++)
		{
			if (this.traps[i].TileBase == this.trapFlagTile.GetTile(pos))
			{
				result = this.traps[i];
				break;
			}
		}
		return result;
	}

	public void VisibleTrap(bool isLoop)
	{
		for (int i = 0; i < 400; i++)
		{
			Vector3Int vector3Int = new Vector3Int(i % 20, i / 20, 0);
			TileBase tile = this.trapFlagTile.GetTile(vector3Int);
			this.trapTile.SetTile(vector3Int, tile);
			if (isLoop)
			{
				this.trapTile.SetTile(vector3Int + Vector3Int.up * 20, tile);
				this.trapTile.SetTile(vector3Int + Vector3Int.down * 20, tile);
				this.trapTile.SetTile(vector3Int + Vector3Int.left * 20, tile);
				this.trapTile.SetTile(vector3Int + Vector3Int.right * 20, tile);
				this.trapTile.SetTile(vector3Int + (Vector3Int.up + Vector3Int.left) * 20, tile);
				this.trapTile.SetTile(vector3Int + (Vector3Int.up + Vector3Int.right) * 20, tile);
				this.trapTile.SetTile(vector3Int + (Vector3Int.down + Vector3Int.left) * 20, tile);
				this.trapTile.SetTile(vector3Int + (Vector3Int.down + Vector3Int.right) * 20, tile);
			}
		}
	}

	public IEnumerator OnTile(Vector3Int pos, bool isLoop)
	{
		// An empty cell gives a null tile, which Unity's object check treats as false, so the
		// coroutine ends with no effect.
		if (!this.trapFlagTile.GetTile(pos))
		{
			yield break;
		}
		// The cell is saved as opened before the trap's effect runs.
		this.RPGSceneManager.MapManager.IsOpenTrap[pos.x + pos.y * 20] = true;
		TileBase tile = this.trapFlagTile.GetTile(pos);
		this.OpenTrap(pos, tile, isLoop);
		// The caller resumes only after the trap's own effect coroutine finishes.
		yield return this.GetTrap(pos).OnTile(this.RPGSceneManager);
		yield break;
	}

	private void OpenTrap(Vector3Int pos, TileBase tile, bool isLoop)
	{
		this.trapTile.SetTile(pos, tile);
		if (isLoop)
		{
			this.trapTile.SetTile(pos + Vector3Int.up * 20, tile);
			this.trapTile.SetTile(pos + Vector3Int.down * 20, tile);
			this.trapTile.SetTile(pos + Vector3Int.left * 20, tile);
			this.trapTile.SetTile(pos + Vector3Int.right * 20, tile);
			this.trapTile.SetTile(pos + (Vector3Int.up + Vector3Int.left) * 20, tile);
			this.trapTile.SetTile(pos + (Vector3Int.up + Vector3Int.right) * 20, tile);
			this.trapTile.SetTile(pos + (Vector3Int.down + Vector3Int.left) * 20, tile);
			this.trapTile.SetTile(pos + (Vector3Int.down + Vector3Int.right) * 20, tile);
		}
	}

	public Trap GetTrap(TileBase tile)
	{
		if (tile == null)
		{
			return null;
		}
		Trap result = null;
		for (int i = 0; i < this.traps.Count; i++)
		{
			if (this.traps[i].TileBase == tile)
			{
				result = this.traps[i];
				break;
			}
		}
		return result;
	}

	public RPGSceneManager RPGSceneManager;

	public Tilemap trapTile;

	public Tilemap trapFlagTile;

	public List<Trap> traps = new List<Trap>();

	public List<Vector2Int> WarpPosFrom;

	public List<Vector2Int> WarpPosTo;
}
