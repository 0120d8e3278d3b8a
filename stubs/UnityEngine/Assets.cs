/*
 * Stand-in for the Unity engine's asset types. Art is not rebuilt: a Sprite, texture, material,
 * clip or animator controller is a blank placeholder that holds what is set on it.
 */
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string content;

        public TextAsset() : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            content = text;
        }

        public string text { get { return content; } }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4
    }

    public class Texture2D : Texture
    {
        public Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// The format and mipmap arguments are dropped here; Unity builds the texture with that
        /// pixel format and mip chain.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
        {
        }

        /// <summary>
        /// Copies nothing here, unlike Unity, which reads pixels from the active render target into
        /// the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite s = new Sprite();
            s.texture = texture;
            s.rect = rect;
            return s;
        }
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Vector2 mainTextureOffset { get; set; }
        public Texture mainTexture { get; set; }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Always one second here; in Unity it is the clip's real length.
        /// </summary>
        public float length { get { return 1f; } }
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class LightProbes : Object
    {
    }

    public class LightmapData
    {
        public Texture2D lightmapFar { get; set; }
        public Texture2D lightmapNear { get; set; }
    }

    public class LightmapSettings : Object
    {
        public static LightmapData[] lightmaps { get; set; }
        public static LightProbes lightProbes { get; set; }
    }

    /// <summary>Reads a local file at once; the device has no other network.</summary>
    public class WWW
    {
        private readonly string content;

        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            content = File.Exists(path) ? File.ReadAllText(path) : string.Empty;
            error = File.Exists(path) ? null : "Cannot connect to destination host";
        }

        public string text { get { return content; } }
        public string error { get; private set; }
        public bool isDone { get { return true; } }
    }
}
