/*
 * Four-character pixel format codes for 32-bit ARGB and XRGB buffers.
 */
namespace Avalonia.Controls.Linux.Interop;

internal static class DrmFourcc
{
    public const uint Argb8888 = 0x34325241;
    public const uint Xrgb8888 = 0x34325258;
}
