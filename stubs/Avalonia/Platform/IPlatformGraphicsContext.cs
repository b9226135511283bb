// Stand-in for the framework's IPlatformGraphicsContext: a GPU context.
namespace Avalonia.Platform
{
    public interface IPlatformGraphicsContext
    {
    }
}
