/*
 * Holds an accessible text field in memory for the tests to serve or dispatch to. It implements
 * the Text, EditableText, Value, Accessible and Cache interfaces over one string, a caret offset
 * and a current value. InsertTextAsync changes Content and the text readers slice it, so reads
 * that follow an insert see the shifted text. Relations and Items are plain lists that a test
 * fills before use. Members the tests do not call throw NotImplementedException, and
 * GetChildAtIndexAsync throws ArgumentOutOfRangeException for every index.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Avalonia.DBus;
using Avalonia.FreeDesktop.AtSpi.DBusXml;

namespace Avalonia.FreeDesktop.AtSpi.Tests;

/// <summary>
/// A served accessible text field: real text, caret and value state, no children; the members no test reaches throw.
/// </summary>
internal sealed class FakeAccessible : IOrgA11yAtspiText, IOrgA11yAtspiEditableText, IOrgA11yAtspiValue, IOrgA11yAtspiAccessible, IOrgA11yAtspiCache
{
    /// <summary>
    /// A public field, so tests read and compare it directly. It starts as "hello", five
    /// characters.
    /// </summary>
    public string Content = "hello";
    /// <summary>
    /// These start empty unless a test fills them, and GetRelationSetAsync and GetItemsAsync hand
    /// out these same list instances.
    /// </summary>
    public List<AtSpiRelationEntry> Relations = new();
    public List<AtSpiAccessibleCacheItem> Items = new();

    public uint Version => 2;
    /// <summary>
    /// Derived from Content, so an insert raises the count: "hello" gives 5 and "&gt;hello" gives
    /// 6.
    /// </summary>
    public int CharacterCount => Content.Length;
    /// <summary>
    /// Starts at 1, and both the bus Set and TrySetProperty leave it there because the property is
    /// refused as read-only.
    /// </summary>
    public int CaretOffset { get; set; } = 1;

    public ValueTask<bool> InsertTextAsync(int position, string text, int length)
    {
        // Only the first length characters of text are inserted: (2, "XYZ", 2) turns "hello" into
        // "heXYllo". A length longer than text, or a position past the end of Content, throws
        // ArgumentOutOfRangeException.
        Content = Content.Insert(position, text.Substring(0, length));
        return ValueTask.FromResult(true);
    }

    /// <summary>
    /// A negative end offset means up to the end of Content, so (1, -1) on "hello" gives "ello".
    /// Other out-of-range offsets throw from the range slice.
    /// </summary>
    public ValueTask<string> GetTextAsync(int startOffset, int endOffset) => ValueTask.FromResult(Content[startOffset..(endOffset < 0 ? Content.Length : endOffset)]);
    /// <summary>
    /// Returns the one character at offset with its start and end, whatever the type argument:
    /// offset 1 on "hello" gives ("e", 1, 2).
    /// </summary>
    public ValueTask<(string, int, int)> GetTextAtOffsetAsync(int offset, uint type) => ValueTask.FromResult((Content[offset..(offset + 1)], offset, offset + 1));
    /// <summary>
    /// Returns the Relations list itself, so entries added later show up in later replies.
    /// </summary>
    public ValueTask<List<AtSpiRelationEntry>?> GetRelationSetAsync() => ValueTask.FromResult<List<AtSpiRelationEntry>?>(Relations);
    public ValueTask<List<AtSpiAccessibleCacheItem>> GetItemsAsync() => ValueTask.FromResult(Items);

    public double MinimumValue => 0;
    public double MaximumValue => 1;
    public double MinimumIncrement => 0.1;
    /// <summary>
    /// Defaults to 0 and is the one Value property that a bus Set reaches.
    /// </summary>
    public double CurrentValue { get; set; }
    /// <summary>
    /// Formats CurrentValue with double.ToString, which uses the current culture.
    /// </summary>
    public string Text => CurrentValue.ToString();

    public string Name => "field";
    public string Description => "";
    /// <summary>
    /// Builds a new reference on each read, so tests compare it with Assert.Equal.
    /// </summary>
    public AtSpiObjectReference Parent => new(":1.0", new DBusObjectPath("/org/a11y/atspi/null"));
    public int ChildCount => 0;
    public string Locale => "C";
    public string AccessibleId => "f1";
    public string? HelpText => null;

    public ValueTask<(string, int, int)> GetStringAtOffsetAsync(int offset, uint granularity) => throw new NotImplementedException();
    public ValueTask<bool> SetCaretOffsetAsync(int offset) => throw new NotImplementedException();
    public ValueTask<(string, int, int)> GetTextBeforeOffsetAsync(int offset, uint type) => throw new NotImplementedException();
    public ValueTask<(string, int, int)> GetTextAfterOffsetAsync(int offset, uint type) => throw new NotImplementedException();
    public ValueTask<int> GetCharacterAtOffsetAsync(int offset) => throw new NotImplementedException();
    public ValueTask<string> GetAttributeValueAsync(int offset, string attributeName) => throw new NotImplementedException();
    public ValueTask<(AtSpiAttributeSet, int, int)> GetAttributesAsync(int offset) => throw new NotImplementedException();
    public ValueTask<AtSpiAttributeSet?> GetDefaultAttributesAsync() => throw new NotImplementedException();
    public ValueTask<(int, int, int, int)> GetCharacterExtentsAsync(int offset, uint coordType) => throw new NotImplementedException();
    public ValueTask<int> GetOffsetAtPointAsync(int x, int y, uint coordType) => throw new NotImplementedException();
    /// <summary>
    /// HandlerTests expects this exception to escape the Text dispatcher as itself.
    /// </summary>
    public ValueTask<int> GetNSelectionsAsync() => throw new NotImplementedException();
    public ValueTask<(int, int)> GetSelectionAsync(int selectionNum) => throw new NotImplementedException();
    public ValueTask<bool> AddSelectionAsync(int startOffset, int endOffset) => throw new NotImplementedException();
    public ValueTask<bool> RemoveSelectionAsync(int selectionNum) => throw new NotImplementedException();
    public ValueTask<bool> SetSelectionAsync(int selectionNum, int startOffset, int endOffset) => throw new NotImplementedException();
    public ValueTask<(int, int, int, int)> GetRangeExtentsAsync(int startOffset, int endOffset, uint coordType) => throw new NotImplementedException();
    public ValueTask<List<AtSpiTextRange>> GetBoundedRangesAsync(int x, int y, int width, int height, uint coordType, uint xClipType, uint yClipType) => throw new NotImplementedException();
    public ValueTask<(AtSpiAttributeSet, int, int)> GetAttributeRunAsync(int offset, bool includeDefaults) => throw new NotImplementedException();
    public ValueTask<AtSpiAttributeSet?> GetDefaultAttributeSetAsync() => throw new NotImplementedException();
    public ValueTask<bool> ScrollSubstringToAsync(int startOffset, int endOffset, uint type) => throw new NotImplementedException();
    public ValueTask<bool> ScrollSubstringToPointAsync(int startOffset, int endOffset, uint coordType, int x, int y) => throw new NotImplementedException();
    public ValueTask<bool> SetTextContentsAsync(string newContents) => throw new NotImplementedException();
    public ValueTask CopyTextAsync(int startPos, int endPos) => throw new NotImplementedException();
    public ValueTask<bool> CutTextAsync(int startPos, int endPos) => throw new NotImplementedException();
    public ValueTask<bool> DeleteTextAsync(int startPos, int endPos) => throw new NotImplementedException();
    public ValueTask<bool> PasteTextAsync(int position) => throw new NotImplementedException();
    /// <summary>
    /// Throws for every index, because the field has no children. The message "no child " plus the
    /// index reaches a bus caller in the error reply.
    /// </summary>
    public ValueTask<AtSpiObjectReference> GetChildAtIndexAsync(int index) => throw new ArgumentOutOfRangeException(nameof(index), "no child " + index);
    public ValueTask<List<AtSpiObjectReference>> GetChildrenAsync() => throw new NotImplementedException();
    public ValueTask<int> GetIndexInParentAsync() => throw new NotImplementedException();
    public ValueTask<uint> GetRoleAsync() => throw new NotImplementedException();
    public ValueTask<string> GetRoleNameAsync() => throw new NotImplementedException();
    public ValueTask<string> GetLocalizedRoleNameAsync() => throw new NotImplementedException();
    public ValueTask<List<uint>> GetStateAsync() => throw new NotImplementedException();
    public ValueTask<AtSpiAttributeSet?> GetAttributesAsync() => throw new NotImplementedException();
    public ValueTask<AtSpiObjectReference> GetApplicationAsync() => throw new NotImplementedException();
    public ValueTask<List<string>> GetInterfacesAsync() => throw new NotImplementedException();
}
