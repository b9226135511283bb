// Stand-in for the framework's Avalonia.Media.Color: an 8-bit ARGB color.
namespace Avalonia.Media
{
    public readonly record struct Color(byte A, byte R, byte G, byte B)
    {
        public static Color FromArgb(byte a, byte r, byte g, byte b) => new(a, r, g, b);
    }
}
