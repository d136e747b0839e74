using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// Draws a floor's mapped cells of the 20 x 20 grid on a Tilemap, one tile a cell: the event's
/// tile, else a found trap, a door, floor or wall. Unmapped cells stay empty.
/// </summary>
public class MapViewer : MonoBehaviour
{
    [SerializeField] protected Tilemap tilemap;
    /// <summary> プレイヤーの位置を描くタイルマップ（なければtilemapに描く） </summary>
    [SerializeField] protected Tilemap playerTilemap;
    [SerializeField] protected TileBase floorTile;
    [SerializeField] protected TileBase wallTile;
    [SerializeField] protected TileBase doorTile;
    /// <summary> 発見済みの罠（なければ罠フラグのタイル） </summary>
    [SerializeField] protected TileBase trapTile;
    [SerializeField] protected TileBase playerTile;

    public void UpdateMiniMap(Map map, bool[] isMapped, bool[] isOpenTrap, bool showPlayer, Vector3Int playerPos)
    {
        tilemap.ClearAllTiles();
        if (playerTilemap != null)
        {
            playerTilemap.ClearAllTiles();
        }
        for (int i = 0; i < isMapped.Length && i < 400; i++)
        {
            if (!isMapped[i])
            {
                continue;
            }
            Vector3Int pos = new Vector3Int(i % 20, i / 20, 0);
            Map.Mass mass = map.GetMassData(pos);
            TileBase tile = GetEventTileBase(mass.mapEventTile);
            if (tile == null)
            {
                if (mass.trap != null && isOpenTrap[i])
                {
                    tile = trapTile != null ? trapTile : mass.trapFlagTile;
                }
                else if (mass.isDoor)
                {
                    tile = doorTile;
                }
                // A character stands on floor.
                else if (mass.isMovable || mass.character != null)
                {
                    tile = floorTile;
                }
                else
                {
                    tile = wallTile;
                }
            }
            tilemap.SetTile(pos, tile);
        }
        if (showPlayer)
        {
            (playerTilemap != null ? playerTilemap : tilemap).SetTile(new Vector3Int(playerPos.x, playerPos.y, 0), playerTile);
        }
    }

    protected virtual TileBase GetEventTileBase(MapEventTile eventTile)
    {
        if (eventTile == null)
        {
            return null;
        }
        return eventTile.MiniMapTile;
    }
}
