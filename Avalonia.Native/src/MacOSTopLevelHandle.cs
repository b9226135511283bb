/*
 * Wraps a native top-level object as a platform handle. The constructor used decides whether
 * Handle holds the NSView or the NSWindow pointer. Handle is read once at construction, while the
 * other properties query the native object on each access.
 */
using System;
using Avalonia.Native.Interop;
using Avalonia.Platform;

namespace Avalonia.Native
{
    internal class MacOSTopLevelHandle : IPlatformHandle, IMacOSTopLevelPlatformHandle
    {
        internal MacOSTopLevelHandle(IAvnTopLevel native)
        {
            Native = native;
            HandleDescriptor = "NSView";
            Handle = NSView;
        }

        /// <summary>
        /// Native accepts IAvnWindowBase, so that type must convert to IAvnTopLevel.
        /// </summary>
        internal MacOSTopLevelHandle(IAvnWindowBase native)
        {
            Native = native;
            HandleDescriptor = "NSWindow";
            Handle = NSWindow;
        }

        internal IAvnTopLevel Native { get; }

        public IntPtr Handle { get; }

        public string HandleDescriptor { get; }

        public IntPtr NSView => Native.ObtainNSViewHandle();

        public IntPtr GetNSViewRetained() => Native.ObtainNSViewHandleRetained();

        /// <summary>
        /// Yields IntPtr.Zero when Native is not an IAvnWindowBase, as with the NSView constructor.
        /// </summary>
        public IntPtr NSWindow => (Native as IAvnWindowBase)?.ObtainNSWindowHandle() ?? IntPtr.Zero;

        public IntPtr GetNSWindowRetained() => (Native as IAvnWindowBase)?.ObtainNSWindowHandleRetained() ?? IntPtr.Zero;
    }
}
