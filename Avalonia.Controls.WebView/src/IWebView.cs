using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace Avalonia.Controls;

/// <summary>
/// Defines a basic API for interacting with WebView controls.
/// </summary>
/// <remarks>
/// This API is intended to be simple, platform agnostic, and compatible with WinForms, WPF, UWP, and MAUI APIs. Because of that it deliberately avoids providing complex, advanced, or rarely used
/// features. If you need those features, you can use <seealso cref="IPlatformHandle"/> to access the underlying platform specific WebView controls. Or create them yourself in C#
/// and within your Xaml.
/// </remarks>
internal interface IWebView
{
    /// <summary>
    /// Gets a value indicating whether the WebView control is able to navigate to a previous item in the navigation history.
    /// </summary>
    bool CanGoBack { get; }

    /// <summary>
    /// Gets a value indicating whether the WebView control is able to navigate to a next item in the navigation history.
    /// </summary>
    bool CanGoForward { get; }

    /// <summary>
    /// Gets or sets the Uniform Resource Identifier (URI) of the current location.
    /// </summary>
    /// <remarks>
    /// Setting the Source property instructs the WebView control to navigate to that location.
    /// </remarks>
    Uri? Source { [return: MaybeNull] get; set; }

    /// <summary>
    /// Fires when any content running in the WebView finished loading.
    /// </summary>
    event EventHandler<WebViewNavigationCompletedEventArgs>? NavigationCompleted;

    /// <summary>
    /// Fires when the WebView's Source property updates, which could be driven by in-page navigation (eg,
    /// clicking a link or an AJAX call)
    /// </summary>
    event EventHandler<WebViewNavigationStartingEventArgs>? NavigationStarted;

    /// <summary>
    /// Fires when the native WebView wants to open a new window.
    /// </summary>
    event EventHandler<WebViewNewWindowRequestedEventArgs>? NewWindowRequested;

    /// <summary>
    /// Fires when postMessage is called from the web content.
    /// </summary>
    /// <remarks>
    /// To receive a message from the web content, simply call: window.native.postMessage(value). All values are passed through JSON.stringify and sent to the control.
    /// </remarks>
    event EventHandler<WebMessageReceivedEventArgs>? WebMessageReceived;

    /// <summary>
    /// Fired when a resource is being requested by the WebView.
    /// </summary>
    /// <remarks>
    /// The ResourceRequested event is raised after the WebView's
    /// NavigationStarting event is raised.<br/>
    /// This is only available for schemes that were added through the
    /// AddWebViewCustomUriScheme method before the adapter is created.
    /// </remarks>
    event EventHandler<WebResourceRequestedEventArgs>? WebResourceRequested;

    /// <summary>
    /// Instructs the WebView control to navigate to a previous item in the navigation history.
    /// </summary>
    /// <returns>True if navigated successfully or resolves a pending navigation. False otherwise.</returns>
    bool GoBack();

    /// <summary>
    /// Instructs the WebView control to navigate to a next item in the navigation history.
    /// </summary>
    /// <returns>True if navigated successfully or resolves a pending navigation. False otherwise.</returns>
    bool GoForward();

    /// <summary>
    /// Runs JavaScript code asynchronously in the current context of the WebView.
    /// If the adapter is not ready, the invocation will be queued until the adapter or underlying WebView are ready.
    /// </summary>
    /// <param name="script">The JavaScript code to run.</param>
    /// <returns>A Task that can be awaited for the result of the execution.</returns>
    Task<string> InvokeScript(string script);

    /// <summary>
    /// Navigates to the specified URI.
    /// If the adapter is not available, the source will be set in a way to ensure it gets navigated to when an adapter is later available.
    /// </summary>
    /// <param name="url">The URI to navigate to.</param>
    void Navigate(Uri url);

    /// <summary>
    /// Loads or navigates to the given content with a base URI for relative internal URIs in the markup content.
    /// </summary>
    /// <param name="text">Content to render in the WebView.</param>
    /// <param name="baseUri">A base URI to use for navigation or security checks.</param>
    void NavigateToString(string text, Uri baseUri);

    /// <summary>
    /// Reloads the current location of the WebView.
    /// </summary>
    bool Refresh();

    /// <summary>
    /// Stop any current navigation events for the WebView.
    /// </summary>
    /// <returns>True when the command was successful.</returns>
    bool Stop();
}
