using System;
using Avalonia.Input;

namespace Avalonia.Controls;

/// <summary>
/// This Adapter supports changing the cursor type to avoid the native WebView supplying its own type possibly causing visual discord between pieces of the app.
/// </summary>
internal interface IWebViewAdapterWithExplicitCursor : IWebViewAdapter
{
    StandardCursorType CurrentCursorType { get; }
    
    /// <summary>
    /// The event carries no value, so handlers read CurrentCursorType when it fires.
    /// </summary>
    event EventHandler? CursorChanged;
}
