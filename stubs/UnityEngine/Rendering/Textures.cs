// Stand-in for Unity's UnityEngine.Texture, Texture2D, Cubemap, RenderTexture (and their format enums), Sprite
// and Font: assets that keep their sizes and names; nothing is on a GPU.
namespace UnityEngine
{
    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        ARGB4444 = 5,
        ARGB1555 = 6
    }

    public enum RenderTextureReadWrite
    {
        Default = 0,
        Linear = 1
    }

    public enum FontStyle
    {
        Normal = 0,
        Bold = 1
    }

    public class Texture : Object { }

    public sealed class Texture2D : Texture { }

    public sealed class Cubemap : Texture { }

    public sealed class RenderTexture : Texture
    {
        private readonly int depth;
        private readonly RenderTextureFormat format;
        private readonly RenderTextureReadWrite readWrite;
        private bool created;

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.ARGB32) { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
            : this(width, height, depth, format, RenderTextureReadWrite.Default) { }

        private RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            this.format = format;
            this.readWrite = readWrite;
        }

        public int width { get; private set; }
        public int height { get; private set; }
        public int anisoLevel { get; set; } = 1;

        /* The render texture that rendering would go to (null: the screen). */
        public static RenderTexture active { get; set; }

        public bool Create()
        {
            created = true;
            return true;
        }

        public bool IsCreated() { return created; }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            RenderTexture texture = new RenderTexture(width, height, depthBuffer, format, readWrite);
            texture.Create();
            return texture;
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null)
            {
                temp.created = false;
                if (active == temp)
                {
                    active = null;
                }
            }
        }
    }

    public sealed class Sprite : Object { }

    public sealed class Font : Object { }
}
