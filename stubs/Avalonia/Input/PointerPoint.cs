// Stand-in for the framework's PointerPoint: a pointer position with its button state.
namespace Avalonia.Input
{
    public readonly record struct PointerPoint(Point Position, PointerPointProperties Properties);
}
