namespace Avalonia.Media.TextFormatting;

/// <summary>
/// The formatting of a text run.
/// </summary>
public class TextRunProperties
{
    /// <summary>
    /// Extra space after each spaceable character, or null for none.
    /// </summary>
    public double? LetterSpacing { get; init; }
}
