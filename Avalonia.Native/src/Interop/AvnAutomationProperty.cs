/*
 * Names which automation property a value belongs to; each member's prefix gives the peer or
 * provider that owns the property, and zero is the default.
 */
using MicroCom.Runtime;
using Avalonia.Native.Interop;

namespace Avalonia.Native.Interop
{
    internal enum AvnAutomationProperty
    {
        AutomationPeer_AutomationId = 0,
        AutomationPeer_BoundingRectangle = 1,
        AutomationPeer_ClassName = 2,
        AutomationPeer_Name = 3,
        RangeValueProvider_Value = 4,
        ValueProvider_Value = 5,
        ToggleProvider_ToggleState = 6,
        ExpandCollapseProvider_ExpandCollapseState = 7,
        SelectionItemProvider_IsSelected = 8,
        SelectionProvider_Selection = 9,
    }
}
