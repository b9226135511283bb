// Stand-in for the framework's VerticalAlignment.
namespace Avalonia.Layout
{
    public enum VerticalAlignment
    {
        Stretch,
        Top,
        Center,
        Bottom,
    }
}
