// Stand-in for the framework's CompositionDrawingSurface: a surface images are presented on (no members are called).
namespace Avalonia.Rendering.Composition
{
    public class CompositionDrawingSurface
    {
    }
}
