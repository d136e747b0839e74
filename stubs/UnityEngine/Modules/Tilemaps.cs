// Stand-in for UnityEngine.Tilemaps (Tilemap, TileBase, Tile, TilemapRenderer; engine not available here).
// A Tilemap keeps its tiles for real, by cell; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
    public abstract class TileBase : ScriptableObject
    {
    }

    public class Tile : TileBase
    {
    }

    public class Tilemap : GridLayout
    {
        private readonly Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();

        // Cell positions follow the parent Grid, as in the engine.
        internal override Vector3 CellStep
        {
            get
            {
                Grid grid = GetComponentInParent<Grid>();
                return grid != null ? grid.CellStep : base.CellStep;
            }
        }

        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile == null)
            {
                tiles.Remove(position);
            }
            else
            {
                tiles[position] = tile;
            }
        }

        public TileBase GetTile(Vector3Int position)
        {
            TileBase tile;
            return tiles.TryGetValue(position, out tile) && tile != null ? tile : null;
        }

        public void ClearAllTiles()
        {
            tiles.Clear();
        }
    }

    public class TilemapRenderer : Renderer
    {
    }
}
