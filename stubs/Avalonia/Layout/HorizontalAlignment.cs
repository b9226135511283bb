// Stand-in for the framework's HorizontalAlignment.
namespace Avalonia.Layout
{
    public enum HorizontalAlignment
    {
        Stretch,
        Left,
        Center,
        Right,
    }
}
