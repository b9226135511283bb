namespace Avalonia.Media.TextFormatting;

/// <summary>
/// One shaped glyph: its index in the typeface, the text index of its cluster, its advance and its offset.
/// </summary>
public readonly record struct GlyphInfo(ushort GlyphIndex, int GlyphCluster, double GlyphAdvance, Vector GlyphOffset);
