using System.Runtime.Versioning;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.UI.WindowsAndMessaging;

namespace Avalonia.Controls.Win;

[SupportedOSPlatform("windows5.0")]
internal static class WindowsUtility
{
    private const int WS_EX_TRANSPARENT = 0x00000020;

    /// <summary>
    /// Adds WS_EX_TRANSPARENT to the window's extended style, so the native child hosted in it is
    /// not painted over by the host window.
    /// </summary>
    public static void MakeHwndTransparent(nint hwnd)
    {
        var window = new HWND(hwnd);
        var style = PInvoke.GetWindowLong(window, WINDOW_LONG_PTR_INDEX.GWL_EXSTYLE);
        PInvoke.SetWindowLong(window, WINDOW_LONG_PTR_INDEX.GWL_EXSTYLE, style | WS_EX_TRANSPARENT);
    }
}
