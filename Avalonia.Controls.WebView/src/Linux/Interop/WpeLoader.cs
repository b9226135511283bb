/*
 * Binds libwpe's loader. The init call selects a backend library by name, passed as UTF-8, and the
 * getter returns a native pointer to the loaded name.
 */
using System.Runtime.InteropServices;

namespace Avalonia.Controls.Linux.Interop;

internal static partial class WpeLoader
{
    [LibraryImport("libwpe-1.0.so.1")]
    public static partial nint wpe_loader_get_loaded_implementation_library_name();

    [LibraryImport("libwpe-1.0.so.1", StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial int wpe_loader_init(string implLibraryName);
}
