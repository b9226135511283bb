/*
 * Connects a WebKit web view to a WPEPlatform view, feeds it Avalonia input, and copies its
 * rendered frames into bitmaps. Attach looks up the view and its toplevel and pins this object
 * with a GCHandle, which is passed as user data to the "buffer-rendered" signal. OnBufferRendered
 * keeps a reference to the newest buffer in _pendingBuffer and asks FrameReady whether it will be
 * consumed. CopyFrame then takes that buffer, imports it to pixels and copies it row by row into
 * the producer's next bitmap. Attach must run before sizing or input, because those use _view and
 * _toplevel. The input methods build WPE events that DispatchEvent sends and then unreferences.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Avalonia.Controls.Linux.Interop;
using Avalonia.Controls.Rendering;
using Avalonia.Input;
using Avalonia.Media.Imaging;
using Avalonia.Platform;

namespace Avalonia.Controls.Linux;

/// <summary>
/// WPEPlatform API headless view. Rendered buffers are imported to pixels and copied
/// into the frame chain's bitmaps.
/// </summary>
internal sealed class WpePlatformViewBackend : IWpeViewBackend
{
    private readonly nint _display;
    private readonly PixelSize _initialSize;
    private nint _view;
    private nint _toplevel;
    private nuint _bufferRenderedHandler;
    private nint _pendingBuffer;
    /// <summary>
    /// Keeps this instance reachable while native code holds its pointer as signal user data;
    /// Dispose frees it.
    /// </summary>
    private GCHandle _selfHandle;
    /// <summary>
    /// Tracks whether an Enter event has been sent, so that Enter and Leave stay paired and move
    /// deltas have a starting point.
    /// </summary>
    private bool _pointerInside;
    private Point _lastPointerPosition;

    public WpePlatformViewBackend(nint display, PixelSize initialSize)
    {
        _display = display;
        _initialSize = initialSize;
    }

    /// <summary>
    /// Creates a GObject of the given type with only its "display" property set; WpeShmDisplay uses
    /// it for headless views and toplevels.
    /// </summary>
    internal static nint NewWithDisplay(nint type, nint display)
    => WpeInterop.g_object_new_with_properties(type, 1, ["display"], [new GValue(WpePlatformInterop.wpe_display_get_type(), display)]);

    public string WebViewPropertyName => "display";

    public GValue WebViewPropertyValue => new GValue(WpePlatformInterop.wpe_display_get_type(), _display);

    /// <summary>
    /// Reports zero, since the view here is taken from the web view in Attach.
    /// </summary>
    public nint WpeViewBackend => nint.Zero;

    public nint WpeView => _view;

    /// <summary>
    /// Called for each rendered buffer; returning false means the frame will not be copied, so the
    /// held buffer is released at once.
    /// </summary>
    public Func<bool>? FrameReady { get; set; }

    /// <summary>
    /// The signal is connected before the initial size and scale are applied, so buffers rendered
    /// in response to that first resize are already caught.
    /// </summary>
    public unsafe void Attach(nint webView, float scale)
    {
        _view = WpePlatformInterop.webkit_web_view_get_wpe_view(webView);
        _toplevel = WpePlatformInterop.wpe_view_get_toplevel(_view);
        _selfHandle = GCHandle.Alloc(this);
        _bufferRenderedHandler = WpePlatformInterop.g_signal_connect_data(_view, "buffer-rendered",
            &OnBufferRendered, GCHandle.ToIntPtr(_selfHandle), nint.Zero, 0);
        SetSize((uint)_initialSize.Width, (uint)_initialSize.Height);
        SetScale(scale);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvCdecl)])]
    private static void OnBufferRendered(nint view, nint buffer, nint userData)
    {
        // userData is the GCHandle pointer given in Attach.
        var self = (WpePlatformViewBackend)GCHandle.FromIntPtr(userData).Target!;
        // Without a consumer, or with a null buffer, no reference is taken and the frame is
        // dropped.
        if (self.FrameReady is null || buffer == nint.Zero)
            return;
        // Only the newest buffer is kept: if two buffers arrive before CopyFrame runs, the first
        // is unreferenced here and only the second gets copied.
        var previous = self._pendingBuffer;
        self._pendingBuffer = WpeInterop.g_object_ref(buffer);
        if (previous != nint.Zero)
            WpeInterop.g_object_unref(previous);

        if(!self.FrameReady())
        {
            self.ReleasePendingBuffer();
        }
    }

    private void ReleasePendingBuffer()
    {
        if (_pendingBuffer == nint.Zero)
            return;
        WpeInterop.g_object_unref(_pendingBuffer);
        _pendingBuffer = nint.Zero;
    }

    /// <summary>
    /// Disconnects the signal so no further buffers arrive, then drops any held buffer; Dispose
    /// does not disconnect the signal itself.
    /// </summary>
    public void ReleaseFrames()
    {
        if (_bufferRenderedHandler != 0)
        {
            WpePlatformInterop.g_signal_handler_disconnect(_view, _bufferRenderedHandler);
            _bufferRenderedHandler = 0;
        }

        ReleasePendingBuffer();
    }

    /// <summary>
    /// Takes ownership of the pending buffer's reference, and the finally block releases it on
    /// every path. With nothing pending, the method returns without touching the producer.
    /// </summary>
    public unsafe void CopyFrame(FrameChainBase<WriteableBitmap, PixelSize>.IProducer producer)
    {
        var buffer = _pendingBuffer;

        if (buffer == nint.Zero)
            return;
        // The field is cleared because the reference now belongs to this call, and the finally
        // block will drop it.
        _pendingBuffer = nint.Zero;
        try
        {
            nint error = 0;
            var imported = WpePlatformInterop.wpe_buffer_import_to_pixels(buffer, &error);
            if (imported == nint.Zero)
            {
                // On import failure the error goes to TakeErrorMessage and the frame is skipped.
                WpeRuntime.TakeErrorMessage(error);
                return;
            }

            nuint size;
            var data = (byte*)WpePlatformInterop.g_bytes_get_data(imported, &size);
            var width = WpePlatformInterop.wpe_buffer_get_width(buffer);
            var height = WpePlatformInterop.wpe_buffer_get_height(buffer);
            if (data == null || width <= 0 || height <= 0)
                return;

            // The stride is derived from the total byte count. For example, 2,048,000 bytes at
            // height 500 gives 4096 bytes per row, which is enough for a width of 1000 at 4 bytes
            // per pixel.
            var sourceStride = (int)(size / (nuint)height);
            // A stride below 4 bytes per pixel cannot hold 32-bit rows, so the frame is skipped
            // rather than read past the data.
            if (sourceStride < width * 4)
                return;

            // XRGB8888 DMA-BUF buffers leave the padding byte undefined, so force it opaque.
            var pad = WpePlatformInterop.g_type_check_instance_is_a(buffer, WpePlatformInterop.wpe_buffer_dma_buf_get_type()) &&
                WpePlatformInterop.wpe_buffer_dma_buf_get_format(buffer) == DrmFourcc.Xrgb8888;

            // The destination bitmap is requested at the buffer's own pixel size, so no scaling
            // happens in the copy.
            using var lease = producer.GetNextFrame(new PixelSize(width, height), out var bitmap);
            using var framebuffer = bitmap.Lock();
            var destinationStride = framebuffer.RowBytes;
            // Clamping to the destination stride keeps each row copy inside its destination row.
            var rowBytes = Math.Min(width * 4, destinationStride);
            for (var y = 0; y < height; y++)
            {
                var dest = (byte*)(framebuffer.Address + y * destinationStride);
                Buffer.MemoryCopy(data + y * sourceStride, dest, destinationStride, rowBytes);
                if (pad)
                {
                    // Sets the highest byte of each 32-bit pixel in the copied row, leaving the
                    // other three bytes unchanged.
                    var orWord = (uint*)dest;
                    for (var x = 0; x < rowBytes / 4; x++)
                        orWord[x] |= 0xFF000000u;
                }
            }
        }
        finally
        {
            WpeInterop.g_object_unref(buffer);
        }
    }

    /// <summary>
    /// Sizes are given in logical units and cast to int for the toplevel.
    /// </summary>
    public void SetSize(uint logicalWidth, uint logicalHeight)
        => WpePlatformInterop.wpe_toplevel_resize(_toplevel, (int)logicalWidth, (int)logicalHeight);

    public void SetScale(float scale)
        => WpePlatformInterop.wpe_toplevel_scale_changed(_toplevel, scale);

    public void SetVisible(bool visible)
        => WpePlatformInterop.wpe_view_set_visible(_view, visible);

    public uint UnicodeToKeysym(uint codepoint)
        => WpePlatformInterop.wpe_unicode_to_keyval(codepoint);

    public void KeyInput(bool press, uint keysym, uint hardwareKeycode, uint modifiers)
    {
        // The timestamp is Environment.TickCount reinterpreted as uint, so negative tick values
        // wrap rather than throw.
        var evt = WpePlatformInterop.wpe_event_keyboard_new(
            press ? WpeEventType.KeyboardKeyDown : WpeEventType.KeyboardKeyUp,
            _view,
            WpeInputSource.Keyboard,
            unchecked((uint)Environment.TickCount),
            modifiers,
            hardwareKeycode,
            keysym);
        DispatchEvent(evt);
    }

    /// <summary>
    /// The first event after a leave, or the first event ever, sends a synthetic Enter first.
    /// Pressed buttons are merged into the modifiers, and left, middle and right map to WPE buttons
    /// 1, 2 and 3. Any other update kind becomes a move.
    /// </summary>
    public void PointerInput(PointerPoint point, int clickCount, double scale, uint modifiers)
    {
        var position = point.Position;
        var timestamp = unchecked((uint)Environment.TickCount);
        modifiers |= PointerButtonModifiers(point.Properties);
        if (!_pointerInside)
        {
            _pointerInside = true;
            // Setting the last position here makes the first move after Enter carry a zero delta.
            _lastPointerPosition = position;
            DispatchEvent(WpePlatformInterop.wpe_event_pointer_move_new(
                WpeEventType.PointerEnter, _view, WpeInputSource.Mouse,
                timestamp, modifiers, position.X, position.Y, 0.0, 0.0));
        }

        var (type, button) = point.Properties.PointerUpdateKind switch
        {
            PointerUpdateKind.LeftButtonPressed => (WpeEventType.PointerDown, 1u),
            PointerUpdateKind.LeftButtonReleased => (WpeEventType.PointerUp, 1u),
            PointerUpdateKind.MiddleButtonPressed => (WpeEventType.PointerDown, 2u),
            PointerUpdateKind.MiddleButtonReleased => (WpeEventType.PointerUp, 2u),
            PointerUpdateKind.RightButtonPressed => (WpeEventType.PointerDown, 3u),
            PointerUpdateKind.RightButtonReleased => (WpeEventType.PointerUp, 3u),
            _ => (WpeEventType.PointerMove, 0u)
        };

        nint evt;
        if (type == WpeEventType.PointerMove)
        {
            // The delta is measured from the previous pointer event of any kind. For example, a
            // press at (10,10) followed by a move to (15,12) gives a delta of (5,2).
            var delta = position - _lastPointerPosition;
            evt = WpePlatformInterop.wpe_event_pointer_move_new(
                type, _view, WpeInputSource.Mouse,
                timestamp, modifiers, position.X, position.Y, delta.X, delta.Y);
        }
        else
        {
            // WPE numbers clicks from 1; clamp so the first press is never numbered 0.
            var clicks = type == WpeEventType.PointerDown ? (uint)Math.Max(clickCount, 1) : 0u;
            evt = WpePlatformInterop.wpe_event_pointer_button_new(
                type, _view, WpeInputSource.Mouse,
                timestamp, modifiers, button, position.X, position.Y, clicks);
        }
        // Button events also update the position, so the next move's delta starts from where the
        // press or release happened.
        _lastPointerPosition = position;
        DispatchEvent(evt);
    }

    /// <summary>
    /// Sends Leave only when an Enter is outstanding, at position (-1,-1) with zero delta, and
    /// always reports the leave as handled.
    /// </summary>
    public bool PointerLeaveInput(PointerPoint point, double scale, uint modifiers)
    {
        if (!_pointerInside)
            return true;
        _pointerInside = false;
        DispatchEvent(WpePlatformInterop.wpe_event_pointer_move_new(
            WpeEventType.PointerLeave, _view, WpeInputSource.Mouse,
            unchecked((uint)Environment.TickCount), modifiers | PointerButtonModifiers(point.Properties),
            -1, -1, 0, 0));
        return true;
    }

    public void PointerWheelInput(Vector delta, PointerPoint point, double scale, uint modifiers)
    {
        // The wheel delta is passed through unchanged, at the pointer's position.
        var evt = WpePlatformInterop.wpe_event_scroll_new(
            _view, WpeInputSource.Mouse, unchecked((uint)Environment.TickCount),
            modifiers | PointerButtonModifiers(point.Properties),
            delta.X, delta.Y, false, false,
            point.Position.X, point.Position.Y);
        DispatchEvent(evt);
    }

    /// <summary>
    /// A null event from a constructor is ignored; otherwise the event is delivered and this
    /// method's reference to it is dropped.
    /// </summary>
    private void DispatchEvent(nint evt)
    {
        if (evt == nint.Zero)
            return;
        WpePlatformInterop.wpe_view_event(_view, evt);
        WpePlatformInterop.wpe_event_unref(evt);
    }

    /// <summary>
    /// Builds the button mask reported with every pointer and wheel event, so WPE sees which
    /// buttons are held during moves.
    /// </summary>
    private static uint PointerButtonModifiers(PointerPointProperties properties)
    {
        uint modifiers = 0;
        if (properties.IsLeftButtonPressed)
            modifiers |= WpePlatformModifier.PointerButton1;
        if (properties.IsMiddleButtonPressed)
            modifiers |= WpePlatformModifier.PointerButton2;
        if (properties.IsRightButtonPressed)
            modifiers |= WpePlatformModifier.PointerButton3;
        return modifiers;
    }

    /// <summary>
    /// Safe to call without Attach or more than once, because the handle is freed only if it was
    /// allocated. Native handles are only zeroed here, not released.
    /// </summary>
    public void Dispose()
    {
        ReleasePendingBuffer();
        _bufferRenderedHandler = 0;
        _view = 0;
        _toplevel = 0;
        if (_selfHandle.IsAllocated)
            _selfHandle.Free();
    }
}
