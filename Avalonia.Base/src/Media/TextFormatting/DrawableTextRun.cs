namespace Avalonia.Media.TextFormatting;

/// <summary>
/// A text run that takes up room when drawn.
/// </summary>
public abstract class DrawableTextRun : TextRun
{
    public abstract Size Size { get; }
}
