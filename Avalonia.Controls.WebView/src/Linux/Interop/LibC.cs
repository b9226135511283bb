/*
 * Source-generated bindings to a few libc calls: poll over GPollFD arrays, creating an eventfd,
 * raw writes to and closing of descriptors, and setenv with UTF-8 strings.
 */
using System.Runtime.InteropServices;

namespace Avalonia.Controls.Linux.Interop;

internal static partial class LibC
{
    [LibraryImport("libc")]
    public static unsafe partial int poll(
        GPollFD* fds, nint nfds, int timeout);

    [LibraryImport("libc")]
    public static partial int eventfd(uint initval, int flags);

    [LibraryImport("libc")]
    public static unsafe partial nint write(int fd, void* buf, nint count);

    [LibraryImport("libc")]
    public static partial int close(int fd);

    /// <summary>
    /// A nonzero overwrite replaces an existing variable, and zero keeps it.
    /// </summary>
    [LibraryImport("libc", StringMarshalling = StringMarshalling.Utf8)]public static unsafe partial int setenv(string name, string value, int overwrite);
}
