/*
 * Carries browser web view environment settings for handlers: a post-message bridge switch and an
 * optional sandbox value.
 */
using Avalonia.Controls;

namespace Avalonia.Platform;

public sealed class BrowserWebViewEnvironmentRequestedEventArgs : WebViewEnvironmentRequestedEventArgs
{
    internal BrowserWebViewEnvironmentRequestedEventArgs(DeferralManager deferralManager) : base(deferralManager)
    {
    }

    /// <summary>
    /// Stays true unless a handler clears it.
    /// </summary>
    public bool EnablePostMessageBridge { get; set; } = true;

    public string? Sandbox { get; set; }
}
