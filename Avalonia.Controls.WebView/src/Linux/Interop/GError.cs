/*
 * Mirrors a GLib error record: domain, code and a native message pointer.
 */
namespace Avalonia.Controls.Linux.Interop;

internal struct GError()
{
    public uint Domain;
    public int Code;
    public nint Message;
}
