using Avalonia.Platform;
using SkiaSharp;

namespace Avalonia.Skia
{
    /// <summary>
    /// A bitmap that can draw itself onto a Skia drawing context.
    /// </summary>
    internal interface IDrawableBitmapImpl : IBitmapImpl
    {
        void Draw(DrawingContextImpl context, SKRect sourceRect, SKRect destRect, SKSamplingOptions samplingOptions,
            SKPaint paint);
    }
}
