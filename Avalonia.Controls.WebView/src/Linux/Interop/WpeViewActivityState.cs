/*
 * Activity flags that are ORed together, so visible, focused and in a window gives 7.
 */
namespace Avalonia.Controls.Linux.Interop;

internal static class WpeViewActivityState
{
    public const uint Visible = 1 << 0;
    public const uint Focused = 1 << 1;
    public const uint InWindow = 1 << 2;
}
