// Stand-in for the framework's IPlatformHandle: a native handle and the kind of handle it is ("HWND", "NSView" ...).
namespace Avalonia.Platform
{
    public interface IPlatformHandle
    {
        nint Handle { get; }

        string? HandleDescriptor { get; }
    }
}
