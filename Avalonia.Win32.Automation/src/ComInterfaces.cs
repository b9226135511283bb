/*
 * Declares eight castable companions, one for each provider interface, and each pairs its
 * interface with a static vtable struct. Because each is marked
 * DynamicInterfaceCastableImplementation, an IDynamicInterfaceCastable object can return it from
 * GetInterfaceImplementation, and the runtime then dispatches casts to the base interface through
 * it.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Avalonia.Win32.Automation.Interop;

[DynamicInterfaceCastableImplementation]
internal interface IRawElementProviderSimpleCastable : IRawElementProviderSimple
{
    /// <summary>
    /// FixedAddressValueType keeps this struct at one address the garbage collector never moves, so
    /// a pointer taken to it once stays valid for native callers.
    /// </summary>
    [FixedAddressValueType]
    public static readonly RawElementProviderSimpleVtable Vtable;
}

[DynamicInterfaceCastableImplementation]
internal interface IRawElementProviderFragmentRootCastable : IRawElementProviderFragmentRoot
{
    [FixedAddressValueType]
    public static readonly RawElementFragmentRootVtable Vtable;
}

[DynamicInterfaceCastableImplementation]
internal interface IGridItemProviderCastable : IGridItemProvider
{
    [FixedAddressValueType]
    public static readonly GridItemProviderVtable Vtable;
}

[DynamicInterfaceCastableImplementation]
internal interface IGridProviderCastable : IGridProvider
{
    [FixedAddressValueType]
    public static readonly GridProviderVtable Vtable;
}

[DynamicInterfaceCastableImplementation]
internal interface ISelectionProviderCastable : ISelectionProvider
{
    [FixedAddressValueType]
    public static readonly SelectionProviderVtable Vtable;
}

[DynamicInterfaceCastableImplementation]
internal interface ITableItemProviderCastable : ITableItemProvider
{
    [FixedAddressValueType]
    public static readonly TableItemProviderVtable Vtable;
}

[DynamicInterfaceCastableImplementation]
internal interface ITableProviderCastable : ITableProvider
{
    [FixedAddressValueType]
    public static readonly TableProviderVtable Vtable;
}

[DynamicInterfaceCastableImplementation]
internal interface ITextProviderCastable : ITextProvider
{
    /// <summary>
    /// The same fixed-address rule applies to each of these fields.
    /// </summary>
    [FixedAddressValueType]
    public static readonly TextProviderVtable Vtable;
}
