// Stand-in for UnityEngine's Renderer and SpriteRenderer (engine not available here). Nothing is drawn; the values are kept.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        public int sortingLayerID { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public bool flipX { get; set; }
    }
}
