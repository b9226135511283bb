/*
 * Binds libdbus's dbus_free through P/Invoke, so managed code can release memory that libdbus
 * allocated.
 */
using System.Runtime.InteropServices;

namespace Avalonia.DBus;

internal static class NativeMethods
{
    [DllImport("libdbus-1.so.3", EntryPoint = "dbus_free", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void dbus_free(void* memory);
}
