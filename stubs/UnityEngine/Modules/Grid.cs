// Stand-in for UnityEngine's GridLayout and Grid (engine not available here): a rectangular grid of cells of
// size 1 whose cell positions follow cellGap and the object's position (rotation and scale are not applied).
namespace UnityEngine
{
    public class GridLayout : Behaviour
    {
        internal virtual Vector3 CellStep => new Vector3(1, 1, 0);

        public Vector3 CellToWorld(Vector3Int cellPosition)
        {
            Vector3 step = CellStep;
            Vector3 origin = transform.position;
            return new Vector3(origin.x + cellPosition.x * step.x, origin.y + cellPosition.y * step.y, origin.z + cellPosition.z * step.z);
        }
    }

    public class Grid : GridLayout
    {
        public Vector3 cellGap { get; set; }

        internal override Vector3 CellStep => base.CellStep + cellGap;
    }
}
