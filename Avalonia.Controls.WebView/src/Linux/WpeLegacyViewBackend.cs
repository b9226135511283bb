/*
 * Exports WebKit WPE rendering through WPEBackend-fdo shared memory and feeds it input. The
 * constructor creates an SHM exportable whose pinned client table routes each finished frame to
 * OnExportShmBuffer. That callback keeps the buffer as the single pending frame while FrameReady
 * accepts it; CopyFrame or ReleaseFrames later copies it and hands it back. Keyboard, pointer and
 * wheel input become WPE event structs dispatched to the same view backend. A GCHandle to the
 * instance is the user data for both native callbacks. When WebKit owns the backend, its destroy
 * callback tears everything down; otherwise Dispose does.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Avalonia.Controls.Linux.Interop;
using Avalonia.Controls.Rendering;
using Avalonia.Input;
using Avalonia.Media.Imaging;

namespace Avalonia.Controls.Linux;

internal sealed unsafe class WpeLegacyViewBackend : IWpeViewBackend, IDisposable
{
    /// <summary>
    /// Multiplier from a wheel delta to a WPE axis value, so a delta of 1 becomes 40.
    /// </summary>
    private const double GTK_AXIS_STEP_SIZE = 40d;

    /// <summary>
    /// Creates an SHM exportable of the initial size and wraps its view backend in a WebKit backend
    /// that owns it from then on: WebKit calls OnBackendDestroyed when it lets the backend go.
    /// </summary>
    public WpeLegacyViewBackend(PixelSize initialSize)
    {
        // Library selection runs before any WPEBackend-fdo call below.
        EnsureBackendLibrary();
        if (!WpeInterop.wpe_fdo_initialize_shm())
            throw new InvalidOperationException("WPEBackend-fdo could not initialize shared-memory export.");

        // A normal, unpinned handle: the static unmanaged callbacks recover the instance from its
        // pointer, so it must stay allocated until FreeHandles.
        _selfHandle = GCHandle.Alloc(this);
        // The client table is pinned: the exportable keeps its address and calls through it.
        _shmClientHandle = GCHandle.Alloc(new WpeViewBackendExportableFdoClient
        {
            ExportShmBuffer = (nint)(delegate* unmanaged[Cdecl]<nint, nint, void>)&OnExportShmBuffer,
        }, GCHandleType.Pinned);
        _exportable = WpeInterop.wpe_view_backend_exportable_fdo_create(
            (WpeViewBackendExportableFdoClient*)_shmClientHandle.AddrOfPinnedObject(),
            GCHandle.ToIntPtr(_selfHandle), (uint)initialSize.Width, (uint)initialSize.Height);
        // On failure no native object holds either handle, so both are freed before throwing.
        if (_exportable == IntPtr.Zero)
        {
            FreeHandles();
            throw new InvalidOperationException("Failed to create the WPE exportable view backend.");
        }
        _viewBackend = WpeInterop.wpe_view_backend_exportable_fdo_get_view_backend(_exportable);
        _wkBackend = WpeInterop.webkit_web_view_backend_new(_viewBackend, &OnBackendDestroyed, GCHandle.ToIntPtr(_selfHandle));
        // If WebKit returned no backend, this stays false, and Dispose then destroys the
        // exportable and frees the handles itself.
        _exportableOwnedByWebKit = _wkBackend != IntPtr.Zero;
    }

    public static void EnsureBackendLibrary()
    {
        // A static flag, so only the first call in the process probes the disk.
        if (s_backendLibraryConfigured)
            return;
        s_backendLibraryConfigured = true;
        // Pre-load libWPEBackend-fdo by the first name found in the standard
        // system dirs, falling back to the versioned name.
        var nameCandidates = new[]
        {
            "libWPEBackend-fdo-1.0.so.1",
            "libWPEBackend-fdo-1.0.so",
        };
        var sysDirs = new[]
        {
            "/usr/lib", "/usr/lib64", "/usr/local/lib",
            "/usr/lib/x86_64-linux-gnu", "/usr/lib/aarch64-linux-gnu",
        };
        // Names form the outer loop, so the .so.1 name found in any directory wins over the .so
        // name. Only the bare name goes to the loader, not the combined path. Example: if only
        // /usr/lib64/libWPEBackend-fdo-1.0.so exists, the loader gets "libWPEBackend-fdo-1.0.so".
        foreach (var name in nameCandidates)
        {
            foreach (var dir in sysDirs)
            {
                var candidate = Path.Combine(dir, name);
                if (File.Exists(candidate))
                {
                    WpeLoader.wpe_loader_init(name);
                    return;
                }
            }
        }
        // When neither name exists in the listed directories, the loader still gets the versioned
        // name.
        WpeLoader.wpe_loader_init("libWPEBackend-fdo-1.0.so.1");
    }

    // --- IWpeViewBackend ---
    public string WebViewPropertyName => "backend";
    /// <summary>
    /// Given to WebKit as the "backend" property, typed with the WebKit backend GType and wrapping
    /// _wkBackend.
    /// </summary>
    public GValue WebViewPropertyValue => new(WpeInterop.webkit_web_view_backend_get_type(), _wkBackend);
    public nint WpeViewBackend => _viewBackend;
    // Legacy WPE has no wpe_view concept.
    public nint WpeView => IntPtr.Zero;
    /// <summary>
    /// Called on each new frame; returning true keeps the buffer pending until CopyFrame or
    /// ReleaseFrames hands it back.
    /// </summary>
    public Func<bool>? FrameReady { get; set; }

    public void Attach(nint webView, float scale)
    {
        // Mark the view as visible, focused and in an active window so that
        // WebKit does not treat it as backgrounded and throttle rendering.
        WpeInterop.wpe_view_backend_add_activity_state(_viewBackend, WpeViewActivityState.InWindow |
                                                                     WpeViewActivityState.Visible |
                                                                     WpeViewActivityState.Focused);
        WpeInterop.wpe_view_backend_dispatch_set_device_scale_factor(_viewBackend, scale);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvCdecl)])]
    private static void OnExportShmBuffer(nint data, nint shmExportedBuffer)
    {
        // data is the _selfHandle pointer given when the exportable and WebKit backend were
        // created.
        var instance = (WpeLegacyViewBackend)GCHandle.FromIntPtr(data).Target!;
        // Each held frame occupies a WebKit buffer pool slot. Release the frame
        // being replaced, and release the new one if nobody accepts it.
        var pending = instance._pendingShmExportedBuffer;
        // A repeated pointer is not released here, so the same buffer is not handed back twice.
        // Example: with A pending and B arriving, A is released and B becomes pending. If
        // FrameReady is null or returns false, B is released too, and ReleaseShmBuffer clears the
        // pending field.
        if (pending != IntPtr.Zero && pending != shmExportedBuffer)
            instance.ReleaseShmBuffer(pending);
        instance._pendingShmExportedBuffer = shmExportedBuffer;
        if (instance.FrameReady?.Invoke() != true)
            instance.ReleaseShmBuffer(shmExportedBuffer);
    }

    private void ReleaseShmBuffer(nint shmExportedBuffer)
    {
        // After OnBackendDestroyed or Dispose, _exportable is zero, so late releases do nothing.
        if (_exportable == IntPtr.Zero || shmExportedBuffer == IntPtr.Zero)
            return;
        WpeInterop.wpe_view_backend_exportable_fdo_dispatch_release_shm_exported_buffer(_exportable, shmExportedBuffer);
        // Reporting the frame complete after the release tells WebKit it may render the next one.
        WpeInterop.wpe_view_backend_exportable_fdo_dispatch_frame_complete(_exportable);
        // Clears the field only for the pending buffer, so releasing an older one leaves a newer
        // pending frame in place.
        if (_pendingShmExportedBuffer == shmExportedBuffer)
            _pendingShmExportedBuffer = IntPtr.Zero;
    }

    public void ReleaseFrames()
    {
        if (_pendingShmExportedBuffer != IntPtr.Zero)
        {
            ReleaseShmBuffer(_pendingShmExportedBuffer);
            _pendingShmExportedBuffer = IntPtr.Zero;
        }
    }

    /// <summary>
    /// Copies the pending SHM frame into the producer's next bitmap, then hands the buffer back to
    /// WebKit. Rows are copied up to the shorter of the two strides.
    /// </summary>
    public void CopyFrame(FrameChainBase<WriteableBitmap, PixelSize>.IProducer producer)
    {
        // A local copy, so the finally block releases this buffer even though ReleaseShmBuffer
        // clears the field.
        var exported = _pendingShmExportedBuffer;
        if (exported == IntPtr.Zero)
            return;
        var shmBuffer = WpeInterop.wpe_fdo_shm_exported_buffer_get_shm_buffer(exported);
        // Reads of the client memory are bracketed by begin and end access, with the end in
        // finally.
        WpeInterop.wl_shm_buffer_begin_access(shmBuffer);
        try
        {
            var width = WpeInterop.wl_shm_buffer_get_width(shmBuffer);
            var height = WpeInterop.wl_shm_buffer_get_height(shmBuffer);
            var sourceStride = WpeInterop.wl_shm_buffer_get_stride(shmBuffer);
            var data = (byte*)WpeInterop.wl_shm_buffer_get_data(shmBuffer);
            // This early return still runs finally, so a buffer with no data or no size is still
            // released.
            if (data == null || width <= 0 || height <= 0)
                return;
            // The bitmap takes the SHM buffer's pixel size. The lease and lock are disposed before
            // finally releases the buffer.
            using var lease = producer.GetNextFrame(new PixelSize(width, height), out var bitmap);
            using var framebuffer = bitmap.Lock();
            // Example: a source stride of 4096 and destination rows of 4000 copy 4000 bytes per
            // row. If the destination rows are wider, each row's tail is left untouched. Bytes are
            // copied as-is, with no pixel format conversion.
            var rowBytes = Math.Min(sourceStride, framebuffer.RowBytes);
            for (var y = 0; y < height; y++)
                Buffer.MemoryCopy(data + y * sourceStride, (byte*)(framebuffer.Address + y * framebuffer.RowBytes), framebuffer.RowBytes, rowBytes);
        }
        finally
        {
            WpeInterop.wl_shm_buffer_end_access(shmBuffer);
            ReleaseShmBuffer(exported);
        }
    }

    public void SetSize(uint logicalWidth, uint logicalHeight) =>
        WpeInterop.wpe_view_backend_dispatch_set_size(_viewBackend, logicalWidth, logicalHeight);

    public void SetScale(float scale) =>
        WpeInterop.wpe_view_backend_dispatch_set_device_scale_factor(_viewBackend, scale);

    /// <summary>
    /// Hiding removes only Visible and leaves InWindow and Focused set.
    /// </summary>
    public void SetVisible(bool visible)
    {
        // Legacy backend has no visibility on the view backend; reflect visibility in activity state
        if (visible)
            WpeInterop.wpe_view_backend_add_activity_state(_viewBackend, WpeViewActivityState.Visible | WpeViewActivityState.InWindow);
        else
            WpeInterop.wpe_view_backend_remove_activity_state(_viewBackend, WpeViewActivityState.Visible);
    }

    public uint UnicodeToKeysym(uint codepoint) => WpeInterop.wpe_unicode_to_key_code(codepoint);

    public void KeyInput(bool press, uint keysym, uint hardwareKeycode, uint modifiers)
    {
        // Time is Environment.TickCount cast to uint milliseconds.
        var ev = new WpeInputKeyboardEvent
        {
            Time = (uint)Environment.TickCount,
            KeyCode = keysym,
            HardwareKeyCode = hardwareKeycode,
            Pressed = press ? (byte)1 : (byte)0,
            Modifiers = modifiers,
        };
        WpeInterop.wpe_view_backend_dispatch_keyboard_event(_viewBackend, &ev);
    }

    public void PointerInput(PointerPoint point, int clickCount, double scale, uint modifiers)
    {
        // Position is scaled to device pixels and truncated; X 10.6 at scale 1.5 gives 15.9, then
        // 15.
        var x = (int)(point.Position.X * scale);
        var y = (int)(point.Position.Y * scale);
        // Buttons 1, 2 and 3 are left, middle and right; state 1 is pressed and 0 released. Every
        // other update kind, other buttons included, goes out as motion with button 0.
        var (type, button, state) = point.Properties.PointerUpdateKind switch
        {
            PointerUpdateKind.LeftButtonPressed => (WpeInputPointerEventType.Button, 1u, 1u),
            PointerUpdateKind.LeftButtonReleased => (WpeInputPointerEventType.Button, 1u, 0u),
            PointerUpdateKind.MiddleButtonPressed => (WpeInputPointerEventType.Button, 2u, 1u),
            PointerUpdateKind.MiddleButtonReleased => (WpeInputPointerEventType.Button, 2u, 0u),
            PointerUpdateKind.RightButtonPressed => (WpeInputPointerEventType.Button, 3u, 1u),
            PointerUpdateKind.RightButtonReleased => (WpeInputPointerEventType.Button, 3u, 0u),
            _ => (WpeInputPointerEventType.Motion, 0u, 0u),
        };
        var ev = new WpeInputPointerEvent
        {
            Type = type,
            Time = (uint)Environment.TickCount,
            X = x,
            Y = y,
            Button = button,
            State = state,
            Modifiers = modifiers,
        };
        WpeInterop.wpe_view_backend_dispatch_pointer_event(_viewBackend, &ev);
    }

    public bool PointerLeaveInput(PointerPoint point, double scale, uint modifiers)
    {
        // Leave events are not dispatched; false reports them as unhandled.
        return false;
    }

    public void PointerWheelInput(Vector delta, PointerPoint point, double scale, uint modifiers)
    {
        var x = (int)(point.Position.X * scale);
        var y = (int)(point.Position.Y * scale);
        // The base event carries position, time and modifiers. Axis and Value stay zero because
        // the 2D mask puts the deltas in XAxis and YAxis.
        var ev = new WpeInputAxisEvent
        {
            Type = WpeInputAxisEventType.Mask2D | WpeInputAxisEventType.MotionSmooth,
            Time = (uint)Environment.TickCount,
            X = x,
            Y = y,
            Axis = 0, // WL_POINTER_AXIS_VERTICAL_SCROLL
            Value = 0,
            Modifiers = modifiers,
        };
        // Example: a delta of (0, -1) gives YAxis -40 and XAxis 0.
        var axis2d = new WpeInputAxis2DEvent
        {
            Base = ev,
            XAxis = delta.X * GTK_AXIS_STEP_SIZE,
            YAxis = delta.Y * GTK_AXIS_STEP_SIZE,
        };
        // Upcast for the C call site
        WpeInterop.wpe_view_backend_dispatch_axis_event(_viewBackend, &axis2d.Base);
    }

    public void Dispose()
    {
        // With FrameReady null, OnExportShmBuffer releases each new buffer at once.
        FrameReady = null;
        _viewBackend = IntPtr.Zero;
        _wkBackend = IntPtr.Zero;
        // When WebKit owns the backend, teardown and freeing the handles are left to
        // OnBackendDestroyed, which still needs _selfHandle.
        if (_exportableOwnedByWebKit)
            return;

        if (_exportable != IntPtr.Zero)
            WpeInterop.wpe_view_backend_exportable_fdo_destroy(_exportable);
        _exportable = IntPtr.Zero;
        FreeHandles();
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvCdecl)])]
    private static void OnBackendDestroyed(nint data)
    {
        var instance = (WpeLegacyViewBackend)GCHandle.FromIntPtr(data).Target!;

        // Cleared without a release because the exportable is destroyed right after.
        instance._pendingShmExportedBuffer = IntPtr.Zero;

        if (instance._exportable != IntPtr.Zero)
        {
            WpeInterop.wpe_view_backend_exportable_fdo_destroy(instance._exportable);
            instance._exportable = IntPtr.Zero;
        }

        // After this, native callbacks can no longer reach the instance.
        instance.FreeHandles();
    }

    private void FreeHandles()
    {
        // The IsAllocated checks make a second call a no-op.
        if (_shmClientHandle.IsAllocated)
            _shmClientHandle.Free();
        if (_selfHandle.IsAllocated)
            _selfHandle.Free();
    }
    private static bool s_backendLibraryConfigured;

    private nint _exportable;
    private nint _viewBackend;
    private nint _wkBackend;
    private bool _exportableOwnedByWebKit;
    /// <summary>
    /// The one exported buffer held for CopyFrame, or zero when none is held.
    /// </summary>
    private nint _pendingShmExportedBuffer;
    private GCHandle _shmClientHandle;
    private GCHandle _selfHandle;
}
