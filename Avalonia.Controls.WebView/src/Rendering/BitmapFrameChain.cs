/*
 * Creates and disposes WriteableBitmap frames for FrameChainBase, sized by PixelSize; every frame
 * uses the pixel and alpha formats passed to the constructor, at 96 DPI.
 */
using Avalonia.Media.Imaging;
using Avalonia.Platform;

namespace Avalonia.Controls.Rendering;

internal class BitmapFrameChain : FrameChainBase<WriteableBitmap, PixelSize>
{
    private PixelFormat? _pixelFormat;
    private AlphaFormat? _alphaFormat;

    public BitmapFrameChain(PixelFormat? pixelFormat, AlphaFormat? alphaFormat)
    {
        _pixelFormat = pixelFormat;
        _alphaFormat = alphaFormat;
    }

    protected override WriteableBitmap CreateFrame(PixelSize size)
    {
        return new WriteableBitmap(size, new Avalonia.Vector(96, 96), _pixelFormat, _alphaFormat);
    }

    protected override void FreeFrame(WriteableBitmap frame)
    {
        // The null-conditional call lets a null frame pass without throwing.
        frame?.Dispose();
    }
}
