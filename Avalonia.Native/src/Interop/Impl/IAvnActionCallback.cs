/*
 * Bridges IAvnActionCallback between managed and native code in both directions. The proxy wraps a
 * native object and calls its Run through a function-pointer vtable, and the vtable class lets
 * native code call Run on a managed implementation. Module initializers register both with
 * MicroComRuntime when the assembly loads.
 */
using System;
using System.Runtime.InteropServices;
using MicroCom.Runtime;

namespace Avalonia.Native.Interop.Impl
{
    internal unsafe class __MicroComIAvnActionCallbackProxy : MicroComProxyBase, IAvnActionCallback
    {
        [global::System.Runtime.CompilerServices.ModuleInitializer]
        internal static void __MicroComModuleInit()
        {
            // Ties the interface type and its GUID to a factory that wraps a native pointer in
            // this proxy, passing on whether the proxy owns the handle.
            MicroComRuntime.Register(typeof(IAvnActionCallback), new Guid("caa9ed59-5ca2-428b-bace-31daa650ed9e"),
                (p, owns) => new __MicroComIAvnActionCallbackProxy(p, owns));
        }

        protected __MicroComIAvnActionCallbackProxy(IntPtr nativePointer, bool ownsHandle) : base(nativePointer, ownsHandle)
        {
        }

        /// <summary>
        /// Run adds one slot after the base slots.
        /// </summary>
        protected override int VTableSize => base.VTableSize + 1;

        /// <summary>
        /// Reads the slot just past the base interface's slots from the native vtable and calls it
        /// with the object pointer as this.
        /// </summary>
        public void Run() => ((delegate* unmanaged[Stdcall]<void*, void>)(*PPV)[base.VTableSize + 0])(PPV);
    }

    internal unsafe class __MicroComIAvnActionCallbackVTable : MicroComVtblBase
    {
        public __MicroComIAvnActionCallbackVTable()
        {
            AddMethod((delegate* unmanaged[Stdcall]<void*, void>)&Run);
        }

        [UnmanagedCallersOnly(CallConvs = new[] {typeof(System.Runtime.CompilerServices.CallConvStdcall)})]
        private static void Run(void* @this)
        {
            // Starts as null so the exception handler still runs, with no object, if the lookup
            // below fails.
            IAvnActionCallback __local_this = null;
            try
            {
                // Maps the native this pointer back to the managed object that implements the
                // interface.
                __local_this = (IAvnActionCallback)MicroComRuntime.GetObjectFromCcw((IntPtr)@this);
                __local_this.Run();
            }
            catch (Exception __exception)
            {
                // Exceptions are reported and swallowed, because unwinding into native code is not
                // allowed.
                MicroComRuntime.UnhandledException(__local_this, __exception);
            }
        }

        [global::System.Runtime.CompilerServices.ModuleInitializer]
        internal static void __MicroComModuleInit()
        {
            MicroComRuntime.RegisterVTable(typeof(IAvnActionCallback), new __MicroComIAvnActionCallbackVTable().CreateVTable());
        }
    }
}
