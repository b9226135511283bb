using System;

namespace Avalonia.Controls;

/// <summary>
/// Base of the per-platform options handed to EnvironmentRequested handlers before an adapter is
/// created. A handler that needs to finish asynchronously takes a deferral and disposes it when done.
/// </summary>
public class WebViewEnvironmentRequestedEventArgs : EventArgs
{
    private readonly DeferralManager? _deferralManager;

    protected WebViewEnvironmentRequestedEventArgs()
    {
    }

    internal WebViewEnvironmentRequestedEventArgs(DeferralManager deferralManager)
    {
        _deferralManager = deferralManager;
    }

    /// <summary>
    /// Holds adapter creation back until the returned object is disposed.
    /// </summary>
    public IDisposable GetDeferral() =>
        _deferralManager?.GetDeferral() ?? throw new InvalidOperationException("These options take no deferral.");
}
