/*
 * Sequential poll descriptor passed to LibC.poll, whose Revents field receives the results.
 */
using System.Runtime.InteropServices;

namespace Avalonia.Controls.Linux.Interop;

[StructLayout(LayoutKind.Sequential)]
internal struct GPollFD
{
    public int Fd;
    public ushort Events;
    public ushort Revents;
}
