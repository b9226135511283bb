namespace Avalonia.Media.TextFormatting;

/// <summary>
/// A run of text source characters on a line.
/// </summary>
public abstract class TextRun
{
    /// <summary>
    /// The number of text source characters the run covers.
    /// </summary>
    public virtual int Length => 0;
}
