/*
 * Exposes a managed window provider to native COM callers through a hand-built virtual method
 * table. The interface's static constructor fills one fixed-address table with the runtime's
 * IUnknown entries and two unmanaged entry points. The marshaller hands native code that table's
 * address together with an interface identifier. Each entry point finds the managed object behind
 * the dispatch pointer, calls it, and reports the outcome as an HRESULT.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using Avalonia.Win32.Automation.Interop;

[DynamicInterfaceCastableImplementation]
internal interface IWindowProviderNative : IWindowProvider
{
    /// <summary>
    /// Pinning the static at a fixed address keeps the pointer handed out by the marshaller valid
    /// for the life of the process.
    /// </summary>
    [FixedAddressValueType]
    public static readonly WindowProviderVtable Vtable;

    /// <summary>
    /// Fills the table before its address is first taken: IUnknown from the runtime's ComWrappers,
    /// then the two methods below.
    /// </summary>
    static unsafe IWindowProviderNative()
    {
        ComWrappers.GetIUnknownImpl(out var queryInterface, out var addRef, out var release);
        // The three IUnknown slots come from ComWrappers, so the runtime handles reference
        // counting and interface queries.
        Vtable = new WindowProviderVtable
        {
            QueryInterface = (void*)queryInterface,
            AddRef = (void*)addRef,
            Release = (void*)release,
            SetVisualState = (delegate* unmanaged[MemberFunction]<ComWrappers.ComInterfaceDispatch*, WindowVisualState, int>)&ABI_SetVisualState,
            Close = (delegate* unmanaged[MemberFunction]<ComWrappers.ComInterfaceDispatch*, int>)&ABI_Close,
        };
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_SetVisualState(ComWrappers.ComInterfaceDispatch* __this_native, WindowVisualState state)
    {
        try
        {
            // The dispatch pointer gives back the managed object that was wrapped for native code.
            ComWrappers.ComInterfaceDispatch.GetInstance<IWindowProvider>(__this_native).SetVisualState(state);
            // Zero is S_OK.
            return 0;
        }
        catch (System.Exception __exception__)
        {
            // The exception becomes its HRESULT, because a managed exception must not escape into
            // a native caller.
            return System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception__);
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_Close(ComWrappers.ComInterfaceDispatch* __this_native)
    {
        try
        {
            ComWrappers.ComInterfaceDispatch.GetInstance<IWindowProvider>(__this_native).Close();
            return 0;
        }
        catch (System.Exception __exception__)
        {
            // Close reports a failure the same way as SetVisualState.
            return System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception__);
        }
    }
}

internal class WindowProviderMarshaller : IIUnknownInterfaceType
{
    /// <summary>
    /// Reading the static field runs the static constructor first, so the table is filled before
    /// its address leaves.
    /// </summary>
    public static unsafe void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in IWindowProviderNative.Vtable);

    /// <summary>
    /// The sixteen bytes are read in Guid byte order.
    /// </summary>
    public static Guid Iid { get; } = new Guid(new byte[] { 123, 247, 125, 152, 6, 219, 119, 77, 143, 138, 134, 169, 195, 187, 144, 185 });
}
