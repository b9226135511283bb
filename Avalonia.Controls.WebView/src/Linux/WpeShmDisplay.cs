/*
 * Creates a WPEPlatform display object whose virtual functions are managed callbacks. The slot
 * constants give the callback positions as offsets past GObjectClassSlots. Create registers the
 * type once and instantiates it with no properties. Connect reports success, while CreateView and
 * CreateToplevel build headless objects bound to the display through NewWithDisplay.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Avalonia.Controls.Linux.Interop;
using Avalonia.Platform;

namespace Avalonia.Controls.Linux;

/// <summary>
/// SHM-only WPEPlatform display without a DRM device: it connects unconditionally,
/// creates headless views and toplevels, and reports no DRM device.
/// </summary>
internal static partial class WpeShmDisplay
{
    private const int GObjectClassSlots = 17;
    private const int ConnectSlot = GObjectClassSlots;
    private const int CreateViewSlot = GObjectClassSlots + 1;
    private const int GetDrmDeviceSlot = GObjectClassSlots + 8;
    private const int CreateToplevelSlot = GObjectClassSlots + 11;

    private static nint s_type;

    /// <summary>
    /// The type is registered on the first call and cached in s_type; later calls only create a new
    /// instance.
    /// </summary>
    public static nint Create()
    {
        if (s_type == nint.Zero)
            s_type = RegisterType();
        return WpeInterop.g_object_new_with_properties(s_type, 0, [], []);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvCdecl)])]
    private static unsafe int Connect(nint display, nint* error) => 1;

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvCdecl)])]
    private static nint CreateView(nint display)
        => WpePlatformViewBackend.NewWithDisplay(WpePlatformInterop.wpe_view_headless_get_type(), display);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvCdecl)])]
    private static nint GetDrmDevice(nint display) => nint.Zero;

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvCdecl)])]
    private static nint CreateToplevel(nint display, uint maxViews)
        => WpePlatformViewBackend.NewWithDisplay(WpePlatformInterop.wpe_toplevel_headless_get_type(), display);
}
