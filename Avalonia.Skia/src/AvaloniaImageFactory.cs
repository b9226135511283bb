/*
 * Public entry points that wrap an SKImage as an Avalonia IImage, and that turn such an image back
 * into PNG bytes in memory.
 */
using System.IO;
using Avalonia.Media;
using Avalonia.Skia.Helpers;
using SkiaSharp;

namespace Avalonia.Skia
{
    public static class AvaloniaImageFactory
    {
        public static IImage Create(SKImage image, double dpiX, double dpiY, bool disposeSource = true)
        {
            // A null image yields null rather than an exception.
            if (image != null)
                return new AvaloniaImage(image, dpiX, dpiY, disposeSource);
            return null;
        }

        public static MemoryStream ToStream(object image)
        {
            // Only images made by Create are recognised; any other object gives null.
            if (!(image is AvaloniaImage avaloniaImage))
                return null;

            var stream = new MemoryStream();
            ImageSavingHelper.SaveImage(avaloniaImage.Image, stream, PngBitmapEncoderOptions.Default);
            // Rewinds the stream so the caller reads the PNG from its first byte.
            stream.Position = 0;
            return stream;
        }
    }
}
