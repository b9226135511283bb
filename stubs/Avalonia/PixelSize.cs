// Stand-in for the framework's Avalonia.PixelSize: a size in device pixels.
namespace Avalonia
{
    public readonly record struct PixelSize(int Width, int Height);
}
