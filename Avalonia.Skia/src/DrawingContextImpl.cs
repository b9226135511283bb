using System;
using Avalonia.Platform;
using SkiaSharp;

namespace Avalonia.Skia
{
    /// <summary>
    /// Draws onto a Skia canvas.
    /// </summary>
    internal class DrawingContextImpl : IDrawingContextImpl
    {
        public DrawingContextImpl(SKCanvas canvas)
        {
            Canvas = canvas;
        }

        public SKCanvas Canvas { get; }

        public void DrawBitmap(IBitmapImpl source, double opacity, Rect sourceRect, Rect destRect)
        {
            // Opacity goes into the paint's alpha, e.g. 0.5 gives 128.
            using var paint = new SKPaint { Color = new SKColor(255, 255, 255, (byte)Math.Round(opacity * 255)) };
            ((IDrawableBitmapImpl)source).Draw(this, ToSKRect(sourceRect), ToSKRect(destRect),
                new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.None), paint);
        }

        private static SKRect ToSKRect(Rect rect) =>
            SKRect.Create((float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height);
    }
}
