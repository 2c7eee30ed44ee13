// Stand-in for UnityEngine's Texture, Texture2D, RenderTexture and their enums (engine stand-in; not Unity).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, RGBA4444 = 13, BGRA32 = 14, RGBAHalf = 17, RGBAFloat = 20 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2 }

    // Pixels are kept bottom row first, as Unity addresses them.
    public class Texture : Object
    {
        internal Color32[] m_Pixels = new Color32[0];
        internal int m_Width;
        internal int m_Height;

        public virtual int width { get { return m_Width; } }
        public virtual int height { get { return m_Height; } }
        /// <summary>
        /// Get-only here, so it stays Repeat and Texel always wraps; Unity lets the wrap mode be
        /// set.
        /// </summary>
        public TextureWrapMode wrapMode { get; }

        internal void Resize(int w, int h)
        {
            w = Math.Max(w, 0);
            h = Math.Max(h, 0);
            if (w == m_Width && h == m_Height && m_Pixels.Length == w * h) return;
            m_Width = w;
            m_Height = h;
            m_Pixels = new Color32[w * h];
        }

        internal void Fill(Color32 c)
        {
            for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = c;
        }

        internal Color32 Texel(int x, int y)
        {
            if (m_Width == 0 || m_Height == 0) return new Color32(0, 0, 0, 0);
            x = Wrap(x, m_Width);
            y = Wrap(y, m_Height);
            return m_Pixels[y * m_Width + x];
        }

        int Wrap(int v, int n)
        {
            if (wrapMode == TextureWrapMode.Clamp) return v < 0 ? 0 : v >= n ? n - 1 : v;
            if (wrapMode == TextureWrapMode.Mirror)
            {
                int p = ((v % (2 * n)) + 2 * n) % (2 * n);
                return p < n ? p : 2 * n - 1 - p;
            }
            return ((v % n) + n) % n;
        }
    }

    public class Texture2D : Texture
    {
        static Texture2D s_White;

        public TextureFormat format { get; private set; }

        public Texture2D() : this(4, 4) { }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        // A new texture is opaque white, so a blank (placeholder) texture masks nothing.
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            // mipChain is ignored and no mip levels are kept, whereas Unity builds them when it is
            // true.
            format = textureFormat;
            Resize(width, height);
            Fill(new Color32(255, 255, 255, 255));
        }

        public static Texture2D whiteTexture
        {
            get
            {
                if (s_White == null) s_White = new Texture2D(4, 4) { name = "UnityWhite" };
                return s_White;
            }
        }

        Color32 Store(Color32 c)
        {
            // Only RGB24 and RGB565 change what is stored, and just the alpha; formats such as
            // RGB565 or ARGB4444 keep full 8-bit channels here, whereas Unity keeps only the bits
            // the format holds.
            if (format == TextureFormat.RGB24 || format == TextureFormat.RGB565) c.a = 255;
            return c;
        }

        public Color GetPixel(int x, int y) { return Texel(x, y); }

        public Color[] GetPixels() { return GetPixels(0, 0, m_Width, m_Height); }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] r = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    r[j * blockWidth + i] = Texel(x + i, y + j);
            return r;
        }

        public Color32[] GetPixels32() { return (Color32[])m_Pixels.Clone(); }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            m_Pixels[y * m_Width + x] = Store(color);
        }

        public void SetPixels(Color[] colors) { SetPixels(0, 0, m_Width, m_Height, colors); }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors == null || colors.Length < blockWidth * blockHeight)
                throw new ArgumentException("Array size must be at least width*height");
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }

        public void SetPixels32(Color32[] colors) { SetPixels32(0, 0, m_Width, m_Height, colors); }

        public void SetPixels32(int x, int y, int blockWidth, int blockHeight, Color32[] colors)
        {
            if (colors == null || colors.Length < blockWidth * blockHeight)
                throw new ArgumentException("Array size must be at least width*height");
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                {
                    int px = x + i, py = y + j;
                    if (px < 0 || py < 0 || px >= m_Width || py >= m_Height) continue;
                    m_Pixels[py * m_Width + px] = Store(colors[j * blockWidth + i]);
                }
        }

        /// <summary>
        /// Empty here: GetPixels and EncodeToPNG see writes at once, whereas in Unity Apply sends
        /// the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }

        // Copies from RenderTexture.active, or from the screen (the main camera's background) when none.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            RenderTexture rt = RenderTexture.active;
            Texture src = rt;
            if (rt == null)
            {
                src = new Texture2D(Screen.width, Screen.height);
                Camera cam = Camera.main;
                src.Fill(cam != null ? cam.backgroundColor : Color.black);
            }
            int sx = (int)source.x, sy = (int)source.y, w = (int)source.width, h = (int)source.height;
            for (int j = 0; j < h; j++)
                for (int i = 0; i < w; i++)
                {
                    int x = sx + i, y = sy + j;
                    if (x < 0 || y < 0 || x >= src.m_Width || y >= src.m_Height) continue;
                    SetPixel(destX + i, destY + j, src.m_Pixels[y * src.m_Width + x]);
                }
        }

        public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }

        public byte[] EncodeToPNG() { return ImageConversion.EncodeToPNG(this); }

        public bool LoadImage(byte[] data) { return ImageConversion.LoadImage(this, data, false); }

        internal void SetDecoded(int w, int h, Color32[] pixels)
        {
            m_Width = w;
            m_Height = h;
            m_Pixels = pixels;
        }
    }

    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> s_Temporary = new List<RenderTexture>();

        public static RenderTexture active { get; set; }

        public RenderTextureFormat format { get; set; }
        public int antiAliasing { get; set; } = 1;

        public RenderTexture() : this(256, 256, 0) { }
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.format = format;
            Resize(width, height);
        }

        public bool Create() { return true; }
        /// <summary>
        /// Clears the pixels to transparent black here; Unity frees the GPU memory instead.
        /// </summary>
        public void Release() { Fill(new Color32(0, 0, 0, 0)); }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return GetTemporary(width, height, depthBuffer, RenderTextureFormat.Default); }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            for (int i = 0; i < s_Temporary.Count; i++)
            {
                RenderTexture t = s_Temporary[i];
                // depthBuffer plays no part in reuse here; Unity's pool also matches depth.
                if (t != null && t.m_Width == width && t.m_Height == height && t.format == format)
                {
                    s_Temporary.RemoveAt(i);
                    return t;
                }
            }
            return new RenderTexture(width, height, depthBuffer, format);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null && !s_Temporary.Contains(temp)) s_Temporary.Add(temp);
        }
    }
}
