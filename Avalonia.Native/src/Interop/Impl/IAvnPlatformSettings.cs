/*
 * Bridges IAvnPlatformSettings between native and managed code via MicroCom. Native callers can
 * read the platform theme and accent color from a managed implementation and register a callback
 * for color changes. Each entry point resolves the managed object from the incoming this pointer,
 * forwards to the matching property or method, and reports any exception to the runtime instead of
 * letting it escape. The proxy factory and the vtable are registered by module initializers when
 * the module loads.
 */
using System;
using System.Runtime.InteropServices;
using MicroCom.Runtime;
using Avalonia.Native.Interop;

namespace Avalonia.Native.Interop.Impl
{
    internal unsafe partial class __MicroComIAvnPlatformSettingsProxy : MicroComProxyBase, IAvnPlatformSettings
    {
        [global::System.Runtime.CompilerServices.ModuleInitializer]
        internal static void __MicroComModuleInit()
        {
            MicroComRuntime.Register(typeof(IAvnPlatformSettings), new System.Guid("d1f009cc-9d2d-493b-845d-90d2c104baae"),
                (p, owns) => new __MicroComIAvnPlatformSettingsProxy(p, owns));
        }

        protected __MicroComIAvnPlatformSettingsProxy(IntPtr nativePointer, bool ownsHandle) : base(nativePointer, ownsHandle)
        {
        }
        /// <summary>
        /// Three method slots follow the base slots, one per entry point below.
        /// </summary>
        protected override int VTableSize => base.VTableSize + 3;
    }

    internal unsafe partial class __MicroComIAvnPlatformSettingsVTable : MicroComVtblBase
    {
        [UnmanagedCallersOnly(CallConvs = new[] {typeof(System.Runtime.CompilerServices.CallConvStdcall)})]
        private static AvnPlatformThemeVariant GetPlatformTheme(void* @this)
        {
            IAvnPlatformSettings __local_this = null;
            try
            {
                __local_this = (IAvnPlatformSettings)MicroComRuntime.GetObjectFromCcw((IntPtr)@this);
                // The managed PlatformTheme property is exposed to native code as a getter method.
                var __result = __local_this.PlatformTheme;
                return __result;
            }
            catch(System.Exception __exception)
            {
                MicroComRuntime.UnhandledException((object)__local_this, __exception);
                // On failure native code gets default(AvnPlatformThemeVariant), which is the
                // member with value 0.
                return default(AvnPlatformThemeVariant);
            }
        }

        [UnmanagedCallersOnly(CallConvs = new[] {typeof(System.Runtime.CompilerServices.CallConvStdcall)})]
        private static uint GetAccentColor(void* @this)
        {
            IAvnPlatformSettings __local_this = null;
            try
            {
                __local_this = (IAvnPlatformSettings)MicroComRuntime.GetObjectFromCcw((IntPtr)@this);
                // The accent color crosses as a single uint taken from the AccentColor property.
                var __result = __local_this.AccentColor;
                return __result;
            }
            catch(System.Exception __exception)
            {
                MicroComRuntime.UnhandledException((object)__local_this, __exception);
                // An exception yields 0, which native code cannot tell apart from a real accent
                // color of 0.
                return default(uint);
            }
        }

        [UnmanagedCallersOnly(CallConvs = new[] {typeof(System.Runtime.CompilerServices.CallConvStdcall)})]
        private static void RegisterColorsChange(void* @this, void* @callback)
        {
            IAvnPlatformSettings __local_this = null;
            try
            {
                __local_this = (IAvnPlatformSettings)MicroComRuntime.GetObjectFromCcw((IntPtr)@this);
                // The native callback is wrapped in a proxy with the owns flag set to false before
                // it is handed to the managed implementation.
                __local_this.RegisterColorsChange((IAvnActionCallback)MicroComRuntime.CreateProxyOrNullFor<IAvnActionCallback>(@callback, false));
            }
            catch(System.Exception __exception)
            {
                // Nothing is returned, so native code is not told that registration failed; only
                // the runtime's handler sees the exception.
                MicroComRuntime.UnhandledException((object)__local_this, __exception);
            }
        }

        [global::System.Runtime.CompilerServices.ModuleInitializer]
        internal static void __MicroComModuleInit()
        {
            MicroComRuntime.RegisterVTable(typeof(IAvnPlatformSettings), new __MicroComIAvnPlatformSettingsVTable().CreateVTable());
        }

        /// <summary>
        /// Delegate types giving the stdcall signatures of the three entry points, with the theme
        /// returned as AvnPlatformThemeVariant and the color as uint.
        /// </summary>
        [UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.StdCall)]
        private delegate uint GetAccentColorDelegate(void* @this);

        [UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.StdCall)]
        private delegate AvnPlatformThemeVariant GetPlatformThemeDelegate(void* @this);

        [UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.StdCall)]
        private delegate void RegisterColorsChangeDelegate(void* @this, void* @callback);
    }
}
