/*
 * Pointer button state bits 8 to 10, which sit above WpeInputModifier's bits 0 to 3.
 */
namespace Avalonia.Controls.Linux.Interop;

internal static class WpePlatformModifier
{
    public const uint PointerButton1 = 1 << 8;
    public const uint PointerButton2 = 1 << 9;
    public const uint PointerButton3 = 1 << 10;
}
