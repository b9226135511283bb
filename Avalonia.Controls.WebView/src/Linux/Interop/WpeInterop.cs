/*
 * Declares source-generated native bindings for the legacy WPE path, where a WPEBackend-fdo
 * exportable produces frames as Wayland SHM buffers. The exportable is created with a client
 * callback table and user data, and its inner view backend receives size, scale, activity and
 * input dispatches. Each exported frame is read between wl_shm_buffer_begin_access and
 * wl_shm_buffer_end_access, then handed back to the exportable, and a frame-complete dispatch lets
 * WebKit render the next one.
 */
using System.Runtime.InteropServices;

namespace Avalonia.Controls.Linux.Interop;

/// <summary>
/// Native imports of the legacy WPE path: libwpe, WPEBackend-fdo, WPE WebKit, GObject and the
/// Wayland SHM buffer calls the fdo backend hands out.
/// </summary>
internal static unsafe partial class WpeInterop
{
    /// <summary>
    /// The sonames carry the ABI major version, and each library is loaded on the first call into
    /// it, so a missing library only fails at that call.
    /// </summary>
    private const string LibWpe = "libwpe-1.0.so.1";
    private const string LibWpeBackendFdo = "libWPEBackend-fdo-1.0.so.1";
    private const string LibWpeWebKit = "libWPEWebKit-2.0.so.1";
    private const string LibGObject = "libgobject-2.0.so.0";
    private const string LibGLib = "libglib-2.0.so.0";
    private const string LibWaylandServer = "libwayland-server.so.0";

    [LibraryImport(LibGObject)]
    public static partial nint g_object_ref(nint instance);

    [LibraryImport(LibGObject)]
    public static partial void g_object_unref(nint instance);

    /// <summary>
    /// Both arrays must have nProperties entries in matching order; names are marshalled as
    /// null-terminated UTF-8.
    /// </summary>
    [LibraryImport(LibGObject, StringMarshalling = StringMarshalling.Utf8)]
    public static partial nint g_object_new_with_properties(nint type, uint nProperties, string[] names, GValue[] values);

    /// <summary>
    /// Fills the class and instance sizes that g_type_register_static_simple needs to register a
    /// subclass of the queried type.
    /// </summary>
    [LibraryImport(LibGObject)]
    public static partial void g_type_query(nint type, GTypeQuery* query);

    /// <summary>
    /// classInit must be a Cdecl UnmanagedCallersOnly method; an instanceInit of zero registers no
    /// instance initializer.
    /// </summary>
    [LibraryImport(LibGObject, StringMarshalling = StringMarshalling.Utf8)]
    public static partial nint g_type_register_static_simple(nint parentType, string typeName, uint classSize,
        delegate* unmanaged[Cdecl]<nint, nint, void> classInit, uint instanceSize, nint instanceInit, int flags);

    /// <summary>
    /// Frees the message too, so the message must be read before this call.
    /// </summary>
    [LibraryImport(LibGLib)]
    public static partial void g_error_free(GError* error);

    [LibraryImport(LibWpeWebKit)]
    public static partial uint webkit_get_major_version();

    [LibraryImport(LibWpeWebKit)]
    public static partial uint webkit_get_minor_version();

    [LibraryImport(LibWpeWebKit)]
    public static partial nint webkit_web_view_backend_get_type();

    /// <summary>
    /// The notify callback receives userData when WebKit destroys the wrapper, which is where
    /// per-view state can be released.
    /// </summary>
    [LibraryImport(LibWpeWebKit)]
    public static partial nint webkit_web_view_backend_new(nint backend, delegate* unmanaged[Cdecl]<nint, void> notify, nint userData);

    [LibraryImport(LibWpe)]
    public static partial uint wpe_unicode_to_key_code(uint codepoint);

    /// <summary>
    /// The state argument is a flag set in, or cleared from, the backend's activity mask.
    /// </summary>
    [LibraryImport(LibWpe)]
    public static partial void wpe_view_backend_add_activity_state(nint backend, uint state);

    [LibraryImport(LibWpe)]
    public static partial void wpe_view_backend_remove_activity_state(nint backend, uint state);

    [LibraryImport(LibWpe)]
    public static partial void wpe_view_backend_dispatch_set_device_scale_factor(nint backend, float scale);

    [LibraryImport(LibWpe)]
    public static partial void wpe_view_backend_dispatch_set_size(nint backend, uint width, uint height);

    /// <summary>
    /// Each event struct is only read during the call, so a stack address is enough.
    /// </summary>
    [LibraryImport(LibWpe)]
    public static partial void wpe_view_backend_dispatch_keyboard_event(nint backend, WpeInputKeyboardEvent* ev);

    [LibraryImport(LibWpe)]
    public static partial void wpe_view_backend_dispatch_pointer_event(nint backend, WpeInputPointerEvent* ev);

    [LibraryImport(LibWpe)]
    public static partial void wpe_view_backend_dispatch_axis_event(nint backend, WpeInputAxisEvent* ev);

    /// <summary>
    /// U1 matches a one-byte C bool.
    /// </summary>
    [LibraryImport(LibWpeBackendFdo)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static partial bool wpe_fdo_initialize_shm();

    /// <summary>
    /// The client struct's callbacks receive data back as their user-data argument; width and
    /// height set the initial size.
    /// </summary>
    [LibraryImport(LibWpeBackendFdo)]
    public static partial nint wpe_view_backend_exportable_fdo_create(WpeViewBackendExportableFdoClient* client, nint data, uint width, uint height);

    [LibraryImport(LibWpeBackendFdo)]
    public static partial nint wpe_view_backend_exportable_fdo_get_view_backend(nint exportable);

    [LibraryImport(LibWpeBackendFdo)]
    public static partial void wpe_view_backend_exportable_fdo_destroy(nint exportable);

    /// <summary>
    /// WebKit waits for this before producing another frame, so skipping it stalls rendering.
    /// </summary>
    [LibraryImport(LibWpeBackendFdo)]
    public static partial void wpe_view_backend_exportable_fdo_dispatch_frame_complete(nint exportable);

    /// <summary>
    /// Returns the exported buffer to the backend once its pixels have been copied.
    /// </summary>
    [LibraryImport(LibWpeBackendFdo)]
    public static partial void wpe_view_backend_exportable_fdo_dispatch_release_shm_exported_buffer(nint exportable, nint buffer);

    [LibraryImport(LibWpeBackendFdo)]
    public static partial nint wpe_fdo_shm_exported_buffer_get_shm_buffer(nint buffer);

    [LibraryImport(LibWaylandServer)]
    public static partial void wl_shm_buffer_begin_access(nint buffer);

    [LibraryImport(LibWaylandServer)]
    public static partial void wl_shm_buffer_end_access(nint buffer);

    [LibraryImport(LibWaylandServer)]
    public static partial nint wl_shm_buffer_get_data(nint buffer);

    /// <summary>
    /// Rows can be padded, so copies step by stride: width 100 at 4 bytes per pixel with stride 416
    /// leaves 16 unused bytes per row.
    /// </summary>
    [LibraryImport(LibWaylandServer)]
    public static partial int wl_shm_buffer_get_stride(nint buffer);

    [LibraryImport(LibWaylandServer)]
    public static partial int wl_shm_buffer_get_width(nint buffer);

    [LibraryImport(LibWaylandServer)]
    public static partial int wl_shm_buffer_get_height(nint buffer);
}
