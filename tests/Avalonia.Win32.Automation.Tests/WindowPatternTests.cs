/*
 * Checks that WindowProviderMarshaller's method table lets a native UI Automation caller reach a
 * managed IWindowProvider. WindowPatternComWrappers exposes a single interface entry built from
 * that table. CallAsNative queries for the pattern, calls slots 3 and 4 through raw function
 * pointers, and releases both references. FakeWindow records each call and can throw a given
 * exception.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Avalonia.Win32.Automation.Interop;
using Xunit;

namespace Avalonia.Win32.Automation.Tests;

internal sealed class FakeWindow(Exception? failure = null) : IWindowProvider
{
    /// <summary>
    /// Calls are appended in order, so one string shows both which methods ran and their sequence.
    /// </summary>
    public string Calls = "";

    public void SetVisualState(WindowVisualState state)
    {
        // The call is recorded before any throw, so a failing call still shows up.
        Calls += state + ";";
        if (failure != null)
            throw failure;
    }

    public void Close() => Calls += "Close;";
}

/// <summary>Hands managed objects to native callers with the part's window-pattern method table.</summary>
internal sealed unsafe class WindowPatternComWrappers : ComWrappers
{
    protected override ComInterfaceEntry* ComputeVtables(object obj, CreateComInterfaceFlags flags, out int count)
    {
        // Type-associated memory stays valid for the type's lifetime, which the runtime needs
        // because it keeps the entry pointer; a single entry gives count 1.
        var entry = (ComInterfaceEntry*)RuntimeHelpers.AllocateTypeAssociatedMemory(typeof(WindowPatternComWrappers), sizeof(ComInterfaceEntry));
        entry->IID = WindowProviderMarshaller.Iid;
        entry->Vtable = (nint)WindowProviderMarshaller.ManagedVirtualMethodTable;
        count = 1;
        return entry;
    }

    /// <summary>
    /// Only managed-to-native wrapping is used, so wrapping native objects is refused.
    /// </summary>
    protected override object CreateObject(nint externalComObject, CreateObjectFlags flags) => throw new NotSupportedException();
    protected override void ReleaseObjects(IEnumerable objects) { }
}

public class WindowPatternTests
{
    private static readonly WindowPatternComWrappers s_wrappers = new();

    /// <summary>What a native UI Automation client does: query the window pattern and call its slots.</summary>
    private static unsafe (int setState, int close) CallAsNative(IWindowProvider provider)
    {
        var unknown = s_wrappers.GetOrCreateComInterfaceForObject(provider, CreateComInterfaceFlags.None);
        var iid = new Guid("987df77b-db06-4d77-8f8a-86a9c3bb90b9");
        // QueryInterface for this IID is asserted to succeed on the wrapper before any slot is
        // called.
        Assert.Equal(0, Marshal.QueryInterface(unknown, in iid, out var pattern));
        var vtable = *(void***)pattern;
        // Slot 3 sets the visual state to Maximized and slot 4 closes; both use the
        // member-function calling convention and return an HRESULT.
        var setState = ((delegate* unmanaged[MemberFunction]<nint, WindowVisualState, int>)vtable[3])(pattern, WindowVisualState.Maximized);
        var close = ((delegate* unmanaged[MemberFunction]<nint, int>)vtable[4])(pattern);
        Marshal.Release(pattern);
        Marshal.Release(unknown);
        return (setState, close);
    }

    [Fact]
    public void Native_caller_reaches_SetVisualState_and_Close()
    {
        var window = new FakeWindow();
        Assert.Equal((0, 0), CallAsNative(window));
        Assert.Equal("Maximized;Close;", window.Calls);
    }

    [Fact]
    public void Exception_comes_back_as_its_HRESULT()
    {
        var window = new FakeWindow(new UnauthorizedAccessException());
        // UnauthorizedAccessException comes back as 0x80070005, while Close still runs afterwards
        // and returns 0.
        Assert.Equal((unchecked((int)0x80070005), 0), CallAsNative(window));
    }
}
