// Stand-in for the Unity engine: Texture, Texture2D (pixels kept in memory, PNG written and read for real) and RenderTexture.
// EncodeToJPG writes PNG bytes too (there is no JPEG codec here); LoadImage tells the format from the content.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture : Object
    {
        internal int w, h;
        public virtual int width { get { return w; } set { w = value; } }
        public virtual int height { get { return h; } set { h = value; } }
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, ETC_RGB4 = 34, ETC2_RGBA8 = 47 }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// The format is only stored and mipChain is ignored, so no mipmaps exist here, whereas
        /// Unity builds a mip chain when mipChain is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            w = Math.Max(0, width); h = Math.Max(0, height);
            this.format = format;
            pixels = new Color[w * h];
        }
        internal Texture2D() : this(2, 2) { }

        public TextureFormat format { get; private set; }
        public override int width { get { return w; } set { } }
        public override int height { get { return h; } set { } }

        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = c; }
        /// <summary>
        /// Does nothing, since SetPixel already writes into the kept pixels; in Unity, Apply
        /// uploads the changed pixels to the GPU, and without it the change is not drawn.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        /// <summary>
        /// Leaves the format and the pixels as they are, where Unity compresses the texture to a
        /// DXT or ETC format.
        /// </summary>
        public void Compress(bool highQuality) { }

        /// <summary>Reads the screen into the texture; no frame is drawn here, so the read pixels are black.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, new Color(0f, 0f, 0f, 1f));
        }

        public byte[] EncodeToPNG() { return Png.Encode(w, h, pixels); }
        public byte[] EncodeToJPG(int quality) { return Png.Encode(w, h, pixels); }

        /// <summary>Loads PNG bytes (size and pixels) or takes a JPEG's size; false for other data.</summary>
        public bool LoadImage(byte[] data) { return LoadImage(data, false); }
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            int iw, ih;
            Color[] px = Png.Decode(data, out iw, out ih);
            if (px == null && !Png.JpegSize(data, out iw, out ih)) return false;
            // Only the size changes here: the format stays as constructed and markNonReadable is
            // ignored, where Unity switches to ARGB32 for PNG or RGB24 for JPEG and can drop the
            // readable copy.
            w = iw; h = ih;
            pixels = px ?? new Color[w * h];
            return true;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { w = width; h = height; this.depth = depth; }
        public int depth { get; set; }
        public static RenderTexture active { get; set; }
        /// <summary>
        /// Allocates nothing and always returns true, where Unity creates the texture on the GPU
        /// here.
        /// </summary>
        public bool Create() { return true; }
        public void Release() { }
    }

    // PNG writing and reading (8-bit RGB/RGBA, no interlace), with zlib from System.IO.Compression.
    static class Png
    {
        static readonly byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        static uint[] crcTable;

        public static byte[] Encode(int w, int h, Color[] pixels)
        {
            MemoryStream raw = new MemoryStream();
            for (int y = h - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < w; x++)
                {
                    Color c = pixels[y * w + x];
                    raw.WriteByte(b(c.r)); raw.WriteByte(b(c.g)); raw.WriteByte(b(c.b)); raw.WriteByte(b(c.a));
                }
            }
            MemoryStream z = new MemoryStream();
            using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            MemoryStream o = new MemoryStream();
            o.Write(signature, 0, 8);
            byte[] ihdr = new byte[13];
            be(ihdr, 0, w); be(ihdr, 4, h);
            ihdr[8] = 8; ihdr[9] = 6;
            chunk(o, "IHDR", ihdr);
            chunk(o, "IDAT", z.ToArray());
            chunk(o, "IEND", new byte[0]);
            return o.ToArray();
        }

        public static Color[] Decode(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null || d.Length < 33) return null;
            for (int i = 0; i < 8; i++) if (d[i] != signature[i]) return null;
            w = rd(d, 16); h = rd(d, 20);
            int depth = d[24], type = d[25], interlace = d[28];
            int bpp = type == 6 ? 4 : type == 2 ? 3 : type == 0 ? 1 : type == 4 ? 2 : 0;
            Color[] px = new Color[w * h];
            // PNGs with a 16-bit depth, a palette or interlacing get their size but all-zero
            // pixels, and LoadImage still returns true, where Unity decodes their pixels.
            if (depth != 8 || bpp == 0 || interlace != 0) return px;
            MemoryStream idat = new MemoryStream();
            for (int p = 8; p + 8 <= d.Length;)
            {
                int len = rd(d, p);
                string kind = System.Text.Encoding.ASCII.GetString(d, p + 4, 4);
                if (kind == "IDAT") idat.Write(d, p + 8, len);
                p += 12 + len;
            }
            idat.Position = 0;
            MemoryStream inflated = new MemoryStream();
            try { using (ZLibStream zs = new ZLibStream(idat, CompressionMode.Decompress)) zs.CopyTo(inflated); }
            catch (InvalidDataException) { return px; }
            byte[] r = inflated.ToArray();
            int stride = w * bpp;
            byte[] prev = new byte[stride], cur = new byte[stride];
            for (int y = 0, o = 0; y < h && o + 1 + stride <= r.Length; y++, o += 1 + stride)
            {
                int f = r[o];
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= bpp ? cur[i - bpp] : 0, up = prev[i], c = i >= bpp ? prev[i - bpp] : 0, v = r[o + 1 + i];
                    if (f == 1) v += a; else if (f == 2) v += up; else if (f == 3) v += (a + up) / 2;
                    else if (f == 4) { int pp = a + up - c, pa = Math.Abs(pp - a), pb = Math.Abs(pp - up), pc = Math.Abs(pp - c); v += pa <= pb && pa <= pc ? a : pb <= pc ? up : c; }
                    cur[i] = (byte)v;
                }
                for (int x = 0; x < w; x++)
                {
                    int i = x * bpp;
                    float g = cur[i] / 255f;
                    Color col = bpp >= 3 ? new Color(g, cur[i + 1] / 255f, cur[i + 2] / 255f, bpp == 4 ? cur[i + 3] / 255f : 1f)
                                         : new Color(g, g, g, bpp == 2 ? cur[i + 1] / 255f : 1f);
                    px[(h - 1 - y) * w + x] = col;
                }
                byte[] t = prev; prev = cur; cur = t;
            }
            return px;
        }

        public static bool JpegSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null || d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
            for (int p = 2; p + 9 < d.Length;)
            {
                if (d[p] != 0xFF) return false;
                int m = d[p + 1], len = (d[p + 2] << 8) | d[p + 3];
                if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                {
                    h = (d[p + 5] << 8) | d[p + 6]; w = (d[p + 7] << 8) | d[p + 8];
                    return true;
                }
                p += 2 + len;
            }
            return false;
        }

        static byte b(float f) { return (byte)Math.Round(Math.Max(0f, Math.Min(1f, f)) * 255f); }
        static void be(byte[] a, int o, int v) { a[o] = (byte)(v >> 24); a[o + 1] = (byte)(v >> 16); a[o + 2] = (byte)(v >> 8); a[o + 3] = (byte)v; }
        static int rd(byte[] a, int o) { return (a[o] << 24) | (a[o + 1] << 16) | (a[o + 2] << 8) | a[o + 3]; }

        static void chunk(Stream o, string kind, byte[] data)
        {
            byte[] head = new byte[8];
            be(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)kind[i];
            o.Write(head, 0, 8);
            o.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFFu;
            for (int i = 4; i < 8; i++) crc = step(crc, head[i]);
            foreach (byte x in data) crc = step(crc, x);
            byte[] tail = new byte[4];
            be(tail, 0, (int)(crc ^ 0xFFFFFFFFu));
            o.Write(tail, 0, 4);
        }

        static uint step(uint crc, byte x)
        {
            if (crcTable == null)
            {
                crcTable = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    crcTable[n] = c;
                }
            }
            return crcTable[(crc ^ x) & 0xFF] ^ (crc >> 8);
        }
    }
}
