// Stand-in for the framework's IMacOSTopLevelPlatformHandle: the NSView and NSWindow pointers of a macOS top level.
using System;

namespace Avalonia.Platform
{
    public interface IMacOSTopLevelPlatformHandle
    {
        IntPtr NSView { get; }

        IntPtr GetNSViewRetained();

        IntPtr NSWindow { get; }

        IntPtr GetNSWindowRetained();
    }
}
