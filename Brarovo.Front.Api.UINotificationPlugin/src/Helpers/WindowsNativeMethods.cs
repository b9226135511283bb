/*
 * Wraps user32 calls that list the windows of a process and set a window's owner.
 * EnumerateProcessWindowHandles walks every thread of the process and collects the top-level
 * windows that each thread owns. SetOwner writes the owner slot of a window so that it is tied to
 * a window of another process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Brarovo.Front.Api.UINotificationPlugin.Helpers
{
    /// <summary>
    /// user32 calls; off Windows they throw DllNotFoundException, which callers catch.
    /// </summary>
    internal static class WindowsNativeMethods
    {
        /// <summary>
        /// The window-long index that, for a top-level window, holds its owner rather than a child
        /// parent.
        /// </summary>
        private const int GWLP_HWNDPARENT = -8;

        /// <summary>
        /// Returning true from the callback tells user32 to go on enumerating.
        /// </summary>
        private delegate bool EnumThreadWindowsProc(nint hWnd, nint lParam);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool IsWindowVisible(nint hWnd);

        [DllImport("user32.dll")]
        public static extern nint GetTopWindow(nint hWnd);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool EnumThreadWindows(int threadId, EnumThreadWindowsProc callback, nint lParam);

        /// <summary>
        /// Binds the wide-character entry point under a shorter managed name.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtrW")]
        private static extern nint SetWindowLongPtr(nint hWnd, int index, nint newLong);

        public static IEnumerable<nint> EnumerateProcessWindowHandles(Process process)
        {
            // Filled by the callback during each synchronous EnumThreadWindows call, so the list
            // is complete before it is returned.
            var handles = new List<nint>();

            // Process.Threads is the set of threads read from the process; a thread with no
            // windows adds nothing.
            foreach (ProcessThread thread in process.Threads)
                EnumThreadWindows(thread.Id, (hWnd, _) => { handles.Add(hWnd); return true; }, IntPtr.Zero);

            return handles;
        }

        /// <summary>
        /// Makes the window owned by another process's window, so it stays above it.
        /// </summary>
        public static void SetOwner(nint hWnd, nint ownerHWnd) => SetWindowLongPtr(hWnd, GWLP_HWNDPARENT, ownerHWnd);
    }
}
