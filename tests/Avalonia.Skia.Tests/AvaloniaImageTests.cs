/*
 * Tests AvaloniaImageFactory's wrapping of SkiaSharp images: size from pixel size and dpi, null
 * handling, PNG encoding, ownership of the source on dispose, and drawing into a target rectangle.
 * Filled builds a solid-colour image for each case.
 */
using Avalonia.Media;
using Avalonia.Media.Imaging;
using SkiaSharp;
using Xunit;

namespace Avalonia.Skia.Tests;

public class AvaloniaImageTests
{
    private static SKImage Filled(int width, int height, SKColor color)
    {
        // The snapshot is returned and outlives the surface, which using disposes.
        using var surface = SKSurface.Create(new SKImageInfo(width, height, SKColorType.Rgba8888, SKAlphaType.Premul));
        surface.Canvas.Clear(color);
        return surface.Snapshot();
    }

    [Fact]
    public void Create_wraps_the_image_at_its_dpi_and_passes_null_on()
    {
        // 192 by 96 pixels at 192 dpi gives a logical size of 192·96/192 = 96 by 96·96/192 = 48.
        var image = (AvaloniaImage)AvaloniaImageFactory.Create(Filled(192, 96, SKColors.Red), 192, 192);

        Assert.Equal(new PixelSize(192, 96), image.PixelSize);
        Assert.Equal(new Vector(192, 192), image.Dpi);
        Assert.Equal(new Size(96, 48), image.Size);
        Assert.Null(AvaloniaImageFactory.Create(null!, 96, 96));
    }

    [Fact]
    public void ToStream_gives_png_from_the_start_that_decodes_to_the_same_pixels()
    {
        var image = AvaloniaImageFactory.Create(Filled(192, 96, SKColors.Red), 96, 96);

        using var stream = AvaloniaImageFactory.ToStream(image);

        // The stream is rewound to 0, so a reader starts at the PNG signature checked on the next
        // line.
        Assert.Equal(0, stream.Position);
        Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, stream.ToArray()[..8]);
        using var decoded = SKBitmap.Decode(stream);
        Assert.Equal((192, 96), (decoded.Width, decoded.Height));
        Assert.Equal(SKColors.Red, decoded.GetPixel(100, 50));
        // An object that is not an image gives null rather than throwing.
        Assert.Null(AvaloniaImageFactory.ToStream(new object()));
    }

    [Fact]
    public void Dispose_releases_the_source_only_when_asked()
    {
        var owned = Filled(4, 4, SKColors.Red);
        var kept = Filled(4, 4, SKColors.Red);
        var ownedImage = (IBitmap)AvaloniaImageFactory.Create(owned, 96, 96, disposeSource: true);
        var keptImage = (IBitmap)AvaloniaImageFactory.Create(kept, 96, 96, disposeSource: false);

        ownedImage.Dispose();
        keptImage.Dispose();

        // Only the owned source is disposed, so its Handle drops to 0; the kept source stays
        // usable, though its wrapper no longer exposes a Bitmap.
        Assert.Equal(0, owned.Handle);
        Assert.NotEqual(0, kept.Handle);
        Assert.Equal(4, kept.Width);
        Assert.Null(((IImageBrushSource)keptImage).Bitmap);
    }

    [Fact]
    public void Draw_puts_the_image_into_the_target_rectangle_only()
    {
        var image = (AvaloniaImage)AvaloniaImageFactory.Create(Filled(4, 4, SKColors.Blue), 96, 96);
        using var target = new SKBitmap(new SKImageInfo(20, 20, SKColorType.Rgba8888, SKAlphaType.Premul));
        using var canvas = new SKCanvas(target);
        canvas.Clear(SKColors.White);

        // The whole 4×4 source is scaled into the rectangle at (5,5) of size 8, covering pixels 5
        // through 12, so 4 and 13 stay white.
        image.Draw(new DrawingContext(new DrawingContextImpl(canvas)), new Rect(0, 0, 4, 4), new Rect(5, 5, 8, 8));
        canvas.Flush();

        Assert.Equal(SKColors.Blue, target.GetPixel(5, 5));
        Assert.Equal(SKColors.Blue, target.GetPixel(12, 12));
        Assert.Equal(SKColors.White, target.GetPixel(4, 4));
        Assert.Equal(SKColors.White, target.GetPixel(13, 13));
    }
}
