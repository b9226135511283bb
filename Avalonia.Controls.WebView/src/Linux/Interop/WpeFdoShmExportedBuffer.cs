/*
 * Pairs two native handles for a buffer exported through shared memory.
 */
namespace Avalonia.Controls.Linux.Interop;

internal struct WpeFdoShmExportedBuffer
{
    public nint Resource;
    public nint ShmBuffer;
}
