// Stand-in for the framework's glyph typeface: the font a shaped buffer's glyphs come from.
namespace Avalonia.Media
{
    public interface IGlyphTypeface
    {
    }
}
