// Stand-in for the framework's PlatformHandle: a plain IPlatformHandle value.
namespace Avalonia.Platform
{
    public class PlatformHandle(nint handle, string? descriptor) : IPlatformHandle
    {
        public nint Handle { get; } = handle;

        public string? HandleDescriptor { get; } = descriptor;
    }
}
