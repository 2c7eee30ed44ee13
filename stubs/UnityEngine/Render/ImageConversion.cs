// Stand-in for UnityEngine's ImageConversion: a small PNG encoder/decoder (engine stand-in; not Unity).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public static class ImageConversion
    {
        static readonly byte[] s_Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        static uint[] s_Crc;

        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            int w = tex.width, h = tex.height;
            bool alpha = tex.format != TextureFormat.RGB24 && tex.format != TextureFormat.RGB565;
            int bpp = alpha ? 4 : 3;
            byte[] raw = new byte[(w * bpp + 1) * h];
            int k = 0;
            for (int row = 0; row < h; row++)
            {
                raw[k++] = 0;
                int y = h - 1 - row;
                for (int x = 0; x < w; x++)
                {
                    Color32 c = tex.m_Pixels[y * w + x];
                    raw[k++] = c.r; raw[k++] = c.g; raw[k++] = c.b;
                    if (alpha) raw[k++] = c.a;
                }
            }
            MemoryStream z = new MemoryStream();
            using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);

            MemoryStream o = new MemoryStream();
            o.Write(s_Signature, 0, 8);
            byte[] ihdr = new byte[13];
            PutInt(ihdr, 0, w);
            PutInt(ihdr, 4, h);
            ihdr[8] = 8;
            ihdr[9] = (byte)(alpha ? 6 : 2);
            WriteChunk(o, "IHDR", ihdr);
            WriteChunk(o, "IDAT", z.ToArray());
            WriteChunk(o, "IEND", new byte[0]);
            return o.ToArray();
        }

        // 8-bit greyscale, RGB, palette, grey+alpha and RGBA, not interlaced.
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable)
        {
            // Only PNG data is read here, so JPG data gives false, which Unity decodes;
            // markNonReadable is ignored, whereas in Unity true drops the CPU copy of the pixels
            // after upload.
            if (data == null || data.Length < 8) return false;
            for (int i = 0; i < 8; i++) if (data[i] != s_Signature[i]) return false;
            int w = 0, h = 0, depth = 0, type = 0, interlace = 0;
            byte[] palette = null, trns = null;
            MemoryStream idat = new MemoryStream();
            int p = 8;
            while (p + 8 <= data.Length)
            {
                int len = GetInt(data, p);
                string kind = System.Text.Encoding.ASCII.GetString(data, p + 4, 4);
                int d = p + 8;
                if (d + len > data.Length) return false;
                if (kind == "IHDR")
                {
                    w = GetInt(data, d); h = GetInt(data, d + 4);
                    depth = data[d + 8]; type = data[d + 9]; interlace = data[d + 12];
                }
                else if (kind == "PLTE") { palette = new byte[len]; Array.Copy(data, d, palette, 0, len); }
                else if (kind == "tRNS") { trns = new byte[len]; Array.Copy(data, d, trns, 0, len); }
                else if (kind == "IDAT") idat.Write(data, d, len);
                else if (kind == "IEND") break;
                p = d + len + 4;
            }
            if (w <= 0 || h <= 0 || depth != 8 || interlace != 0) return false;
            int channels = type == 0 ? 1 : type == 2 ? 3 : type == 3 ? 1 : type == 4 ? 2 : type == 6 ? 4 : 0;
            if (channels == 0 || (type == 3 && palette == null)) return false;

            int stride = w * channels;
            byte[] raw = new byte[(stride + 1) * h];
            idat.Position = 0;
            using (ZLibStream zs = new ZLibStream(idat, CompressionMode.Decompress))
            {
                int got = 0, n;
                while (got < raw.Length && (n = zs.Read(raw, got, raw.Length - got)) > 0) got += n;
                if (got < raw.Length) return false;
            }

            byte[] prev = new byte[stride], cur = new byte[stride];
            Color32[] pixels = new Color32[w * h];
            for (int row = 0; row < h; row++)
            {
                int f = raw[row * (stride + 1)];
                Array.Copy(raw, row * (stride + 1) + 1, cur, 0, stride);
                Unfilter(f, cur, prev, channels);
                int y = h - 1 - row;
                for (int x = 0; x < w; x++)
                {
                    int i = x * channels;
                    Color32 c;
                    switch (type)
                    {
                        case 0: c = new Color32(cur[i], cur[i], cur[i], 255); break;
                        case 2: c = new Color32(cur[i], cur[i + 1], cur[i + 2], 255); break;
                        case 3:
                            int e = cur[i];
                            c = 3 * e + 2 < palette.Length ? new Color32(palette[3 * e], palette[3 * e + 1], palette[3 * e + 2], 255) : new Color32(0, 0, 0, 255);
                            if (trns != null && e < trns.Length) c.a = trns[e];
                            break;
                        case 4: c = new Color32(cur[i], cur[i], cur[i], cur[i + 1]); break;
                        default: c = new Color32(cur[i], cur[i + 1], cur[i + 2], cur[i + 3]); break;
                    }
                    pixels[y * w + x] = c;
                }
                byte[] t = prev; prev = cur; cur = t;
            }
            // The texture keeps its old format here, so an RGB24 texture loaded from an RGBA file
            // still reports RGB24; Unity changes the format to fit the decoded image.
            tex.SetDecoded(w, h, pixels);
            return true;
        }

        static void Unfilter(int f, byte[] cur, byte[] prev, int bpp)
        {
            for (int i = 0; i < cur.Length; i++)
            {
                int a = i >= bpp ? cur[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
                int v;
                switch (f)
                {
                    case 1: v = a; break;
                    case 2: v = b; break;
                    case 3: v = (a + b) >> 1; break;
                    case 4:
                        int pa = Math.Abs(b - c), pb = Math.Abs(a - c), pc = Math.Abs(a + b - 2 * c);
                        v = pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
                        break;
                    default: v = 0; break;
                }
                cur[i] = (byte)(cur[i] + v);
            }
        }

        static void WriteChunk(Stream o, string kind, byte[] data)
        {
            byte[] head = new byte[8];
            PutInt(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)kind[i];
            o.Write(head, 0, 8);
            o.Write(data, 0, data.Length);
            uint crc = Crc(Crc(0xFFFFFFFFu, head, 4, 4), data, 0, data.Length) ^ 0xFFFFFFFFu;
            byte[] tail = new byte[4];
            PutInt(tail, 0, (int)crc);
            o.Write(tail, 0, 4);
        }

        static uint Crc(uint crc, byte[] buf, int start, int len)
        {
            if (s_Crc == null)
            {
                s_Crc = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    s_Crc[n] = c;
                }
            }
            for (int i = start; i < start + len; i++) crc = s_Crc[(crc ^ buf[i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }

        static void PutInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static int GetInt(byte[] b, int at) { return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }
    }
}
