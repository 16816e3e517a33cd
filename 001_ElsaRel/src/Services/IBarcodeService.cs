/*
 * Renders text into an image stream, 500 by 500 unless given other sizes, and is disposable.
 */
namespace ElsaRel.Services
{
    using System;
    using System.IO;

    public interface IBarcodeService : IDisposable
    {
        Stream ConvertImageStream(string text, int width = 500, int height = 500);
    }
}
