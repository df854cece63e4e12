// Stand-in for Unity's textures (Texture, Texture2D, RenderTexture, Cubemap): they keep their size and settings;
// no pixels are drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33, ETC_RGB4 = 34 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7, DefaultHDR = 9 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;
        public float mipMapBias { get; set; }
    }

    public class Texture2D : Texture
    {
        static Texture2D _white, _black;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            this.format = format;
            mipmapCount = mipmap ? 1 + (int)System.Math.Floor(System.Math.Log(System.Math.Max(1, System.Math.Max(width, height)), 2)) : 1;
        }

        public TextureFormat format { get; private set; }
        public int mipmapCount { get; private set; }

        public static Texture2D whiteTexture { get { if (!_white) _white = new Texture2D(4, 4) { name = "white" }; return _white; } }
        public static Texture2D blackTexture { get { if (!_black) _black = new Texture2D(4, 4) { name = "black" }; return _black; } }

        /// <summary>
        /// These Apply overloads do nothing here, whereas Unity's Apply uploads the changed pixels
        /// to the GPU.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            return true;
        }

        /// <summary>
        /// Takes the size from PNG or JPEG data; false for anything else (the texture is unchanged).
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            int w, h;
            // Only the width and height are taken from the data here, while Unity's LoadImage also
            // decodes the pixels into the texture.
            if (!ImageSize(data, out w, out h)) return false;
            width = w;
            height = h;
            return true;
        }

        internal static bool ImageSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null) return false;
            // PNG: 8-byte signature, then the IHDR chunk with big-endian width and height.
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == (byte)'P' && d[2] == (byte)'N' && d[3] == (byte)'G')
            {
                w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
                h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
                return true;
            }
            // JPEG: walk the segments to the first start-of-frame marker.
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF) return false;
                    byte marker = d[i + 1];
                    int len = d[i + 2] << 8 | d[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = d[i + 5] << 8 | d[i + 6];
                        w = d[i + 7] << 8 | d[i + 8];
                        return true;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }
    }

    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> _pool = new List<RenderTexture>();
        bool _created;

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            this.format = format;
        }

        /// <summary>
        /// The texture being rendered into; null means the screen.
        /// </summary>
        public static RenderTexture active { get; set; }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public int antiAliasing { get; set; } = 1;
        public bool useMipMap { get; set; }

        /// <summary>
        /// Create and Release only set a flag here, whereas Unity allocates and frees the actual
        /// GPU render target.
        /// </summary>
        public bool Create() { _created = true; return true; }
        public void Release() { _created = false; }
        public bool IsCreated() { return _created; }
        public void DiscardContents() { }

        /// <summary>
        /// A texture from the temporary pool: a released one of the same size, depth and format, or a new one.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            lock (_pool)
            {
                for (int i = 0; i < _pool.Count; i++)
                {
                    RenderTexture rt = _pool[i];
                    if (rt && rt.width == width && rt.height == height && rt.depth == depthBuffer && rt.format == format)
                    {
                        _pool.RemoveAt(i);
                        return rt;
                    }
                }
            }
            return new RenderTexture(width, height, depthBuffer, format) { name = "TempBuffer" };
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (!temp) return;
            // A pooled texture stays in the list here until GetTemporary hands it out again,
            // whereas Unity also destroys temporary textures left unused for a few frames.
            lock (_pool) if (!_pool.Contains(temp)) _pool.Add(temp);
        }
    }

    public sealed class Cubemap : Texture { }
}
