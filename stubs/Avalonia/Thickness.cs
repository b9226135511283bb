// Stand-in for the framework's Avalonia.Thickness: the four edge widths of a margin or border.
namespace Avalonia
{
    public readonly record struct Thickness(double Left, double Top, double Right, double Bottom)
    {
        public Thickness(double uniform)
            : this(uniform, uniform, uniform, uniform)
        {
        }
    }
}
