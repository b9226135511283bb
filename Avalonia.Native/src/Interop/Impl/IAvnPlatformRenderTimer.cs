/*
 * Bridges IAvnPlatformRenderTimer between native code and managed implementations through
 * MicroCom. The proxy lets managed code call a native timer object, while the vtable class gives
 * native code four entry points, RegisterTick, Start, Stop and RunsInBackground. Each entry point
 * resolves the managed object behind the incoming this pointer, forwards the call, and hands any
 * exception to the runtime instead of letting it reach native code. Module initializers register
 * the proxy factory and the vtable when the module loads, so both are in place before the first
 * call.
 */
using System;
using System.Runtime.InteropServices;
using MicroCom.Runtime;
using Avalonia.Native.Interop;

namespace Avalonia.Native.Interop.Impl
{
    internal unsafe partial class __MicroComIAvnPlatformRenderTimerProxy : MicroComProxyBase, IAvnPlatformRenderTimer
    {
        [global::System.Runtime.CompilerServices.ModuleInitializer]
        internal static void __MicroComModuleInit()
        {
            MicroComRuntime.Register(typeof(IAvnPlatformRenderTimer), new System.Guid("22edf20d-5803-2d3f-9247-b4842e5e9322"),
                (p, owns) => new __MicroComIAvnPlatformRenderTimerProxy(p, owns));
        }

        protected __MicroComIAvnPlatformRenderTimerProxy(IntPtr nativePointer, bool ownsHandle) : base(nativePointer, ownsHandle)
        {
        }
        /// <summary>
        /// Four method slots follow the base slots, one for each entry point below.
        /// </summary>
        protected override int VTableSize => base.VTableSize + 4;
    }

    internal unsafe partial class __MicroComIAvnPlatformRenderTimerVTable : MicroComVtblBase
    {
        [UnmanagedCallersOnly(CallConvs = new[] {typeof(System.Runtime.CompilerServices.CallConvStdcall)})]
        private static int RegisterTick(void* @this, void* @callback)
        {
            IAvnPlatformRenderTimer __local_this = null;
            try
            {
                __local_this = (IAvnPlatformRenderTimer)MicroComRuntime.GetObjectFromCcw((IntPtr)@this);
                // The native callback pointer is wrapped in an IAvnActionCallback proxy before the
                // managed timer sees it; false is the owns flag, so that proxy does not own the
                // handle.
                var __result = __local_this.RegisterTick((IAvnActionCallback)MicroComRuntime.CreateProxyOrNullFor<IAvnActionCallback>(@callback, false));
                return __result;
            }
            catch(System.Exception __exception)
            {
                MicroComRuntime.UnhandledException((object)__local_this, __exception);
                // On an exception native code receives 0, so a 0 return alone cannot tell a failed
                // call apart from a real result of 0.
                return default(int);
            }
        }

        [UnmanagedCallersOnly(CallConvs = new[] {typeof(System.Runtime.CompilerServices.CallConvStdcall)})]
        private static void Start(void* @this)
        {
            IAvnPlatformRenderTimer __local_this = null;
            try
            {
                __local_this = (IAvnPlatformRenderTimer)MicroComRuntime.GetObjectFromCcw((IntPtr)@this);
                // Start and Stop return nothing, so a failure here is visible only through the
                // runtime's unhandled-exception handler, not to the native caller.
                __local_this.Start();
            }
            catch(System.Exception __exception)
            {
                MicroComRuntime.UnhandledException((object)__local_this, __exception);
            }
        }

        [UnmanagedCallersOnly(CallConvs = new[] {typeof(System.Runtime.CompilerServices.CallConvStdcall)})]
        private static void Stop(void* @this)
        {
            IAvnPlatformRenderTimer __local_this = null;
            try
            {
                __local_this = (IAvnPlatformRenderTimer)MicroComRuntime.GetObjectFromCcw((IntPtr)@this);
                __local_this.Stop();
            }
            catch(System.Exception __exception)
            {
                MicroComRuntime.UnhandledException((object)__local_this, __exception);
            }
        }

        [UnmanagedCallersOnly(CallConvs = new[] {typeof(System.Runtime.CompilerServices.CallConvStdcall)})]
        private static int RunsInBackground(void* @this)
        {
            IAvnPlatformRenderTimer __local_this = null;
            try
            {
                __local_this = (IAvnPlatformRenderTimer)MicroComRuntime.GetObjectFromCcw((IntPtr)@this);
                // The answer crosses the boundary as an int rather than a bool, and the managed
                // result is returned unchanged.
                var __result = __local_this.RunsInBackground();
                return __result;
            }
            catch(System.Exception __exception)
            {
                MicroComRuntime.UnhandledException((object)__local_this, __exception);
                // A failure reports 0 to native code, the same value a normal int result of 0
                // would give.
                return default(int);
            }
        }

        [global::System.Runtime.CompilerServices.ModuleInitializer]
        internal static void __MicroComModuleInit()
        {
            MicroComRuntime.RegisterVTable(typeof(IAvnPlatformRenderTimer), new __MicroComIAvnPlatformRenderTimerVTable().CreateVTable());
        }

        /// <summary>
        /// Delegate types giving the stdcall signatures of the four entry points, with this as the
        /// first parameter and callbacks as raw pointers.
        /// </summary>
        [UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.StdCall)]
        private delegate int RegisterTickDelegate(void* @this, void* @callback);

        [UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.StdCall)]
        private delegate int RunsInBackgroundDelegate(void* @this);

        [UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.StdCall)]
        private delegate void StartDelegate(void* @this);

        [UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.StdCall)]
        private delegate void StopDelegate(void* @this);
    }
}
