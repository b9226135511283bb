using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using Avalonia.Controls.Win.WebView1.Interop;

/// <summary>
/// Native method table of a WinRT event handler: the three IUnknown slots, then Invoke.
/// </summary>
struct NavigationCompletedVtable
{
    public nint QueryInterface;
    public nint AddRef;
    public nint Release;
    public nint Invoke;
}

/// <summary>
/// The same table layout for the navigation-starting handler.
/// </summary>
struct NavigationStartingVtable
{
    public nint QueryInterface;
    public nint AddRef;
    public nint Release;
    public nint Invoke;
}

/// <summary>
/// Native-to-managed dispatch of the navigation-starting handler, the counterpart of
/// INavigationCompletedHandlerDispatch; NavigationStartingMarshaller hands out its table.
/// </summary>
[DynamicInterfaceCastableImplementation]
interface INavigationStartingCallback : IWebViewControlNavigationStartingHandler
{
    [FixedAddressValueType]
    static readonly NavigationStartingVtable Vtable;

    static unsafe INavigationStartingCallback()
    {
        ComWrappers.GetIUnknownImpl(out Vtable.QueryInterface, out Vtable.AddRef, out Vtable.Release);
        Vtable.Invoke = (nint)(delegate* unmanaged[MemberFunction]<ComWrappers.ComInterfaceDispatch*, nint, void*, int>)&ABI_Invoke;
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_Invoke(ComWrappers.ComInterfaceDispatch* __this_native, nint sender, void* __args_native)
    {
        try
        {
            var args = ComInterfaceMarshaller<IWebViewControlNavigationStartingEventArgs>.ConvertToManaged(__args_native);
            ComWrappers.ComInterfaceDispatch.GetInstance<IWebViewControlNavigationStartingHandler>(__this_native).Invoke(sender, args!);
            return 0;
        }
        catch (Exception e)
        {
            return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }
    }
}
