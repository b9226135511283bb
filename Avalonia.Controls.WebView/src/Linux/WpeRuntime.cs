/*
 * Detects which WPE WebKit embedding APIs the installed libraries expose, and fixes one API per
 * process. It also owns the single headless WPEPlatform display that all views share. The probe
 * runs lazily once, ResolveApi locks the chosen API on its first successful call, and
 * GetPlatformDisplay creates and connects the display on its first call. Later calls must agree
 * with the locked API or rendering mode, or they throw.
 */
using System;
using System.Runtime.InteropServices;
using Avalonia.Controls.Linux.Interop;
using Avalonia.Platform;

namespace Avalonia.Controls.Linux;

internal static partial class WpeRuntime
{
    private const string LibWpeWebKit = "libWPEWebKit-2.0.so.1";
    private const string LibWpe = "libwpe-1.0.so.1";
    private const string LibWpeBackendFdo = "libWPEBackend-fdo-1.0.so.1";

    /// <summary>
    /// The probe runs on first access to either availability property, and its result is cached for
    /// the process.
    /// </summary>
    private static readonly Lazy<(bool Legacy, bool Platform)> s_apis = new(ProbeApis);
    private static WpeApi? s_lockedApi;
    private static nint s_display;
    private static bool s_displayShmOnly;

    /// <summary>
    /// Whether WPE WebKit can run in this process: one of the two embedding APIs is available.
    /// </summary>
    public static bool IsAvailable => IsLegacyAvailable || IsPlatformAvailable;

    public static bool IsLegacyAvailable => s_apis.Value.Legacy;

    public static bool IsPlatformAvailable => s_apis.Value.Platform;

    /// <summary>
    /// Failures to find the legacy backend library are swallowed so probing can continue. If WebKit
    /// itself does not load, both APIs report false. Legacy needs its WebKit export plus libwpe and
    /// WPEBackend-fdo, while Platform needs two WebKit exports.
    /// </summary>
    private static (bool Legacy, bool Platform) ProbeApis()
    {
        try
        {
            WpeLegacyViewBackend.EnsureBackendLibrary();
        }
        catch (DllNotFoundException)
        {
        }
        catch (EntryPointNotFoundException)
        {
        }

        if (!NativeLibrary.TryLoad(LibWpeWebKit, out var lib))
            return (false, false);
        var legacy = NativeLibrary.TryGetExport(lib, "webkit_web_view_backend_new", out _)
            && NativeLibrary.TryLoad(LibWpe, out _)
            && NativeLibrary.TryLoad(LibWpeBackendFdo, out _);
        var platform = NativeLibrary.TryGetExport(lib, "webkit_web_view_get_wpe_view", out _)
            && NativeLibrary.TryGetExport(lib, "wpe_display_headless_new", out _);
        return (legacy, platform);
    }

    /// <summary>
    /// Resolves the API to use: <paramref name="requested"/>, or automatically WPEPlatform
    /// for WebKit 2.54 and newer, else whichever API is installed.
    /// A single process can only use one API, so auto-resolution is locked in once chosen
    /// and conflicting explicit requests throw.
    /// </summary>
    public static WpeApi ResolveApi(WpeApi requested)
    {
        // An explicit request wins; Auto reuses the locked choice, so repeated Auto calls agree
        // with the first one.
        var api = requested != WpeApi.Auto ? requested : s_lockedApi ?? ResolveAuto();
        // For example, if a first Auto call resolved to Platform, a later explicit Legacy request
        // throws here.
        if (s_lockedApi is { } locked && locked != api)
        {
            throw new InvalidOperationException(
                $"WPE WebKit already uses the {locked} API in this process; the {api} API cannot be used.");
        }
        if (api == WpeApi.Legacy && !IsLegacyAvailable)
            throw new InvalidOperationException("The WPE WebKit legacy API (libwpe and WPEBackend-fdo) is not available.");
        if (api == WpeApi.Platform && !IsPlatformAvailable)
            throw new InvalidOperationException("The WPE WebKit WPEPlatform API is not available.");

        // The lock is set only after the availability checks pass, so a failed request does not
        // fix the API.
        s_lockedApi = api;
        return api;
    }

    /// <summary>
    /// Prefers Platform on WebKit 2.54 or newer, then Legacy, then Platform on any version.
    /// </summary>
    private static WpeApi ResolveAuto()
    {
        if (IsPlatformAvailable && IsVersionAtLeast(2, 54))
            return WpeApi.Platform;
        if (IsLegacyAvailable)
            return WpeApi.Legacy;
        if (IsPlatformAvailable)
            return WpeApi.Platform;
        throw new InvalidOperationException("WPE WebKit libraries are not installed.");
    }

    private static bool IsVersionAtLeast(uint major, uint minor)
    {
        var currentMajor = WpeInterop.webkit_get_major_version();
        var currentMinor = WpeInterop.webkit_get_minor_version();
        // Major is compared first: 2.50 against 2.54 is false, while 3.0 is true.
        return currentMajor > major || (currentMajor == major && currentMinor >= minor);
    }

    /// <summary>
    /// Lazily creates and connects the process-wide headless WPEPlatform display shared by
    /// all WPEPlatform views. A single process can only use one rendering mode.
    /// </summary>
    public static unsafe nint GetPlatformDisplay(bool shmOnly)
    {
        // An existing display is reused only for the same mode; asking for the other mode throws.
        if (s_display != nint.Zero)
        {
            if (s_displayShmOnly != shmOnly)
            {
                throw new InvalidOperationException(
                    $"WPE WebKit already uses the {(s_displayShmOnly ? WpeRenderingMode.SharedMemory : WpeRenderingMode.DmaBuf)} " +
                    "rendering mode in this process.");
            }

            return s_display;
        }

        var display = shmOnly ? WpeShmDisplay.Create() : WpePlatformInterop.wpe_display_headless_new();
        if (display == nint.Zero)
        {
            throw new InvalidOperationException("Failed to create the WPE headless display.");
        }

        nint error = 0;
        // On a failed connect the display is unreferenced and s_display stays zero, so a later
        // call tries again from scratch.
        if (!WpePlatformInterop.wpe_display_connect(display, &error))
        {
            var message = TakeErrorMessage(error);
            WpeInterop.g_object_unref(display);
            throw new InvalidOperationException("Failed to connect the WPE headless display: " + message);
        }

        // Stored only after a successful connect, together with the mode used for later
        // consistency checks.
        s_display = display;
        s_displayShmOnly = shmOnly;
        return display;
    }
}
