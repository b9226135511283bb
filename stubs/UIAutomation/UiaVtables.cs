// Stand-in for the method-table structs of the UI Automation provider interfaces that the castable
// interfaces pin (ComInterfaces.cs). Nothing reads or fills them, so they are declared empty.
namespace Avalonia.Win32.Automation.Interop
{
    internal struct RawElementProviderSimpleVtable { }
    internal struct RawElementFragmentRootVtable { }
    internal struct GridItemProviderVtable { }
    internal struct GridProviderVtable { }
    internal struct SelectionProviderVtable { }
    internal struct TableItemProviderVtable { }
    internal struct TableProviderVtable { }
    internal struct TextProviderVtable { }
}
