// Stand-in for the engine's texture (UnityEngine.Texture2D, TextureFormat): pixels kept in memory,
// the "screen" read as a plain background colour (nothing is rendered), and a real PNG encoding.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3, RGBA32 = 4
    }

    public class Texture2D : Object
    {
        /// <summary>What ReadPixels sees on the screen: the camera's clear colour.</summary>
        static readonly Color ScreenColor = new Color(0.19f, 0.3f, 0.47f, 1f);

        public int width { get; private set; }
        public int height { get; private set; }
        private TextureFormat format;
        private Color[] pixels;

        /// <summary>
        /// mipChain is ignored and no mipmap levels are kept, whereas Unity builds them when it is
        /// true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            this.format = format;
            pixels = new Color[width * height];
        }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>Copies the screen rectangle into the texture at (destX, destY).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height && destY + y < height; y++)
            {
                for (int x = 0; x < (int)source.width && destX + x < width; x++)
                {
                    // Every pixel gets the fixed ScreenColor whatever the source rectangle holds;
                    // Unity copies the real pixels from the active render target.
                    pixels[(destY + y) * width + destX + x] = ScreenColor;
                }
            }
        }

        /// <summary>
        /// Empty here, since pixels already live in memory; in Unity, Apply uploads the changed
        /// pixels to the GPU.
        /// </summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            int channels = format == TextureFormat.RGB24 ? 3 : 4;
            byte[] raw = new byte[(width * channels + 1) * height];
            int i = 0;
            // PNG rows run top to bottom; texture row 0 is the bottom one.
            for (int y = height - 1; y >= 0; y--)
            {
                raw[i++] = 0;
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    raw[i++] = ToByte(c.r);
                    raw[i++] = ToByte(c.g);
                    raw[i++] = ToByte(c.b);
                    if (channels == 4) { raw[i++] = ToByte(c.a); }
                }
            }
            MemoryStream packed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Fastest, true))
            {
                z.Write(raw, 0, raw.Length);
            }

            byte[] header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8;
            header[9] = (byte)(channels == 4 ? 6 : 2);

            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", packed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte ToByte(float f) { return (byte)(Mathf.Clamp01(f) * 255f + 0.5f); }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] body = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, body, 0);
            data.CopyTo(body, 4);
            byte[] number = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
            s.Write(number, 0, 4);
            s.Write(body, 0, body.Length);
            BinaryPrimitives.WriteUInt32BigEndian(number, Crc32(body));
            s.Write(number, 0, 4);
        }

        static uint Crc32(byte[] bytes)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in bytes)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) { crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1; }
            }
            return ~crc;
        }
    }
}
