// Stand-in for the framework's TextAlignment.
namespace Avalonia.Media
{
    public enum TextAlignment
    {
        Left,
        Center,
        Right,
        Justify,
    }
}
