/*
 * Receives a GObject type's id, name pointer, and class and instance sizes.
 */
namespace Avalonia.Controls.Linux.Interop;

internal struct GTypeQuery
{
    public nint Type;
    public nint TypeName;
    public uint ClassSize;
    public uint InstanceSize;
}
