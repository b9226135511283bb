using System;
using System.Runtime.InteropServices;

namespace Avalonia.DBus.Platform;

/// <summary>
/// One entry of the array passed to poll(): the C struct pollfd, an int fd followed by two shorts.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct PollFd
{
    public int Fd;
    public PollEvents Events;
    public PollEvents REvents;
}

/// <summary>
/// The poll() event bits as Linux numbers them.
/// </summary>
[Flags]
internal enum PollEvents : short
{
    None = 0,
    POLLIN = 0x001,
    POLLPRI = 0x002,
    POLLOUT = 0x004,
    POLLERR = 0x008,
    POLLHUP = 0x010,
    POLLNVAL = 0x020,
}
