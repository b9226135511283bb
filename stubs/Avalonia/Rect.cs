// Stand-in for the framework's Avalonia.Rect: a rectangle in device-independent units.
namespace Avalonia
{
    public readonly record struct Rect(double X, double Y, double Width, double Height)
    {
        /// <summary>True when the point lies inside the rectangle or on its edges.</summary>
        public bool Contains(Point p) => p.X >= X && p.X <= X + Width && p.Y >= Y && p.Y <= Y + Height;
    }
}
