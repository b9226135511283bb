using System;
using System.Buffers;

namespace Avalonia.Media.TextFormatting;

/// <summary>
/// The glyphs shaped from a piece of text, in visual order. The glyph array is rented and returned on dispose.
/// </summary>
public sealed class ShapedBuffer : IDisposable
{
    private GlyphInfo[] _glyphInfos;

    public ShapedBuffer(ReadOnlyMemory<char> text, int bufferLength, IGlyphTypeface glyphTypeface, double fontRenderingEmSize,
        sbyte bidiLevel)
    {
        Text = text;
        Length = bufferLength;
        _glyphInfos = ArrayPool<GlyphInfo>.Shared.Rent(bufferLength);
        GlyphTypeface = glyphTypeface;
        FontRenderingEmSize = fontRenderingEmSize;
        BidiLevel = bidiLevel;
    }

    public ReadOnlyMemory<char> Text { get; }

    /// <summary>
    /// The number of glyphs; 0 once disposed.
    /// </summary>
    public int Length { get; private set; }

    public IGlyphTypeface GlyphTypeface { get; }

    public double FontRenderingEmSize { get; }

    public sbyte BidiLevel { get; }

    /// <summary>
    /// Even bidi levels run left to right, odd ones right to left.
    /// </summary>
    public bool IsLeftToRight => (BidiLevel & 1) == 0;

    public GlyphInfo this[int index]
    {
        get => _glyphInfos[CheckIndex(index)];
        set => _glyphInfos[CheckIndex(index)] = value;
    }

    public void Dispose()
    {
        if (_glyphInfos.Length == 0)
            return;
        ArrayPool<GlyphInfo>.Shared.Return(_glyphInfos);
        _glyphInfos = [];
        Length = 0;
    }

    // The rented array may be longer than the buffer, so the index is checked against Length.
    private int CheckIndex(int index) =>
        (uint)index < (uint)Length ? index : throw new ArgumentOutOfRangeException(nameof(index));
}
