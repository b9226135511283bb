/*
 * Describes a standalone native window that hosts a WebView adapter. Callers set its title,
 * resizing and background, then show, move, resize or close it, and listen for adapter creation,
 * adapter removal and closing.
 */
using System;
using Avalonia.Media;
using Avalonia.Platform;

namespace Avalonia.Controls;

internal interface INativeWebViewDialog : IDisposable
{
    IWebViewAdapter? TryGetAdapter();
    
    Color DefaultBackground { set; }
    
    string Title { get; set; }

    bool CanUserResize { get; set; }

    event EventHandler? Closing;

    event EventHandler<WebViewAdapterEventArgs>? AdapterCreated;

    event EventHandler<WebViewAdapterEventArgs>? AdapterDestroyed;

    void Show();

    bool Show(IPlatformHandle owner);

    void Close();

    void Focus();

    bool Resize(int width, int height);

    bool Move(int x, int y);

    IPlatformHandle? TryGetPlatformHandle();
}
