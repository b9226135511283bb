// Stand-in for the framework's PixelFormat: the layout of one pixel (all stand-in formats are 32 bits).
namespace Avalonia.Platform
{
    public enum PixelFormat
    {
        Rgba8888,
        Bgra8888,
    }
}
