/*
 * Draws event cells with each event tile's LargeMapTile, or with nothing where a cell has no event
 * tile.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class LargeMap:MapViewer
{
    protected override TileBase GetEventTileBase(MapEventTile eventTile)
    {
        if (eventTile == null)
        {
            return null;
        }
        return eventTile.LargeMapTile;
    }
}
