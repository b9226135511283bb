// Stand-in for the framework's ICompositionGpuInterop: the compositor's GPU import interface (no members are called).
namespace Avalonia.Rendering.Composition
{
    public interface ICompositionGpuInterop
    {
    }
}
