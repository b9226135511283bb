using Avalonia.Controls;

namespace Avalonia.Platform;

/// <summary>
/// WebView2 options. Private mode or a profile name makes the controller be created with options.
/// </summary>
public sealed class WindowsWebView2EnvironmentRequestedEventArgs : WebViewEnvironmentRequestedEventArgs
{
    internal WindowsWebView2EnvironmentRequestedEventArgs(DeferralManager deferralManager) : base(deferralManager)
    {
    }

    public bool IsInPrivateModeEnabled { get; set; }

    public string? ProfileName { get; set; }
}
