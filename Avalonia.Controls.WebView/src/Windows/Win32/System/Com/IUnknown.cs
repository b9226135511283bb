using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;

namespace Windows.Win32.System.Com;

[Guid("00000000-0000-0000-C000-000000000046")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.242+6450f6b19a.RR")]
internal unsafe partial struct IUnknown : IComIID
{
    private void** lpVtbl;

    [OverloadResolutionPriority(1)]
    internal HRESULT QueryInterface(in Guid riid, out void* ppvObject)
    {
        fixed (void** ppvObjectLocal = &ppvObject)
        {
            fixed (Guid* riidLocal = &riid)
            {
                return QueryInterface(riidLocal, ppvObjectLocal);
            }
        }
    }

    internal HRESULT QueryInterface<T>(out T* ppv)
        where T : unmanaged
    {
        Guid iid = typeof(T).GUID;
        void* instance;
        HRESULT hr = QueryInterface(&iid, &instance);
        if (hr.Succeeded)
        {
            ppv = (T*)instance;
        }
        else
        {
            ppv = null;
        }

        return hr;
    }

    internal static readonly Guid IID_Guid = new Guid(0, 0, 0, 0xC0, 0, 0, 0, 0, 0, 0, 0x46);

    internal struct Vtbl
    {
        internal delegate* unmanaged[Stdcall]<IUnknown*, Guid*, void**, HRESULT> QueryInterface_1;
        internal delegate* unmanaged[Stdcall]<IUnknown*, uint> AddRef_2;
        internal delegate* unmanaged[Stdcall]<IUnknown*, uint> Release_3;
    }
}
