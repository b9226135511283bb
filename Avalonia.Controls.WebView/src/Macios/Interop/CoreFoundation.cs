/*
 * Imports CFBridgingRetain and CFBridgingRelease from CoreFoundation, which add or give up one
 * retain on an object handle.
 */
using System.Runtime.InteropServices;

namespace Avalonia.Controls.Macios.Interop;

internal static class CoreFoundation
{
    private const string Framework = "/System/Library/Frameworks/CoreFoundation.framework/CoreFoundation";

    [DllImport(Framework)]
    public static extern nint CFBridgingRelease(nint ptr);

    [DllImport(Framework)]
    public static extern nint CFBridgingRetain(nint ptr);
}
