/*
 * Connects IAvnPlatformBehaviorInhibition to the MicroCom runtime in both directions. The proxy
 * wraps a native pointer so managed code can call the interface, and the vtable class exposes a
 * managed implementation to native callers through SetInhibitAppSleep. Both classes register
 * themselves in module initializers, so registration is done when the module loads, before any
 * call is made.
 */
using System;
using System.Runtime.InteropServices;
using MicroCom.Runtime;
using Avalonia.Native.Interop;

namespace Avalonia.Native.Interop.Impl
{
    internal unsafe partial class __MicroComIAvnPlatformBehaviorInhibitionProxy : MicroComProxyBase, IAvnPlatformBehaviorInhibition
    {
        [global::System.Runtime.CompilerServices.ModuleInitializer]
        internal static void __MicroComModuleInit()
        {
            // Maps the interface type to its identifier and to a factory that wraps a raw pointer;
            // owns is passed on as the proxy's ownsHandle flag.
            MicroComRuntime.Register(typeof(IAvnPlatformBehaviorInhibition), new System.Guid("12edf00d-5803-4d3f-9947-b4840e5e9372"),
                (p, owns) => new __MicroComIAvnPlatformBehaviorInhibitionProxy(p, owns));
        }

        protected __MicroComIAvnPlatformBehaviorInhibitionProxy(IntPtr nativePointer, bool ownsHandle) : base(nativePointer, ownsHandle)
        {
        }
        /// <summary>
        /// The interface adds one method slot after the base slots.
        /// </summary>
        protected override int VTableSize => base.VTableSize + 1;
    }

    internal unsafe partial class __MicroComIAvnPlatformBehaviorInhibitionVTable : MicroComVtblBase
    {
        [UnmanagedCallersOnly(CallConvs = new[] {typeof(System.Runtime.CompilerServices.CallConvStdcall)})]
        private static void SetInhibitAppSleep(void* @this, int inhibitAppSleep, byte* @reason)
        {
            IAvnPlatformBehaviorInhibition __local_this = null;
            try
            {
                __local_this = (IAvnPlatformBehaviorInhibition)MicroComRuntime.GetObjectFromCcw((IntPtr)@this);
                // A null reason pointer becomes a null string; any other pointer is read as a
                // null-terminated ANSI string.
                __local_this.SetInhibitAppSleep(inhibitAppSleep, (nuint)reason == 0 ? null : (string)Marshal.PtrToStringAnsi((global::System.IntPtr)(void*)reason));
            }
            catch(System.Exception __exception)
            {
                // Exceptions are handed to the runtime rather than unwinding into the native
                // caller; __local_this is still null here if the object lookup itself threw.
                MicroComRuntime.UnhandledException((object)__local_this, __exception);
            }
        }

        [global::System.Runtime.CompilerServices.ModuleInitializer]
        internal static void __MicroComModuleInit()
        {
            MicroComRuntime.RegisterVTable(typeof(IAvnPlatformBehaviorInhibition), new __MicroComIAvnPlatformBehaviorInhibitionVTable().CreateVTable());
        }

        [UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.StdCall)]
        private delegate void SetInhibitAppSleepDelegate(void* @this, int inhibitAppSleep, byte* @reason);
    }
}
