/*
 * Table of native callbacks, one for each export kind. The two reserved slots pad out the native
 * layout.
 */
namespace Avalonia.Controls.Linux.Interop;

internal struct WpeViewBackendExportableFdoClient
{
    public nint ExportBufferResource;
    public nint ExportDmabufResource;
    public nint ExportShmBuffer;
    public nint Reserved0;
    public nint Reserved1;
}
