/*
 * Renders text as a PNG-encoded QR code and returns it as a readable stream. The service is
 * exposed both as a Xamarin.Forms dependency and by its interfaces through the Autofac module.
 */
using ElsaRel.Services;
using System;
using System.IO;
using ZXing.Common;
using ZXing.Rendering;
using ZXing;
using Android.Graphics;

[assembly: Xamarin.Forms.Dependency(typeof(ElsaRel.Droid.Services.BarcodeService))]

namespace ElsaRel.Droid.Services
{
    public class BarcodeService : ElsaRel.Services.IBarcodeService, IDisposable
    {
        public Stream Stream { get; set; }

        public Stream ConvertImageStream(string text, int width = 500, int height = 500)
        {
            var writer = new BarcodeWriter
            {
                Format = BarcodeFormat.QR_CODE,
                Options = new EncodingOptions
                {
                    Width = width,
                    Height = height,
                    Margin = 10
                },
                Renderer = new BitmapRenderer()
            };

            var barcode = writer.Write(text);


            // Each call replaces Stream with a new one, so Dispose releases only the latest
            // stream.
            Stream = new MemoryStream();
            barcode.Compress(Bitmap.CompressFormat.Png, 100, Stream);
            // Rewinding after Compress lets the caller read the PNG from its first byte.
            Stream.Position = 0;
            return Stream;
        }

        public void Dispose() => Stream?.Dispose();
    }
}
