using System;
using System.Runtime.InteropServices;
using MicroCom.Runtime;

namespace Avalonia.Native.Interop.Impl
{
    internal unsafe class __MicroComIAvnStringProxy : MicroComProxyBase, IAvnString
    {
        [global::System.Runtime.CompilerServices.ModuleInitializer]
        internal static void __MicroComModuleInit()
        {
            MicroComRuntime.Register(typeof(IAvnString), new Guid("e77b073e-84cf-44da-940c-ff397dc9743e"),
                (p, owns) => new __MicroComIAvnStringProxy(p, owns));
        }

        protected __MicroComIAvnStringProxy(IntPtr nativePointer, bool ownsHandle) : base(nativePointer, ownsHandle)
        {
        }

        protected override int VTableSize => base.VTableSize + 2;

        public void* Pointer() => ((delegate* unmanaged[Stdcall]<void*, void*>)(*PPV)[base.VTableSize + 0])(PPV);

        public int Length() => ((delegate* unmanaged[Stdcall]<void*, int>)(*PPV)[base.VTableSize + 1])(PPV);
    }

    internal unsafe class __MicroComIAvnStringVTable : MicroComVtblBase
    {
        public __MicroComIAvnStringVTable()
        {
            AddMethod((delegate* unmanaged[Stdcall]<void*, void*>)&Pointer);
            AddMethod((delegate* unmanaged[Stdcall]<void*, int>)&Length);
        }

        [UnmanagedCallersOnly(CallConvs = new[] {typeof(System.Runtime.CompilerServices.CallConvStdcall)})]
        private static void* Pointer(void* @this)
        {
            IAvnString __local_this = null;
            try
            {
                __local_this = (IAvnString)MicroComRuntime.GetObjectFromCcw((IntPtr)@this);
                return __local_this.Pointer();
            }
            catch (Exception __exception)
            {
                MicroComRuntime.UnhandledException(__local_this, __exception);
                return null;
            }
        }

        [UnmanagedCallersOnly(CallConvs = new[] {typeof(System.Runtime.CompilerServices.CallConvStdcall)})]
        private static int Length(void* @this)
        {
            IAvnString __local_this = null;
            try
            {
                __local_this = (IAvnString)MicroComRuntime.GetObjectFromCcw((IntPtr)@this);
                return __local_this.Length();
            }
            catch (Exception __exception)
            {
                MicroComRuntime.UnhandledException(__local_this, __exception);
                return 0;
            }
        }

        [global::System.Runtime.CompilerServices.ModuleInitializer]
        internal static void __MicroComModuleInit()
        {
            MicroComRuntime.RegisterVTable(typeof(IAvnString), new __MicroComIAvnStringVTable().CreateVTable());
        }
    }
}
