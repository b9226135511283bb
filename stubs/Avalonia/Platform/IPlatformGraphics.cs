// Stand-in for the framework's IPlatformGraphics: the GPU backend that creates graphics contexts.
namespace Avalonia.Platform
{
    public interface IPlatformGraphics
    {
        IPlatformGraphicsContext CreateContext();
    }
}
