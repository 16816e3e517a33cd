// Stand-in for the Android build of ZXing.Net (its BarcodeWriter and BitmapRenderer): the served ZXing.Net encoder's
// matrix drawn into an Android.Graphics.Bitmap.
using Android.Graphics;
using ZXing.Common;

namespace ZXing
{
    public class BarcodeWriter : BarcodeWriter<Bitmap>
    {
    }
}

namespace ZXing.Rendering
{
    public class BitmapRenderer : IBarcodeRenderer<Bitmap>
    {
        public Color Foreground { get; set; } = Color.Black;
        public Color Background { get; set; } = Color.White;

        public Bitmap Render(BitMatrix matrix, BarcodeFormat format, string content) => Render(matrix, format, content, null);

        public Bitmap Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
        {
            Bitmap bitmap = Bitmap.CreateBitmap(matrix.Width, matrix.Height, Bitmap.Config.Argb8888);
            for (int y = 0; y < matrix.Height; y++)
            {
                for (int x = 0; x < matrix.Width; x++) bitmap.SetPixel(x, y, (matrix[x, y] ? Foreground : Background).ToArgb());
            }
            return bitmap;
        }
    }
}
