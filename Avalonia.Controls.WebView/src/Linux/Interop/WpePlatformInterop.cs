/*
 * Declares the WPEPlatform bindings: a headless display is connected, a web view's WPEView and its
 * toplevel are resized and rescaled, and input is built as wpe_event objects that go through
 * wpe_view_event and are then unreffed. Rendered buffers can be type-checked with
 * g_type_check_instance_is_a and turned into pixels by wpe_buffer_import_to_pixels, whose GBytes
 * result is read with g_bytes_get_data.
 */
using System.Runtime.InteropServices;

namespace Avalonia.Controls.Linux.Interop;

/// <summary>
/// Native imports of the WPEPlatform path (built into WPE WebKit 2.0) and the GLib/GObject calls
/// it needs. gboolean arguments and results are 4-byte booleans.
/// </summary>
internal static unsafe partial class WpePlatformInterop
{
    private const string LibWpeWebKit = "libWPEWebKit-2.0.so.1";
    private const string LibGObject = "libgobject-2.0.so.0";
    private const string LibGLib = "libglib-2.0.so.0";

    /// <summary>
    /// The returned pointer belongs to the GBytes and stays valid only while that object lives; the
    /// length is written through size.
    /// </summary>
    [LibraryImport(LibGLib)]
    public static partial nint g_bytes_get_data(nint bytes, nuint* size);

    /// <summary>
    /// Takes the id returned by g_signal_connect_data.
    /// </summary>
    [LibraryImport(LibGObject)]
    public static partial void g_signal_handler_disconnect(nint instance, nuint handlerId);

    /// <summary>
    /// The handler gets the instance, one signal argument and data; a zero destroyData installs no
    /// destroy notify, and flags 0 runs it before default handlers without swapping.
    /// </summary>
    [LibraryImport(LibGObject, StringMarshalling = StringMarshalling.Utf8)]
    public static partial nuint g_signal_connect_data(nint instance, string detailedSignal,
        delegate* unmanaged[Cdecl]<nint, nint, nint, void> handler, nint data, nint destroyData, int connectFlags);

    [LibraryImport(LibGObject)]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static partial bool g_type_check_instance_is_a(nint instance, nint type);

    [LibraryImport(LibWpeWebKit)]
    public static partial nint webkit_web_view_get_wpe_view(nint webView);

    [LibraryImport(LibWpeWebKit)]
    public static partial nint wpe_display_get_type();

    [LibraryImport(LibWpeWebKit)]
    public static partial nint wpe_display_headless_new();

    /// <summary>
    /// On false, error receives a GError the caller owns and must free, as TakeErrorMessage does.
    /// </summary>
    [LibraryImport(LibWpeWebKit)]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static partial bool wpe_display_connect(nint display, nint* error);

    [LibraryImport(LibWpeWebKit)]
    public static partial nint wpe_view_headless_get_type();

    [LibraryImport(LibWpeWebKit)]
    public static partial nint wpe_toplevel_headless_get_type();

    [LibraryImport(LibWpeWebKit)]
    public static partial nint wpe_view_get_toplevel(nint view);

    [LibraryImport(LibWpeWebKit)]
    public static partial void wpe_view_set_visible(nint view, [MarshalAs(UnmanagedType.Bool)] bool visible);

    [LibraryImport(LibWpeWebKit)]
    public static partial void wpe_view_event(nint view, nint evt);

    /// <summary>
    /// Dimensions are logical units, matching the size contract of the backend interface.
    /// </summary>
    [LibraryImport(LibWpeWebKit)]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static partial bool wpe_toplevel_resize(nint toplevel, int width, int height);

    [LibraryImport(LibWpeWebKit)]
    public static partial void wpe_toplevel_scale_changed(nint toplevel, double scale);

    [LibraryImport(LibWpeWebKit)]
    public static partial uint wpe_unicode_to_keyval(uint codepoint);

    [LibraryImport(LibWpeWebKit)]
    public static partial nint wpe_buffer_dma_buf_get_type();

    [LibraryImport(LibWpeWebKit)]
    public static partial uint wpe_buffer_dma_buf_get_format(nint buffer);

    [LibraryImport(LibWpeWebKit)]
    public static partial int wpe_buffer_get_width(nint buffer);

    [LibraryImport(LibWpeWebKit)]
    public static partial int wpe_buffer_get_height(nint buffer);

    /// <summary>
    /// Returns a GBytes, or zero with a GError written to error.
    /// </summary>
    [LibraryImport(LibWpeWebKit)]
    public static partial nint wpe_buffer_import_to_pixels(nint buffer, nint* error);

    /// <summary>
    /// Each wpe_event_*_new returns a new reference that the caller must release with
    /// wpe_event_unref after delivering it through wpe_view_event.
    /// </summary>
    [LibraryImport(LibWpeWebKit)]
    public static partial nint wpe_event_keyboard_new(WpeEventType type, nint view, WpeInputSource source,
        uint time, uint modifiers, uint keycode, uint keyval);

    [LibraryImport(LibWpeWebKit)]
    public static partial nint wpe_event_pointer_move_new(WpeEventType type, nint view, WpeInputSource source,
        uint time, uint modifiers, double x, double y, double deltaX, double deltaY);

    [LibraryImport(LibWpeWebKit)]
    public static partial nint wpe_event_pointer_button_new(WpeEventType type, nint view, WpeInputSource source,
        uint time, uint modifiers, uint button, double x, double y, uint pressCount);

    /// <summary>
    /// isStop marks the end of a scroll sequence, and preciseDeltas marks pixel rather than step
    /// deltas.
    /// </summary>
    [LibraryImport(LibWpeWebKit)]
    public static partial nint wpe_event_scroll_new(nint view, WpeInputSource source, uint time, uint modifiers,
        double deltaX, double deltaY, [MarshalAs(UnmanagedType.Bool)] bool preciseDeltas,
        [MarshalAs(UnmanagedType.Bool)] bool isStop, double x, double y);

    [LibraryImport(LibWpeWebKit)]
    public static partial void wpe_event_unref(nint evt);
}
