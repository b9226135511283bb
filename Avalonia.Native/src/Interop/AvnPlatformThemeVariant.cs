using MicroCom.Runtime;
using Avalonia.Native.Interop;

namespace Avalonia.Native.Interop
{
    /// <summary>
    /// The system appearance reported by the platform settings; zero is the light theme.
    /// </summary>
    internal enum AvnPlatformThemeVariant
    {
        Light = 0,
        Dark = 1
    }
}
