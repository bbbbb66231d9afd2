// Plain stand-in of the Unity engine (stubs/UnityEngine): texture, render texture, mesh and text assets
// as plain state; a screenshot texture holds no pixels.
namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3 }

    public class Texture : Object
    {
        internal int width, height;
    }

    public class Texture2D : Texture
    {
        Texture2D() { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        public byte[] EncodeToPNG() { return new byte[0]; }
    }

    public class RenderTexture : Texture
    {
        RenderTexture() { }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public static RenderTexture active { get; set; }
    }

    public class Mesh : Object { }

    public class TextAsset : Object
    {
        public string text { get; internal set; } = "";
    }
}
