using System;
using System.IO;
using Avalonia.Media;
using SkiaSharp;

namespace Avalonia.Skia.Helpers
{
    /// <summary>
    /// Encodes Skia images into the format the encoder options select.
    /// </summary>
    public static class ImageSavingHelper
    {
        public static void SaveImage(SKImage image, Stream stream, BitmapEncoderOptions options)
        {
            // PNG is lossless, so the quality setting is ignored by the encoder.
            var format = options switch
            {
                PngBitmapEncoderOptions => SKEncodedImageFormat.Png,
                _ => throw new NotSupportedException($"No encoder for {options?.GetType().Name ?? "null"}.")
            };

            using var data = image.Encode(format, 100);
            data.SaveTo(stream);
        }
    }
}
