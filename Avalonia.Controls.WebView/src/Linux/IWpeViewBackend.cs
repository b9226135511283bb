/*
 * Abstracts a WPE view backend that a WebKit web view renders into without a window. It exposes
 * the property name and value used to hand the backend to the web view, the native backend and
 * view handles, and a FrameReady callback. Attach binds a web view at a given scale. CopyFrame
 * pushes the current frame into a bitmap producer, and ReleaseFrames drops held frames. The input
 * methods forward keys, pointer and wheel events as keysyms and modifier bit masks.
 */
using System;
using Avalonia.Controls.Platform;
using Avalonia.Controls.Rendering;
using Avalonia.Input;
using Avalonia.Media.Imaging;
using Avalonia.OpenGL;
using Avalonia.Platform;

namespace Avalonia.Controls.Linux;

internal interface IWpeViewBackend : IDisposable
{
    string WebViewPropertyName { get; }
    Interop.GValue WebViewPropertyValue { get; }

    nint WpeViewBackend { get; }

    nint WpeView { get; }

    Func<bool>? FrameReady { get; set; }

    void Attach(nint webView, float scale);

    void ReleaseFrames();

    void CopyFrame(FrameChainBase<WriteableBitmap, PixelSize>.IProducer producer);

    void SetSize(uint logicalWidth, uint logicalHeight);

    void SetScale(float scale);

    void SetVisible(bool visible);

    uint UnicodeToKeysym(uint codepoint);

    void KeyInput(bool press, uint keysym, uint hardwareKeycode, uint modifiers);

    void PointerInput(PointerPoint point, int clickCount, double scale, uint modifiers);

    bool PointerLeaveInput(PointerPoint point, double scale, uint modifiers);

    void PointerWheelInput(
        Vector delta, PointerPoint point, double scale, uint modifiers);
}
