using System;

namespace Avalonia.Controls;

/// <summary>
/// This Adapter supports setting and getting focus.
/// </summary>
internal interface IWebViewAdapterWithFocus : IWebViewAdapter
{
    void Focus();
    void ResignFocus();
    public enum LostFocusDirection
    {
        Unknown,
        Next,
        Previous
    }
    
    event EventHandler? GotFocus;
    /// <summary>
    /// Reports where focus left towards, so the host can continue to the next or previous element.
    /// Unknown means no direction was given.
    /// </summary>
    event EventHandler<LostFocusDirection>? LostFocus;
}
