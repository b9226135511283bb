// Stand-in for the framework's IImageBrushSource: hands an image brush the bitmap to paint with.
using Avalonia.Platform;
using Avalonia.Utilities;

namespace Avalonia.Media
{
    public interface IImageBrushSource
    {
        IRef<IBitmapImpl>? Bitmap { get; }
    }
}
