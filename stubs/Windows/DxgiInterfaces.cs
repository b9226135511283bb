// Stand-in for the DXGI COM interfaces Win32GraphicsAdapters calls (factory, adapter, output), with
// only the called members, and their MicroCom proxy and vtable pairs, so that an object on either
// side of the COM boundary can be called through them. DXGI itself exists only on Windows.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using MicroCom.Runtime;

namespace Avalonia.Win32.DirectX
{
    internal unsafe interface IDXGIFactory1 : IUnknown
    {
        int EnumAdapters1(uint adapter, void** ppAdapter);
    }

    internal unsafe interface IDXGIAdapter1 : IUnknown
    {
        int EnumOutputs(uint output, void** ppOutput);
        DXGI_ADAPTER_DESC1 Desc1 { get; }
    }

    internal interface IDXGIOutput : IUnknown
    {
        DXGI_OUTPUT_DESC Desc { get; }
    }

    internal static unsafe class DxgiInterop
    {
        /// <summary>Calls a getter slot that fills a struct and returns an HRESULT.</summary>
        internal static T Get<T>(void*** ppv, int slot) where T : unmanaged
        {
            T value;
            var hr = ((delegate* unmanaged[Stdcall]<void*, T*, int>)(*ppv)[slot])(ppv, &value);
            if (hr != 0)
                throw new COMException(typeof(T).Name, hr);
            return value;
        }

        internal static int Enum(void*** ppv, int slot, uint index, void** pp) =>
            ((delegate* unmanaged[Stdcall]<void*, uint, void**, int>)(*ppv)[slot])(ppv, index, pp);

        /// <summary>The native side of an enumeration slot: the managed object's answer, or its failure as an HRESULT.</summary>
        internal static int Call(void* @this, Func<object, int> call)
        {
            object? target = null;
            try
            {
                target = MicroComRuntime.GetObjectFromCcw((IntPtr)@this);
                return call(target);
            }
            catch (COMException e)
            {
                return e.ErrorCode;
            }
            catch (Exception e)
            {
                MicroComRuntime.UnhandledException(target, e);
                return unchecked((int)0x80004005);
            }
        }

        internal static int Fill<T>(void* @this, T* result, Func<object, T> get) where T : unmanaged
        {
            var ptr = result;
            return Call(@this, o =>
            {
                *ptr = get(o);
                return 0;
            });
        }

#pragma warning disable CA2255 // registers the types before the first call, as generated MicroCom code does
        [ModuleInitializer]
#pragma warning restore CA2255
        internal static void Register()
        {
            MicroComRuntime.Register(typeof(IDXGIFactory1), new Guid("770aae78-f26f-4dba-a829-253c83d1b387"), (p, owns) => new FactoryProxy(p, owns));
            MicroComRuntime.Register(typeof(IDXGIAdapter1), new Guid("29038f61-3839-4626-91fd-086879011a05"), (p, owns) => new AdapterProxy(p, owns));
            MicroComRuntime.Register(typeof(IDXGIOutput), new Guid("ae02eedb-c735-4690-8d52-5a8dc20213aa"), (p, owns) => new OutputProxy(p, owns));
            MicroComRuntime.RegisterVTable(typeof(IDXGIFactory1), FactoryVTable.Create());
            MicroComRuntime.RegisterVTable(typeof(IDXGIAdapter1), AdapterVTable.Create());
            MicroComRuntime.RegisterVTable(typeof(IDXGIOutput), OutputVTable.Create());
        }

        /// <summary>
        /// Each proxy counts its slots from right after IUnknown's (base.VTableSize). In DXGI, the
        /// IDXGIObject methods come first, and the factory also carries the IDXGIFactory ones, so
        /// these slot numbers do not line up with those of a real DXGI object.
        /// </summary>
        private sealed class FactoryProxy(IntPtr p, bool owns) : MicroComProxyBase(p, owns), IDXGIFactory1
        {
            protected override int VTableSize => base.VTableSize + 1;
            public int EnumAdapters1(uint adapter, void** ppAdapter) => Enum(PPV, base.VTableSize, adapter, ppAdapter);
        }

        private sealed class AdapterProxy(IntPtr p, bool owns) : MicroComProxyBase(p, owns), IDXGIAdapter1
        {
            protected override int VTableSize => base.VTableSize + 2;
            public int EnumOutputs(uint output, void** ppOutput) => Enum(PPV, base.VTableSize, output, ppOutput);
            public DXGI_ADAPTER_DESC1 Desc1 => Get<DXGI_ADAPTER_DESC1>(PPV, base.VTableSize + 1);
        }

        private sealed class OutputProxy(IntPtr p, bool owns) : MicroComProxyBase(p, owns), IDXGIOutput
        {
            protected override int VTableSize => base.VTableSize + 1;
            public DXGI_OUTPUT_DESC Desc => Get<DXGI_OUTPUT_DESC>(PPV, base.VTableSize);
        }

        private sealed class FactoryVTable : MicroComVtblBase
        {
            internal static IntPtr Create() => new FactoryVTable().CreateVTable();

            public FactoryVTable() => AddMethod((delegate* unmanaged[Stdcall]<void*, uint, void**, int>)&EnumAdapters1);

            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            private static int EnumAdapters1(void* @this, uint index, void** pp) => Call(@this, o => ((IDXGIFactory1)o).EnumAdapters1(index, pp));
        }

        private sealed class AdapterVTable : MicroComVtblBase
        {
            internal static IntPtr Create() => new AdapterVTable().CreateVTable();

            public AdapterVTable()
            {
                AddMethod((delegate* unmanaged[Stdcall]<void*, uint, void**, int>)&EnumOutputs);
                // Here GetDesc1 sits right after EnumOutputs; IDXGIAdapter puts GetDesc and
                // CheckInterfaceSupport between them.
                AddMethod((delegate* unmanaged[Stdcall]<void*, DXGI_ADAPTER_DESC1*, int>)&GetDesc1);
            }

            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            private static int EnumOutputs(void* @this, uint index, void** pp) => Call(@this, o => ((IDXGIAdapter1)o).EnumOutputs(index, pp));

            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            private static int GetDesc1(void* @this, DXGI_ADAPTER_DESC1* desc) => Fill(@this, desc, o => ((IDXGIAdapter1)o).Desc1);
        }

        private sealed class OutputVTable : MicroComVtblBase
        {
            internal static IntPtr Create() => new OutputVTable().CreateVTable();

            public OutputVTable() => AddMethod((delegate* unmanaged[Stdcall]<void*, DXGI_OUTPUT_DESC*, int>)&GetDesc);

            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            private static int GetDesc(void* @this, DXGI_OUTPUT_DESC* desc) => Fill(@this, desc, o => ((IDXGIOutput)o).Desc);
        }
    }
}
