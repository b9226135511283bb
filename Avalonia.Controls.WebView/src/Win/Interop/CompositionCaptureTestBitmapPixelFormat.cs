/*
 * Pixel formats for capture, each pinned to a fixed native numeric value.
 */
namespace Avalonia.Controls.Win.Interop
{
    internal enum CompositionCaptureTestBitmapPixelFormat : uint
    {
        Rgba16 = 12,
        Rgba8 = 30,
        Gray16 = 57,
        Gray8 = 62,
        Bgra8 = 87
    }
}
