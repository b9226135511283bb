// Stand-in for the framework's Avalonia.Point: a position in device-independent units.
namespace Avalonia
{
    public readonly record struct Point(double X, double Y)
    {
        public static Vector operator -(Point a, Point b) => new(a.X - b.X, a.Y - b.Y);
    }
}
