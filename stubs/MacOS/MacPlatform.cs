// Stand-in for the macOS platform services of Avalonia.Native: system appearance settings, the display-link
// render timer (a thread timer at 60 Hz), app-sleep inhibition, a window with its NSView and
// NSWindow pointers, and a Metal drawing session.
using System;
using System.Threading;
using Avalonia.Native.Interop;
using MicroCom.Runtime;

namespace MacOS.Stubs
{
    internal sealed class MacPlatformSettings(AvnPlatformThemeVariant theme, uint accentColor) : NativeObject, IAvnPlatformSettings
    {
        private IAvnActionCallback _colorsChanged;

        public AvnPlatformThemeVariant PlatformTheme { get; private set; } = theme;

        public uint AccentColor { get; private set; } = accentColor;

        public void RegisterColorsChange(IAvnActionCallback callback) => _colorsChanged = MicroComRuntime.CloneReference(callback);

        /// <summary>The user changes the system appearance.</summary>
        public void ChangeColors(AvnPlatformThemeVariant theme, uint accentColor)
        {
            PlatformTheme = theme;
            AccentColor = accentColor;
            _colorsChanged?.Run();
        }
    }

    internal sealed class MacRenderTimer : NativeObject, IAvnPlatformRenderTimer
    {
        private IAvnActionCallback _tick;
        private Timer _timer;

        public int RegisterTick(IAvnActionCallback callback)
        {
            _tick = MicroComRuntime.CloneReference(callback);
            return 0;
        }

        /// <summary>
        /// A 16 ms period gives about 62.5 ticks a second on any screen, not the display's refresh
        /// rate.
        /// </summary>
        public void Start() => _timer ??= new Timer(_ => _tick?.Run(), null, 0, 16);

        public void Stop()
        {
            _timer?.Dispose();
            _timer = null;
        }

        /// <summary>Ticks come from a thread-pool thread.</summary>
        public int RunsInBackground() => 1;
    }

    internal sealed class MacBehaviorInhibition : NativeObject, IAvnPlatformBehaviorInhibition
    {
        public bool AppSleepInhibited { get; private set; }

        public string Reason { get; private set; }

        public void SetInhibitAppSleep(int inhibitAppSleep, string reason)
        {
            // Only records the request; no system sleep assertion is taken.
            AppSleepInhibited = inhibitAppSleep != 0;
            Reason = reason;
        }
    }

    internal class MacView(IntPtr nsView) : NativeObject, IAvnTopLevel
    {
        public IntPtr ObtainNSViewHandle() => nsView;

        /// <summary>
        /// Returns the same pointer without a retain, unlike Avalonia.Native, which hands back a
        /// retained NSView that the caller must release.
        /// </summary>
        public IntPtr ObtainNSViewHandleRetained() => nsView;
    }

    internal sealed class MacWindow(IntPtr nsView, IntPtr nsWindow) : MacView(nsView), IAvnWindowBase
    {
        public IntPtr ObtainNSWindowHandle() => nsWindow;

        public IntPtr ObtainNSWindowHandleRetained() => nsWindow;
    }

    internal sealed class MacMetalRenderingSession : NativeObject, IAvnMetalRenderingSession
    {
        private sealed class VTable : MicroComVtblBase
        {
            public static IntPtr Create() => new VTable().CreateVTable();
        }

#pragma warning disable CA2255 // the session's table is registered before any session crosses
        [System.Runtime.CompilerServices.ModuleInitializer]
#pragma warning restore CA2255
        internal static void Register() => MicroComRuntime.RegisterVTable(typeof(IAvnMetalRenderingSession), VTable.Create());
    }
}
