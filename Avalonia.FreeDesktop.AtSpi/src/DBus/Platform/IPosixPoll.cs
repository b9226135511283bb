using System;

namespace Avalonia.DBus.Platform;

/// <summary>
/// Platform-specific poll/pipe/io operations for D-Bus main loop.
/// </summary>
internal interface IPosixPoll
{
    /// <summary>
    /// Performs poll() on an array of PollFd structures.
    /// </summary>
    unsafe int Poll(PollFd* fds, int nfds);

    /// <summary>
    /// Creates a pipe, returning read and write fds.
    /// </summary>
    int CreatePipe(out int readFd, out int writeFd);

    /// <summary>
    /// Reads from a file descriptor.
    /// </summary>
    unsafe long Read(int fd, void* buf, nint count);

    /// <summary>
    /// Writes to a file descriptor.
    /// </summary>
    unsafe long Write(int fd, void* buf, nint count);

    /// <summary>
    /// Closes a file descriptor.
    /// </summary>
    int Close(int fd);

    /// <summary>
    /// Returns the EINTR errno value for this platform.
    /// </summary>
    int Eintr { get; }

    /// <summary>
    /// Returns the EAGAIN errno value for this platform.
    /// </summary>
    int Eagain { get; }

    /// <summary>
    /// Returns the POLLERR | POLLHUP | POLLNVAL mask for this platform.
    /// </summary>
    PollEvents PollErrorMask { get; }
}
