/*
 * Checks that the navigation-completed marshaller's managed method table lets native code call a
 * managed handler. A ComWrappers subclass exposes the handler through that table, and the test
 * calls the Invoke slot through a raw function pointer.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Avalonia.Controls.Win.WebView1.Interop;
using Windows.Win32.System.Com;
using Xunit;

namespace Avalonia.Controls.WebView.Tests;

public class WebView1Tests
{
    private sealed class CompletedHandler : IWebViewControlNavigationCompletedHandler
    {
        public nint Sender;

        public void Invoke(nint sender, IWebViewControlNavigationCompletedEventArgs args) => Sender = sender;
    }

    /// <summary>
    /// Hands an object to native callers through the one method table given, as the web view's event source receives it.
    /// </summary>
    private sealed unsafe class TableWrappers(Guid iid, void** table) : ComWrappers
    {
        /// <summary>
        /// Allocates the single entry in memory tied to the type, so the entry outlives this call.
        /// A count of 1 exposes just this interface, next to the IUnknown that ComWrappers adds.
        /// </summary>
        protected override ComInterfaceEntry* ComputeVtables(object obj, CreateComInterfaceFlags flags, out int count)
        {
            var entry = (ComInterfaceEntry*)RuntimeHelpers.AllocateTypeAssociatedMemory(typeof(TableWrappers), sizeof(ComInterfaceEntry));
            entry->IID = iid;
            entry->Vtable = (nint)table;
            count = 1;
            return entry;
        }

        /// <summary>
        /// Only the managed-to-native direction is used here.
        /// </summary>
        protected override object CreateObject(nint externalComObject, CreateObjectFlags flags) => throw new NotSupportedException();

        protected override void ReleaseObjects(System.Collections.IEnumerable objects) => throw new NotSupportedException();
    }

    [Fact]
    public unsafe void Navigation_completed_reaches_the_managed_handler_through_its_method_table()
    {
        var table = NavigationCompletedMarshaller.ManagedVirtualMethodTable;
        Assert.True(table != null);
        var handler = new CompletedHandler();
        var unknown = new TableWrappers(NavigationCompletedMarshaller.Iid, table).GetOrCreateComInterfaceForObject(handler, CreateComInterfaceFlags.None);
        // QueryInterface returns 0, which is S_OK, along with a pointer for the marshaller's
        // interface.
        Assert.Equal(0, Marshal.QueryInterface(unknown, NavigationCompletedMarshaller.Iid, out var native));

        // Slot 3 is the first method after the three IUnknown methods. It takes this, the sender
        // and the args pointer, and returns an HRESULT.
        var invoke = (delegate* unmanaged[MemberFunction]<nint, nint, void*, int>)(*(nint**)native)[3];
        Assert.Equal(0, invoke(native, 0x1234, null));
        Assert.Equal(0x1234, handler.Sender);
        // Releases both references, the one from QueryInterface and the one from creating the
        // wrapper.
        Marshal.Release(native);
        Marshal.Release(unknown);

        Assert.Equal(IUnknown.IID_Guid, ComUnknownMarshaller.Iid);
    }
}
