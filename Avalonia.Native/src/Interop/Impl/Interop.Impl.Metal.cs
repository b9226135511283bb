/*
 * MicroCom interop glue for Metal rendering: a vtable lets native code call a managed
 * IAvnMetalRenderTarget's BeginDrawing, and a proxy wraps native IAvnMetalRenderingSession
 * pointers. Both types register with MicroComRuntime from module initializers, so registration is
 * done when the module loads, before any interop call.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using MicroCom.Runtime;
using System;

namespace Avalonia.Native.Interop.Impl
{
    internal class __MicroComIAvnMetalRenderTargetVTable : MicroComVtblBase
    {
        unsafe public __MicroComIAvnMetalRenderTargetVTable()
        {
            // AddMethod order sets slot order, so BeginDrawing takes the first slot after the base
            // class's slots.
            AddMethod((delegate* unmanaged[Stdcall]<void*, void**, int>)&BeginDrawing);
        }
        
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        unsafe delegate int BeginDrawingDelegate(void* @this, void** ret);
        [UnmanagedCallersOnly(CallConvs = new[] {typeof(CallConvStdcall)})]
        static unsafe int BeginDrawing(void* @this, void** ret)
        {
            // Declared outside the try so the generic catch can pass it on; it stays default if
            // the wrapper lookup throws.
            IAvnMetalRenderTarget __target = default;
            try
            {
                __target = (IAvnMetalRenderTarget)MicroComRuntime.GetObjectFromCcw(new IntPtr(@this));
                // The returned session is turned into a native pointer and written through ret
                // before S_OK (0) is returned.
                IAvnMetalRenderingSession __result = __target.BeginDrawing();
                *ret = MicroComRuntime.GetNativePointer(__result, true);
                return 0;
            }
            catch(COMException __exception_to_hresult)
            {
                // The exception's own HRESULT is returned so the native caller sees the same
                // failure code.
                return __exception_to_hresult.ErrorCode;
            }
            catch(Exception __unhandled_exception)
            {
                // Exceptions must not escape an UnmanagedCallersOnly method, so other failures are
                // reported to the runtime and mapped to E_FAIL.
                MicroComRuntime.UnhandledException(__target, __unhandled_exception);
                return unchecked((int)0x80004005); // E_FAIL
            }
        }

        [System.Runtime.CompilerServices.ModuleInitializerAttribute]
        internal static void __MicroComModuleInit()
        {
            MicroComRuntime.RegisterVTable(typeof(IAvnMetalRenderTarget), new __MicroComIAvnMetalRenderTargetVTable().CreateVTable());
        }
    }
    internal class __MicroComIAvnMetalRenderingSessionProxy : MicroComProxyBase, IAvnMetalRenderingSession
    {
        
        [System.Runtime.CompilerServices.ModuleInitializerAttribute]
        internal static void __MicroComModuleInit()
        {
            // The factory lets the runtime wrap a native pointer of this GUID, passing the
            // ownership flag to the base.
            MicroComRuntime.Register(typeof (IAvnMetalRenderingSession), new Guid("e625b406-f04c-484e-946a-4abd2c6015ad"), (p,owns) => new __MicroComIAvnMetalRenderingSessionProxy(p,owns) );
        }
        protected __MicroComIAvnMetalRenderingSessionProxy(IntPtr nativePointer, bool ownsHandle) : base(nativePointer, ownsHandle)
        {
        }


        /// <summary>
        /// Three slots are added to the base vtable size.
        /// </summary>
        protected override int VTableSize => base.VTableSize + 3;
    }
}
