// Stand-in for the framework's Avalonia.Vector: a two-component vector with addition and subtraction.
namespace Avalonia
{
    public readonly record struct Vector(double X, double Y)
    {
        public static Vector operator +(Vector a, Vector b) => new(a.X + b.X, a.Y + b.Y);

        public static Vector operator -(Vector a, Vector b) => new(a.X - b.X, a.Y - b.Y);
    }
}
