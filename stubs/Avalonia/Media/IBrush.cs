// Stand-in for the framework's IBrush: something that paints an area.
namespace Avalonia.Media
{
    public interface IBrush
    {
    }
}
