// Stand-in for the framework's Avalonia.Size: a size in device-independent units.
namespace Avalonia
{
    public readonly record struct Size(double Width, double Height);
}
