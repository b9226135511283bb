// Stand-in for the CreateDXGIFactory1 import of dxgi.dll. No DXGI exists on this machine, so no
// factory is made: the call fails, unless a caller has handed in a factory object to stand for
// the system's (Factory), which is then given out as a COM pointer. Calls counts the requests.
using System;
using MicroCom.Runtime;

namespace Avalonia.Win32.DirectX
{
    internal static unsafe class DirectXUnmanagedMethods
    {
        internal static IDXGIFactory1? Factory;
        internal static int Calls;

        internal static int CreateDXGIFactory1(ref Guid riid, out void* ppFactory)
        {
            Calls++;
            ppFactory = null;
            if (riid != MicroComRuntime.GetGuidFor(typeof(IDXGIFactory1)))
                return unchecked((int)0x80004002); // E_NOINTERFACE
            if (Factory == null)
                return unchecked((int)0x887A0004); // DXGI_ERROR_UNSUPPORTED
            ppFactory = MicroComRuntime.GetNativePointer(Factory, true);
            return 0;
        }
    }
}
