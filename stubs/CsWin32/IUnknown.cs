// Stand-in for the CsWin32-generated half of IUnknown and IComIID: the raw vtable call QueryInterface(Guid*, void**).
namespace Windows.Win32
{
    internal interface IComIID
    {
    }
}

namespace Windows.Win32.System.Com
{
    internal unsafe partial struct IUnknown
    {
        internal global::Windows.Win32.Foundation.HRESULT QueryInterface(global::System.Guid* riid, void** ppvObject)
        {
            fixed (IUnknown* self = &this)
            {
                return ((delegate* unmanaged[Stdcall]<IUnknown*, global::System.Guid*, void**, global::Windows.Win32.Foundation.HRESULT>)lpVtbl[0])(self, riid, ppvObject);
            }
        }
    }
}
