// Stand-in for UnityEngine's Sprite, Texture, Texture2D and FilterMode (engine not available here).
// A texture keeps its pixels in memory; a sprite refers to its texture.
namespace UnityEngine
{
    public enum FilterMode
    {
        Point,
        Bilinear,
    }

    public class Texture : Object
    {
        public int width { get; protected set; }

        public int height { get; protected set; }

        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        private Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color[] GetPixels()
        {
            return (Color[])pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != pixels.Length)
            {
                throw new System.ArgumentException("SetPixels: the array must hold width * height colours.");
            }
            pixels = (Color[])colors.Clone();
        }

        public void Apply()
        {
        }
    }

    public class Sprite : Object
    {
        private Texture2D spriteTexture;

        public Texture2D texture => spriteTexture;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            // The rect, pivot and pixelsPerUnit arguments are ignored in this stub, whereas Unity
            // builds the sprite from them.
            return new Sprite { spriteTexture = texture };
        }
    }
}
