// Stand-in for the Unity engine: textures (Texture, Texture2D with a real pixel buffer, RenderTexture with what cameras draw into it).
using System;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5, ETC_RGB4 = 34 }
    public enum RenderTextureFormat { ARGB32 = 0 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }

    public class Texture : Object
    {
        internal int m_Width, m_Height;

        protected Texture() { }

        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        /// <summary>
        /// This stub wraps the instance ID as the pointer, where Unity returns the graphics API's
        /// native texture handle.
        /// </summary>
        public IntPtr GetNativeTexturePtr() { return new IntPtr(GetInstanceID()); }
    }

    public sealed class Texture2D : Texture
    {
        Color[] m_Pixels;
        byte[] m_Image;

        Texture2D() : this(4, 4) { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            m_Width = width; m_Height = height;
            this.format = format;
        }

        public TextureFormat format { get; private set; }

        /// Reads the size from the PNG or JPEG header and keeps the file; the pixels are not decoded.
        public bool LoadImage(byte[] data)
        {
            int w, h;
            bool png = ReadPngSize(data, out w, out h);
            if (!png && !ReadJpegSize(data, out w, out h)) { m_Width = m_Height = 8; m_Image = null; m_Pixels = null; return false; }
            m_Width = w; m_Height = h;
            format = png ? TextureFormat.ARGB32 : TextureFormat.RGB24;
            m_Image = data;
            // The file is not decoded here, so afterwards GetPixel gives transparent black and
            // GetPixels an all-clear array, where Unity gives the image's colours.
            m_Pixels = null;
            return true;
        }

        static bool ReadPngSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null || d.Length < 24 || d[0] != 0x89 || d[1] != 'P' || d[2] != 'N' || d[3] != 'G') return false;
            w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
            h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
            return w > 0 && h > 0;
        }

        static bool ReadJpegSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null || d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
            int i = 2;
            while (i + 9 < d.Length)
            {
                if (d[i] != 0xFF) return false;
                int marker = d[i + 1];
                if (marker == 0xFF) { i++; continue; }
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    h = d[i + 5] << 8 | d[i + 6];
                    w = d[i + 7] << 8 | d[i + 8];
                    return w > 0 && h > 0;
                }
                i += 2 + (d[i + 2] << 8 | d[i + 3]);
            }
            return false;
        }

        Color[] Pixels { get { return m_Pixels ?? (m_Pixels = new Color[m_Width * m_Height]); } }

        int Wrap(int v, int size)
        {
            if (wrapMode == TextureWrapMode.Clamp) return v < 0 ? 0 : v >= size ? size - 1 : v;
            return (v % size + size) % size;
        }

        public Color GetPixel(int x, int y)
        {
            if (m_Width <= 0 || m_Height <= 0 || m_Pixels == null) return new Color(0f, 0f, 0f, 0f);
            return m_Pixels[Wrap(y, m_Height) * m_Width + Wrap(x, m_Width)];
        }

        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * m_Width - 0.5f, y = v * m_Height - 0.5f;
            int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
            float fx = x - x0, fy = y - y0;
            Color c00 = GetPixel(x0, y0), c10 = GetPixel(x0 + 1, y0), c01 = GetPixel(x0, y0 + 1), c11 = GetPixel(x0 + 1, y0 + 1);
            Func<float, float, float, float, float> mix = (a, b, c, d) => (a * (1 - fx) + b * fx) * (1 - fy) + (c * (1 - fx) + d * fx) * fy;
            return new Color(mix(c00.r, c10.r, c01.r, c11.r), mix(c00.g, c10.g, c01.g, c11.g), mix(c00.b, c10.b, c01.b, c11.b), mix(c00.a, c10.a, c01.a, c11.a));
        }

        public Color[] GetPixels() { return (Color[])Pixels.Clone(); }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) block[j * blockWidth + i] = GetPixel(x + i, y + j);
            return block;
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            Pixels[y * m_Width + x] = color;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != m_Width * m_Height) throw new ArgumentException("Texture2D.SetPixels: size of data to be filled was larger than the size of the texture");
            m_Pixels = (Color[])colors.Clone();
        }

        /// <summary>
        /// This stub does nothing here, where Unity uploads changed pixels to the GPU; here
        /// SetPixel and SetPixels already write the buffer that GetPixel reads.
        /// </summary>
        public void Apply() { }

        /// Copies a block of RenderTexture.active (what the cameras drew into it) to (destX, destY).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            // With no active RenderTexture nothing is copied in this stub, unlike Unity, which
            // reads from the screen.
            if (rt == null) return;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, rt.GetPixel((int)source.x + x, (int)source.y + y));
        }
    }

    public sealed class RenderTexture : Texture
    {
        RenderTexture() { }
        public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; }

        public RenderTextureFormat format { get; set; }
        public bool isCubemap { get; set; }
        public bool isPowerOfTwo { get; set; }
        public bool useMipMap { get; set; }

        public static RenderTexture active { get; set; }

        Color[] m_Pixels;
        internal Color[] Pixels { get { return m_Pixels ?? (m_Pixels = new Color[m_Width * m_Height]); } }
        internal Color GetPixel(int x, int y) { return x < 0 || y < 0 || x >= m_Width || y >= m_Height ? new Color(0f, 0f, 0f, 0f) : Pixels[y * m_Width + x]; }
    }
}
