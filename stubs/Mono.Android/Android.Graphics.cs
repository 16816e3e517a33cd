// Stand-in for Mono.Android's Android.Graphics: a Bitmap of real ARGB pixels that Compress writes as a PNG,
// and the Canvas, Paint, Rect, RectF and Color the renderers draw with.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Android.Graphics
{
    public class Bitmap
    {
        public enum CompressFormat { Jpeg, Png, Webp }

        public enum Config { Argb8888 }

        static readonly uint[] _crcTable = new uint[256];
        readonly int[] _pixels;

        static Bitmap()
        {
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                _crcTable[n] = c;
            }
        }

        Bitmap(int width, int height)
        {
            Width = width;
            Height = height;
            _pixels = new int[width * height];
        }

        public int Width { get; }
        public int Height { get; }

        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height);


        /// <summary>
        /// Only the array bounds are checked, so an x past Width but inside the array writes into a
        /// later row, whereas Android throws for any out-of-range coordinate.
        /// </summary>
        public void SetPixel(int x, int y, int color) => _pixels[y * Width + x] = color;

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            // Only PNG is written, and quality is ignored, whereas Android also writes JPEG and
            // WEBP.
            if (format != CompressFormat.Png) throw new NotSupportedException(format + " is not written by this device");
            var raw = new MemoryStream();
            using (var zlib = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + Width * 4];
                for (int y = 0; y < Height; y++)
                {
                    for (int x = 0; x < Width; x++)
                    {
                        int p = _pixels[y * Width + x];
                        row[1 + x * 4] = (byte)(p >> 16);
                        row[2 + x * 4] = (byte)(p >> 8);
                        row[3 + x * 4] = (byte)p;
                        row[4 + x * 4] = (byte)(p >> 24);
                    }
                    zlib.Write(row);
                }
            }
            var header = new MemoryStream();
            foreach (int v in new[] { Width, Height }) header.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });
            header.Write(new byte[] { 8, 6, 0, 0, 0 });
            stream.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(stream, "IHDR", header.ToArray());
            Chunk(stream, "IDAT", raw.ToArray());
            Chunk(stream, "IEND", Array.Empty<byte>());
            return true;
        }

        static void Chunk(Stream stream, string type, byte[] data)
        {
            byte[] body = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, body, 0);
            data.CopyTo(body, 4);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body) crc = _crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            crc ^= 0xFFFFFFFF;
            stream.Write(new[] { (byte)(data.Length >> 24), (byte)(data.Length >> 16), (byte)(data.Length >> 8), (byte)data.Length });
            stream.Write(body);
            stream.Write(new[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc });
        }
    }

    public class Canvas
    {
        readonly Bitmap _bitmap;

        public Canvas(Bitmap bitmap) => _bitmap = bitmap;

        public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint)
        {
            for (int y = Math.Max(0, (int)rect.Top); y < Math.Min(_bitmap.Height, rect.Bottom); y++)
            {
                for (int x = Math.Max(0, (int)rect.Left); x < Math.Min(_bitmap.Width, rect.Right); x++)
                {
                    float dx = Math.Max(0, Math.Max(rect.Left + rx - x - 0.5f, x + 0.5f - (rect.Right - rx)));
                    float dy = Math.Max(0, Math.Max(rect.Top + ry - y - 0.5f, y + 0.5f - (rect.Bottom - ry)));
                    // Each covered pixel is set to the paint colour outright, with no source-over
                    // blending and AntiAlias ignored, unlike Android.
                    if (rx <= 0 || ry <= 0 || dx * dx / (rx * rx) + dy * dy / (ry * ry) <= 1) _bitmap.SetPixel(x, y, paint.Color.ToArgb());
                }
            }
        }
    }

    public class Paint
    {
        public Color Color { get; set; }
        public bool AntiAlias { get; set; }
    }

    public class Rect
    {
        public Rect() { }

        public Rect(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left { get; set; }
        public int Top { get; set; }
        public int Right { get; set; }
        public int Bottom { get; set; }

        public int Width() => Right - Left;
        public int Height() => Bottom - Top;
    }

    public class RectF
    {
        public RectF(Rect r)
        {
            Left = r.Left;
            Top = r.Top;
            Right = r.Right;
            Bottom = r.Bottom;
        }

        public float Left { get; set; }
        public float Top { get; set; }
        public float Right { get; set; }
        public float Bottom { get; set; }
    }

    public struct Color
    {
        readonly int _argb;

        public Color(int argb) => _argb = argb;

        public Color(int r, int g, int b, int a) => _argb = a << 24 | (r & 255) << 16 | (g & 255) << 8 | b & 255;

        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));

        public byte A => (byte)(_argb >> 24);
        public byte R => (byte)(_argb >> 16);
        public byte G => (byte)(_argb >> 8);
        public byte B => (byte)_argb;

        public int ToArgb() => _argb;
    }
}
