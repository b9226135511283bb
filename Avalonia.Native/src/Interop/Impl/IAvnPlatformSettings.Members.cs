/*
 * Reads the platform theme variant and accent color from a native settings object and registers a
 * callback for color changes. Each member calls one slot past the base slots, at indices 0 to 2.
 */
using System;
using System.Runtime.InteropServices;
using MicroCom.Runtime;

namespace Avalonia.Native.Interop.Impl
{
    internal unsafe partial class __MicroComIAvnPlatformSettingsProxy
    {
        /// <summary>
        /// The native value comes back as AvnPlatformThemeVariant, and a number other than Light or
        /// Dark passes through unchecked.
        /// </summary>
        public AvnPlatformThemeVariant PlatformTheme =>
            ((delegate* unmanaged[Stdcall]<void*, AvnPlatformThemeVariant>)(*PPV)[base.VTableSize + 0])(PPV);

        public uint AccentColor =>
            ((delegate* unmanaged[Stdcall]<void*, uint>)(*PPV)[base.VTableSize + 1])(PPV);

        /// <summary>
        /// Only the callback's native pointer is passed.
        /// </summary>
        public void RegisterColorsChange(IAvnActionCallback callback) =>
            ((delegate* unmanaged[Stdcall]<void*, void*, void>)(*PPV)[base.VTableSize + 2])(PPV, MicroComRuntime.GetNativePointer(callback));
    }

    internal unsafe partial class __MicroComIAvnPlatformSettingsVTable
    {
        /// <summary>
        /// Registers the slots in declaration order, after the three of IUnknown.
        /// </summary>
        public __MicroComIAvnPlatformSettingsVTable()
        {
            // The AddMethod calls fix slots 0, 1 and 2 in this order, and the proxy's indices
            // depend on it.
            AddMethod((delegate* unmanaged[Stdcall]<void*, AvnPlatformThemeVariant>)&GetPlatformTheme);
            AddMethod((delegate* unmanaged[Stdcall]<void*, uint>)&GetAccentColor);
            AddMethod((delegate* unmanaged[Stdcall]<void*, void*, void>)&RegisterColorsChange);
        }
    }
}
