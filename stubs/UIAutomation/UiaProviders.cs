// Stand-in for the UI Automation provider interfaces of Windows (UIAutomationCore) that the window
// pattern and the castable provider interfaces name: the window pattern's two called methods and
// its visual-state enum; the other providers are named only, so they stay empty.
namespace Avalonia.Win32.Automation.Interop
{
    internal enum WindowVisualState
    {
        Normal = 0,
        Maximized = 1,
        Minimized = 2,
    }

    internal interface IWindowProvider
    {
        void SetVisualState(WindowVisualState state);
        void Close();
    }

    internal interface IRawElementProviderSimple { }
    internal interface IRawElementProviderFragmentRoot { }
    internal interface IGridItemProvider { }
    internal interface IGridProvider { }
    internal interface ISelectionProvider { }
    internal interface ITableItemProvider { }
    internal interface ITableProvider { }
    internal interface ITextProvider { }
}
