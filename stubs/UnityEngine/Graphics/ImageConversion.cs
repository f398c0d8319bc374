// Stand-in for Unity's UnityEngine.ImageConversion (PNG encoding), not the real engine.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public static class ImageConversion
    {
        // A real PNG: 8-bit RGBA, top row first, zlib-compressed, CRC32 per chunk.
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            int w = tex.width, h = tex.height;
            byte[] raw = new byte[h * (1 + w * 4)];
            int i = 0;
            for (int y = h - 1; y >= 0; y--)
            {
                raw[i++] = 0; // filter: none
                for (int x = 0; x < w; x++)
                {
                    Color32 c = tex.GetPixel(x, y);
                    raw[i++] = c.r; raw[i++] = c.g; raw[i++] = c.b; raw[i++] = c.a;
                }
            }

            byte[] idat;
            using (var ms = new MemoryStream())
            {
                using (var z = new ZLibStream(ms, CompressionLevel.Optimal, true)) z.Write(raw, 0, raw.Length);
                idat = ms.ToArray();
            }

            using var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            byte[] ihdr = new byte[13];
            WriteBE(ihdr, 0, (uint)w);
            WriteBE(ihdr, 4, (uint)h);
            ihdr[8] = 8;  // bit depth
            ihdr[9] = 6;  // colour type RGBA
            WriteChunk(png, "IHDR", ihdr);
            WriteChunk(png, "IDAT", idat);
            WriteChunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        private static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            WriteBE(head, 0, (uint)data.Length);
            for (int k = 0; k < 4; k++) head[4 + k] = (byte)type[k];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = Crc32(head, 4, 4, 0xFFFFFFFFu);
            crc = Crc32(data, 0, data.Length, crc) ^ 0xFFFFFFFFu;
            byte[] tail = new byte[4];
            WriteBE(tail, 0, crc);
            s.Write(tail, 0, 4);
        }

        private static void WriteBE(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        private static uint[] s_CrcTable;

        private static uint Crc32(byte[] data, int offset, int count, uint crc)
        {
            if (s_CrcTable == null)
            {
                var t = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    t[n] = c;
                }
                s_CrcTable = t;
            }
            for (int k = offset; k < offset + count; k++) crc = s_CrcTable[(crc ^ data[k]) & 0xFF] ^ (crc >> 8);
            return crc;
        }
    }
}
