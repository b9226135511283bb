/*
 * Wraps a SkiaSharp SKImage so Avalonia can use it as a bitmap and as an image brush source. The
 * outer type works out the logical size from the pixel size and DPI. It builds the inner
 * implementation and holds it behind a reference-counted handle. Saving, drawing, version and
 * disposal all go through that handle. The inner type draws directly onto the Skia canvas and
 * disposes the SKImage only when it was told it owns it.
 */
using System;
using System.IO;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Avalonia.Utilities;
using SkiaSharp;

namespace Avalonia.Skia
{
    internal class AvaloniaImage : IBitmap, IImageBrushSource
    {
        private readonly AvaloniaImageImpl _impl;
        
        public AvaloniaImage(SKImage image, double dpiX, double dpiY, bool disposeSource)
        {
            Dpi = new Vector(dpiX, dpiY);
            PixelSize = new PixelSize(image.Width, image.Height);
            // Logical size is in 96-per-inch units, so a 192-pixel-wide image at 192 dpi is 192 /
            // 192 * 96 = 96 units wide.
            Size = new Size(image.Width / dpiX * 96, image.Height / dpiY * 96);
            _impl = new AvaloniaImageImpl(image, Dpi, PixelSize, disposeSource);
            PlatformImpl = RefCountable.Create<IBitmapImpl>(_impl);
        }

        public SKImage Image => _impl.Image;
        
        public Size Size { get; }
        public Vector Dpi { get; }
        public PixelSize PixelSize { get; }
        public IRef<IBitmapImpl> PlatformImpl { get; }
        public int Version => PlatformImpl.Item.Version;

        /// <summary>
        /// Releases this handle rather than disposing the inner implementation directly.
        /// </summary>
        public void Dispose() => PlatformImpl.Dispose();

        public void Save(Stream stream, BitmapEncoderOptions options) => PlatformImpl.Item.Save(stream, options);

        public void Draw(DrawingContext context, Rect sourceRect, Rect destRect) =>
            context.DrawBitmap(PlatformImpl, 1, sourceRect, destRect);

        /// <summary>
        /// A brush gets null once the handle is no longer alive, so an image that has been disposed
        /// is not painted.
        /// </summary>
        IRef<IBitmapImpl> IImageBrushSource.Bitmap => PlatformImpl.IsAlive ? PlatformImpl : null;
    }

    internal class AvaloniaImageImpl : IDrawableBitmapImpl
    {
        private readonly bool _disposeSource;

        public AvaloniaImageImpl(SKImage image, Vector dpi, PixelSize pixelSize, bool disposeSource)
        {
            Image = image;
            Dpi = dpi;
            PixelSize = pixelSize;
            _disposeSource = disposeSource;
        }

        public SKImage Image { get; }

        public Vector Dpi { get; }

        public PixelSize PixelSize { get; }

        /// <summary>
        /// A fixed version means consumers never see this image's content as changed.
        /// </summary>
        public int Version => 1;

        public void Dispose()
        {
            // When disposeSource is false, the caller stays responsible for the SKImage.
            if (_disposeSource)
                Image.Dispose();
        }

        public void Save(Stream stream, BitmapEncoderOptions options)
        {
            Helpers.ImageSavingHelper.SaveImage(Image, stream, options);
        }

        public void Draw(
            DrawingContextImpl context,
            SKRect sourceRect,
            SKRect destRect,
            SKSamplingOptions samplingOptions,
            SKPaint paint)
        {
            context.Canvas.DrawImage(Image, sourceRect, destRect, samplingOptions, paint);
        }
    }
}
