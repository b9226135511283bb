using System;

namespace Avalonia.Media.TextFormatting;

/// <summary>
/// A text run with its shaped glyphs. Disposing it releases the shaped buffer.
/// </summary>
public sealed class ShapedTextRun : DrawableTextRun, IDisposable
{
    public ShapedTextRun(ShapedBuffer shapedBuffer, TextRunProperties properties)
    {
        ShapedBuffer = shapedBuffer;
        Properties = properties;
    }

    public ShapedBuffer ShapedBuffer { get; }

    public TextRunProperties Properties { get; }

    /// <summary>
    /// Whether letter spacing was added to the glyph advances per cluster.
    /// </summary>
    public bool HasClusterTracking { get; init; }

    /// <summary>
    /// Whether the spacing after the run's last spaceable cluster was taken off again.
    /// </summary>
    public bool TerminalTrackingRemoved { get; init; }

    public override int Length => ShapedBuffer.Text.Length;

    /// <summary>
    /// The width is the sum of the glyph advances; the height is the em size.
    /// </summary>
    public override Size Size
    {
        get
        {
            double width = 0;
            for (var i = 0; i < ShapedBuffer.Length; i++)
                width += ShapedBuffer[i].GlyphAdvance;
            return new Size(width, ShapedBuffer.FontRenderingEmSize);
        }
    }

    public void Dispose() => ShapedBuffer.Dispose();
}
