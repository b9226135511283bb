/*
 * Exposes a managed navigation-completed handler to native WebView code as a COM object. A static
 * constructor builds a vtable: its IUnknown slots come from ComWrappers and its Invoke slot points
 * at ABI_Invoke. When native code calls Invoke, ABI_Invoke recovers the managed handler from the
 * dispatch pointer, wraps the native event arguments, forwards the call and returns an HRESULT.
 * Each marshaller class pairs a vtable pointer with an interface ID for source-generated COM
 * interop.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using Avalonia.Controls.Win.Interop;
using Avalonia.Controls.Win.WebView1.Interop;

[DynamicInterfaceCastableImplementation]
interface INavigationCompletedHandlerDispatch : IWebViewControlNavigationCompletedHandler
{
    /// <summary>
    /// Keeps the table at a fixed address, so the pointer returned by ManagedVirtualMethodTable
    /// stays valid for native callers.
    /// </summary>
    [FixedAddressValueType]
    static readonly NavigationCompletedVtable Vtable;

    static unsafe INavigationCompletedHandlerDispatch()
    {
        // The first three slots must be QueryInterface, AddRef and Release, supplied by the
        // runtime so that object lifetime follows ComWrappers.
        ComWrappers.GetIUnknownImpl(out Vtable.QueryInterface, out Vtable.AddRef, out Vtable.Release);
        Vtable.Invoke = (nint)(delegate* unmanaged[MemberFunction]<ComWrappers.ComInterfaceDispatch*, nint, void*, int>)&ABI_Invoke;
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_Invoke(ComWrappers.ComInterfaceDispatch* __this_native, nint sender, void* __args_native)
    {
        IWebViewControlNavigationCompletedEventArgs? args = null;
        int hr;
        try
        {
            // Argument conversion sits inside the try, so a failure here also becomes an HRESULT.
            args = ComInterfaceMarshaller<IWebViewControlNavigationCompletedEventArgs>.ConvertToManaged(__args_native);
            IWebViewControlNavigationCompletedHandler _this_managed =
                ComWrappers.ComInterfaceDispatch.GetInstance<IWebViewControlNavigationCompletedHandler>(__this_native);

            _this_managed.Invoke(sender, args);
            hr = 0;
        }
        catch (global::System.Exception e)
        {
            // An exception escaping an UnmanagedCallersOnly method would end the process, so it is
            // returned as its HRESULT instead; success returns 0.
            hr = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }
        return hr;
    }
}

class NavigationCompletedMarshaller
    : global::System.Runtime.InteropServices.Marshalling.IIUnknownInterfaceType
{
    /// <summary>
    /// The table of INavigationCompletedHandlerDispatch, through which native code invokes the managed handler.
    /// </summary>
    public static unsafe void** ManagedVirtualMethodTable => (void**)global::System.Runtime.CompilerServices.Unsafe.AsPointer(in INavigationCompletedHandlerDispatch.Vtable);

    public static Guid Iid { get; } = global::System.Guid.Parse("0c9057c5-0a08-41c7-863b-71e3a9549137");
}

[DynamicInterfaceCastableImplementation]
interface INavigationStartingArgsDispatch : IWebViewControlNavigationStartingEventArgs, IInspectable
{
    /// <summary>
    /// These members only satisfy IInspectable and throw if they are called on this managed
    /// dispatch.
    /// </summary>
    void IInspectable.GetIids(out uint iidCount, out nint iids) => throw new UnreachableException();

    void IInspectable.GetRuntimeClassName(out nint className) => throw new UnreachableException();

    int IInspectable.GetTrustLevel() => throw new UnreachableException();
}

class NavigationStartingMarshaller
    : global::System.Runtime.InteropServices.Marshalling.IIUnknownInterfaceType
{
    public static unsafe void** ManagedVirtualMethodTable => (void**)global::System.Runtime.CompilerServices.Unsafe.AsPointer(in INavigationStartingCallback.Vtable);

    public static Guid Iid { get; } = global::System.Guid.Parse("e92e0bcc-9ae9-5b9b-a684-83dd8ee57775");
}
