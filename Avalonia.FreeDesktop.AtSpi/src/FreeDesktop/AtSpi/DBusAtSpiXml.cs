/*
 * AT-SPI enums and the server-side interfaces for the org.a11y.atspi D-Bus interfaces, each C#
 * interface listing the properties and methods of one AT-SPI interface. Properties are plain C#
 * properties, while methods return ValueTask so an implementation can answer synchronously without
 * allocating or await real work. Coordinate kinds, roles, granularities and other enumerated
 * arguments are passed as raw UInt32, so the enums here are cast to and from those numbers. Most
 * interfaces expose a UInt32 Version, and Application.Id and Value.CurrentValue are the only
 * settable properties.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Avalonia.DBus;

namespace Avalonia.FreeDesktop.AtSpi
{
    /// <summary>
    /// Passed as the UInt32 coordType argument of Component, Image and Text methods; for example 1
    /// asks for coordinates relative to the containing window rather than the screen.
    /// </summary>
    internal enum AtSpiCoordType : UInt32
    {
        Screen = 0,
        Window = 1,
        Parent = 2,
    }
}

namespace Avalonia.FreeDesktop.AtSpi.DBusXml
{
    /// <summary>
    /// Bit flags that may be combined: KeyPress | KeyRelease = 3.
    /// </summary>
    [Flags]
    internal enum AtSpiEventTypeMask : UInt32
    {
        KeyPress = 1 << 0,
        KeyRelease = 1 << 1,
    }

    /// <summary>
    /// Bit flags for keyboard modifiers; for example Shift | Control = 1 | 4 = 5.
    /// </summary>
    [Flags]
    internal enum AtSpiModifierMask : UInt32
    {
        Shift = 1 << 0,
        Lock = 1 << 1,
        Control = 1 << 2,
        Mod1 = 1 << 3,
        Mod2 = 1 << 4,
        Mod3 = 1 << 5,
        Mod4 = 1 << 6,
        Mod5 = 1 << 7,
    }



    /// <summary>
    /// Core interface every exposed object implements; children, parent and application are
    /// returned as object references rather than live objects.
    /// </summary>
    internal interface IOrgA11yAtspiAccessible
    {
        UInt32 Version { get; }
        String Name { get; }
        String Description { get; }
        AtSpiObjectReference Parent { get; }
        Int32 ChildCount { get; }
        String Locale { get; }
        String AccessibleId { get; }
        /// <summary>
        /// Nullable, unlike the other string properties, so implementations may return null and
        /// callers must handle it.
        /// </summary>
        String? HelpText { get; }
        ValueTask<AtSpiObjectReference> GetChildAtIndexAsync(Int32 index);
        ValueTask<List<AtSpiObjectReference>> GetChildrenAsync();
        ValueTask<Int32> GetIndexInParentAsync();
        /// <summary>
        /// Relation set and attribute set results are nullable, so implementations may return null
        /// instead of an empty value.
        /// </summary>
        ValueTask<List<AtSpiRelationEntry>?> GetRelationSetAsync();
        ValueTask<UInt32> GetRoleAsync();
        ValueTask<String> GetRoleNameAsync();
        ValueTask<String> GetLocalizedRoleNameAsync();
        /// <summary>
        /// State is returned as a list of UInt32 words forming a bit set rather than as a single
        /// value.
        /// </summary>
        ValueTask<List<UInt32>> GetStateAsync();
        ValueTask<AtSpiAttributeSet?> GetAttributesAsync();
        ValueTask<AtSpiObjectReference> GetApplicationAsync();
        ValueTask<List<String>> GetInterfacesAsync();
    }

    /// <summary>
    /// Actions are addressed by index from 0 up to NActions − 1; DoActionAsync reports through its
    /// Boolean result whether the action ran.
    /// </summary>
    internal interface IOrgA11yAtspiAction
    {
        UInt32 Version { get; }
        Int32 NActions { get; }
        ValueTask<String> GetDescriptionAsync(Int32 index);
        ValueTask<String> GetNameAsync(Int32 index);
        ValueTask<String> GetLocalizedNameAsync(Int32 index);
        ValueTask<String> GetKeyBindingAsync(Int32 index);
        ValueTask<List<AtSpiAction>> GetActionsAsync();
        ValueTask<bool> DoActionAsync(Int32 index);
    }

    /// <summary>
    /// Application uses a String Version and a separate UInt32 InterfaceVersion, unlike the other
    /// interfaces here.
    /// </summary>
    internal interface IOrgA11yAtspiApplication
    {
        String ToolkitName { get; }
        String Version { get; }
        String ToolkitVersion { get; }
        String AtspiVersion { get; }
        UInt32 InterfaceVersion { get; }
        /// <summary>
        /// Settable, so the value can be assigned from outside rather than fixed by the
        /// implementation.
        /// </summary>
        Int32 Id { get; set; }
        ValueTask<String> GetLocaleAsync(UInt32 lctype);
        ValueTask<String> GetApplicationBusAddressAsync();
    }

    internal interface IOrgA11yAtspiCache
    {
        UInt32 Version { get; }
        ValueTask<List<AtSpiAccessibleCacheItem>> GetItemsAsync();
    }

    /// <summary>
    /// Matching methods take sort order and tree mode as raw UInt32; count limits how many
    /// references are returned and traverse controls whether descendants are searched.
    /// </summary>
    internal interface IOrgA11yAtspiCollection
    {
        UInt32 Version { get; }
        ValueTask<List<AtSpiObjectReference>> GetMatchesAsync(AtSpiMatchRule rule, UInt32 sortby, Int32 count, Boolean traverse);
        ValueTask<List<AtSpiObjectReference>> GetMatchesToAsync(DBusObjectPath currentObject, AtSpiMatchRule rule, UInt32 sortby, UInt32 tree, Boolean limitScope, Int32 count, Boolean traverse);
        ValueTask<List<AtSpiObjectReference>> GetMatchesFromAsync(DBusObjectPath currentObject, AtSpiMatchRule rule, UInt32 sortby, UInt32 tree, Int32 count, Boolean traverse);
        ValueTask<AtSpiObjectReference> GetActiveDescendantAsync();
    }

    /// <summary>
    /// Geometry queries take coordType as an AtSpiCoordType number; tuple results are (x, y) for
    /// positions and (width, height) for sizes.
    /// </summary>
    internal interface IOrgA11yAtspiComponent
    {
        UInt32 Version { get; }
        ValueTask<Boolean> ContainsAsync(Int32 x, Int32 y, UInt32 coordType);
        ValueTask<AtSpiObjectReference> GetAccessibleAtPointAsync(Int32 x, Int32 y, UInt32 coordType);
        ValueTask<AtSpiRect> GetExtentsAsync(UInt32 coordType);
        ValueTask<(Int32, Int32)> GetPositionAsync(UInt32 coordType);
        ValueTask<(Int32, Int32)> GetSizeAsync();
        ValueTask<UInt32> GetLayerAsync();
        /// <summary>
        /// Int16 matches the 16-bit signed type the AT-SPI method returns.
        /// </summary>
        ValueTask<Int16> GetMDIZOrderAsync();
        ValueTask<Boolean> GrabFocusAsync();
        ValueTask<Double> GetAlphaAsync();
        ValueTask<Boolean> SetExtentsAsync(Int32 x, Int32 y, Int32 width, Int32 height, UInt32 coordType);
        ValueTask<Boolean> SetPositionAsync(Int32 x, Int32 y, UInt32 coordType);
        ValueTask<Boolean> SetSizeAsync(Int32 width, Int32 height);
        ValueTask<Boolean> ScrollToAsync(UInt32 type);
        ValueTask<Boolean> ScrollToPointAsync(UInt32 coordType, Int32 x, Int32 y);
    }

    /// <summary>
    /// Offsets are character positions within the text; CopyTextAsync returns no result, whereas
    /// the other edits report success as a Boolean.
    /// </summary>
    internal interface IOrgA11yAtspiEditableText
    {
        UInt32 Version { get; }
        ValueTask<Boolean> SetTextContentsAsync(String newContents);
        ValueTask<Boolean> InsertTextAsync(Int32 position, String text, Int32 length);
        ValueTask CopyTextAsync(Int32 startPos, Int32 endPos);
        ValueTask<Boolean> CutTextAsync(Int32 startPos, Int32 endPos);
        ValueTask<Boolean> DeleteTextAsync(Int32 startPos, Int32 endPos);
        ValueTask<Boolean> PasteTextAsync(Int32 position);
    }

    /// <summary>
    /// Carries only a Version, because AT-SPI events are sent as signals rather than as methods.
    /// </summary>
    internal interface IOrgA11yAtspiEventObject
    {
        UInt32 Version { get; }
    }

    internal interface IOrgA11yAtspiImage
    {
        UInt32 Version { get; }
        String ImageDescription { get; }
        String ImageLocale { get; }
        ValueTask<AtSpiRect> GetImageExtentsAsync(UInt32 coordType);
        ValueTask<(Int32, Int32)> GetImagePositionAsync(UInt32 coordType);
        ValueTask<(Int32, Int32)> GetImageSizeAsync();
    }

    /// <summary>
    /// Indices with the selectedChild prefix count only selected children, while childIndex counts
    /// all children, so DeselectSelectedChildAsync and DeselectChildAsync address different index
    /// spaces.
    /// </summary>
    internal interface IOrgA11yAtspiSelection
    {
        UInt32 Version { get; }
        Int32 NSelectedChildren { get; }
        ValueTask<AtSpiObjectReference> GetSelectedChildAsync(Int32 selectedChildIndex);
        ValueTask<Boolean> SelectChildAsync(Int32 childIndex);
        ValueTask<Boolean> DeselectSelectedChildAsync(Int32 selectedChildIndex);
        ValueTask<Boolean> IsChildSelectedAsync(Int32 childIndex);
        ValueTask<Boolean> SelectAllAsync();
        ValueTask<Boolean> ClearSelectionAsync();
        ValueTask<Boolean> DeselectChildAsync(Int32 childIndex);
    }

    /// <summary>
    /// Tuple results of the form (String, Int32, Int32) return the text together with its start and
    /// end offsets.
    /// </summary>
    internal interface IOrgA11yAtspiText
    {
        UInt32 Version { get; }
        Int32 CharacterCount { get; }
        Int32 CaretOffset { get; }
        ValueTask<(String, Int32, Int32)> GetStringAtOffsetAsync(Int32 offset, UInt32 granularity);
        ValueTask<String> GetTextAsync(Int32 startOffset, Int32 endOffset);
        ValueTask<Boolean> SetCaretOffsetAsync(Int32 offset);
        ValueTask<(String, Int32, Int32)> GetTextBeforeOffsetAsync(Int32 offset, UInt32 type);
        ValueTask<(String, Int32, Int32)> GetTextAtOffsetAsync(Int32 offset, UInt32 type);
        ValueTask<(String, Int32, Int32)> GetTextAfterOffsetAsync(Int32 offset, UInt32 type);
        ValueTask<Int32> GetCharacterAtOffsetAsync(Int32 offset);
        ValueTask<String> GetAttributeValueAsync(Int32 offset, String attributeName);
        /// <summary>
        /// Unlike GetDefaultAttributesAsync, the attribute set inside this tuple is non-nullable,
        /// so an implementation must supply a set here.
        /// </summary>
        ValueTask<(AtSpiAttributeSet, Int32, Int32)> GetAttributesAsync(Int32 offset);
        ValueTask<AtSpiAttributeSet?> GetDefaultAttributesAsync();
        /// <summary>
        /// Four-integer tuples return x, y, width and height in the requested coordinate type.
        /// </summary>
        ValueTask<(Int32, Int32, Int32, Int32)> GetCharacterExtentsAsync(Int32 offset, UInt32 coordType);
        ValueTask<Int32> GetOffsetAtPointAsync(Int32 x, Int32 y, UInt32 coordType);
        ValueTask<Int32> GetNSelectionsAsync();
        ValueTask<(Int32, Int32)> GetSelectionAsync(Int32 selectionNum);
        ValueTask<Boolean> AddSelectionAsync(Int32 startOffset, Int32 endOffset);
        ValueTask<Boolean> RemoveSelectionAsync(Int32 selectionNum);
        ValueTask<Boolean> SetSelectionAsync(Int32 selectionNum, Int32 startOffset, Int32 endOffset);
        ValueTask<(Int32, Int32, Int32, Int32)> GetRangeExtentsAsync(Int32 startOffset, Int32 endOffset, UInt32 coordType);
        /// <summary>
        /// Clip types are raw UInt32 values controlling how ranges that only partly overlap the
        /// rectangle are treated.
        /// </summary>
        ValueTask<List<AtSpiTextRange>> GetBoundedRangesAsync(Int32 x, Int32 y, Int32 width, Int32 height, UInt32 coordType, UInt32 xClipType, UInt32 yClipType);
        ValueTask<(AtSpiAttributeSet, Int32, Int32)> GetAttributeRunAsync(Int32 offset, Boolean includeDefaults);
        ValueTask<AtSpiAttributeSet?> GetDefaultAttributeSetAsync();
        ValueTask<Boolean> ScrollSubstringToAsync(Int32 startOffset, Int32 endOffset, UInt32 type);
        ValueTask<Boolean> ScrollSubstringToPointAsync(Int32 startOffset, Int32 endOffset, UInt32 coordType, Int32 x, Int32 y);
    }

    /// <summary>
    /// CurrentValue is settable, so assistive tools can change the value, not just read it.
    /// </summary>
    internal interface IOrgA11yAtspiValue
    {
        UInt32 Version { get; }
        Double MinimumValue { get; }
        Double MaximumValue { get; }
        Double MinimumIncrement { get; }
        Double CurrentValue { get; set; }
        String Text { get; }
    }
}
