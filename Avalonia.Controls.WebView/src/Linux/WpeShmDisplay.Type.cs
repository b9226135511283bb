using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Avalonia.Controls.Linux.Interop;

namespace Avalonia.Controls.Linux;

internal static partial class WpeShmDisplay
{
    /// <summary>
    /// Registers the display as a subtype of WPEDisplay with the parent's class and instance sizes.
    /// The class initializer puts this type's callbacks into the display vfunc slots.
    /// </summary>
    private static unsafe nint RegisterType()
    {
        var parent = WpePlatformInterop.wpe_display_get_type();
        GTypeQuery query;
        WpeInterop.g_type_query(parent, &query);
        return WpeInterop.g_type_register_static_simple(parent, "WpeShmOnlyDisplay", query.ClassSize,
            &ClassInit, query.InstanceSize, nint.Zero, 0);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvCdecl)])]
    private static unsafe void ClassInit(nint klass, nint classData)
    {
        var slots = (nint*)klass;
        slots[ConnectSlot] = (nint)(delegate* unmanaged[Cdecl]<nint, nint*, int>)&Connect;
        slots[CreateViewSlot] = (nint)(delegate* unmanaged[Cdecl]<nint, nint>)&CreateView;
        slots[GetDrmDeviceSlot] = (nint)(delegate* unmanaged[Cdecl]<nint, nint>)&GetDrmDevice;
        slots[CreateToplevelSlot] = (nint)(delegate* unmanaged[Cdecl]<nint, uint, nint>)&CreateToplevel;
    }
}
