// Stand-in for the framework's Brushes: predefined solid colour brushes.
namespace Avalonia.Media
{
    public static class Brushes
    {
        public static IBrush Transparent { get; } = new SolidBrush(new Color(0, 255, 255, 255));

        public static IBrush White { get; } = new SolidBrush(new Color(255, 255, 255, 255));

        private sealed record SolidBrush(Color Color) : IBrush;
    }
}
