// Stand-in for UnityEngine.Texture, Texture2D, RenderTexture, RenderBuffer and Sprite (the Unity engine is not available here).
// A Texture2D keeps its pixels; render textures only store their settings.
namespace UnityEngine
{
    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1
    }

    public enum TextureFormat
    {
        RGBA32 = 4
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        Default = 7
    }

    public enum RenderTextureReadWrite
    {
        Default = 0
    }

    public class Texture : Object
    {
        protected Texture() { }

        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public sealed class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// textureFormat and mipChain are ignored here, giving one Color per pixel and no mips,
        /// whereas Unity uses both.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height)
                return;
            pixels[y * width + x] = color;
        }

        public Color GetPixel(int x, int y)
        {
            // Out-of-range coordinates are always clamped to the edge here, whereas Unity clamps
            // or repeats them according to the texture's wrap mode.
            x = x < 0 ? 0 : (x >= width ? width - 1 : x);
            y = y < 0 ? 0 : (y >= height ? height - 1 : y);
            return pixels[y * width + x];
        }

        // The pixels are already where they are read from; there is no GPU copy to update.
        public void Apply() { }
    }

    /// <summary>A render texture's color or depth buffer.</summary>
    public struct RenderBuffer
    {
        internal RenderTexture texture;
        internal bool isDepth;
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            this.format = format;
        }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }

        public RenderBuffer colorBuffer {
            get { return new RenderBuffer { texture = this, isDepth = false }; }
        }

        public RenderBuffer depthBuffer {
            get { return new RenderBuffer { texture = this, isDepth = true }; }
        }

        // Nothing is allocated: there is no GPU.
        public bool Create()
        {
            return true;
        }

        public void Release() { }
    }

    public sealed class Sprite : Object
    {
        Sprite() { }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// pivot is dropped here, whereas Unity's Sprite keeps it.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            return sprite;
        }
    }
}
