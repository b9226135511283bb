/*
 * Runs a web sign-in through the Apple authentication session on macOS and iOS and returns the
 * callback URI. AuthenticateAsync gets a native window handle from the TopLevel and wraps it in a
 * presentation context provider. It then builds a session that completes a shared
 * TaskCompletionSource, starts it and awaits that task. The session and the provider are disposed
 * after the await, whether it returns or throws.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using Avalonia.Controls.Macios.Interop;
using Avalonia.Controls.Macios.Interop.AuthenticationServices;
using Avalonia.Platform;

namespace Avalonia.Controls.Macios;

[SupportedOSPlatform("macos10.15")]
[SupportedOSPlatform("ios13.0")]
internal static class MaciosWebAuthenticationBroker
{
    public static async Task<Uri> AuthenticateAsync(
        TopLevel topLevel,
        Uri requestUri,
        string scheme,
        bool ephemeral)
    {
        // RunContinuationsAsynchronously keeps the awaiting code from running inline inside the
        // native callback that sets the result.
        var completion = new TaskCompletionSource<Uri>(TaskCreationOptions.RunContinuationsAsynchronously);
        var context = new ASWebAuthenticationPresentationContextProviding(GetWindowHandle(topLevel));

        try
        {
            var session = CreateSession(requestUri, scheme, completion);
            try
            {
                session.PresentationContextProvider = context;
                session.PrefersEphemeralWebBrowserSession = ephemeral;
                session.Start();
                return await completion.Task;
            }
            finally
            {
                session.Dispose();
            }
        }
        finally
        {
            context.Dispose();
        }
    }

    private static ASWebAuthenticationSession CreateSession(
        Uri requestUri,
        string scheme,
        TaskCompletionSource<Uri> completion)
    {
        // These native objects are disposed when the method returns, after the session has been
        // initialized with them.
        using var url = NSString.Create(requestUri.AbsoluteUri);
        using var nsUrl = new NSUrl(url);
        using var nsScheme = NSString.Create(scheme);

        // On iOS 17.4 or macOS 14.4 and later the scheme goes in wrapped as a callback object;
        // earlier systems take the bare scheme string.
        if (OperatingSystem.IsIOSVersionAtLeast(17, 4) || OperatingSystem.IsMacOSVersionAtLeast(14, 4))
        {
            return ASWebAuthenticationSession.InitWithURL(
                nsUrl,
                ASWebAuthenticationSessionCallback.FromCustomScheme(nsScheme),
                completion);
        }

        return ASWebAuthenticationSession.InitWithURL(nsUrl, nsScheme, completion);
    }

    private static nint GetWindowHandle(TopLevel topLevel)
    {
        // A Window's platform handle is returned as is. Any other TopLevel's handle is a view, and
        // its containing window is looked up instead.
        if (topLevel is Window window)
            return window.TryGetPlatformHandle()!.Handle;

        if (topLevel.TryGetPlatformHandle() is { } view)
            return AppleView.GetWindow(view.Handle);

        if (OperatingSystem.IsIOS() || OperatingSystem.IsTvOS())
        {
            return AppleView.GetWindow(GetPlatformViewHandle(topLevel));
        }

        return nint.Zero;
    }

    [UnconditionalSuppressMessage("AOT", "IL3050")]
    [UnconditionalSuppressMessage("Trimming", "IL2075")]
    internal static nint GetPlatformViewHandle(TopLevel topLevel)
    {
        // Walks PlatformImpl.View.Handle.Handle by reflection. Any missing property or non-nint
        // value along the way yields zero.
        var implType = topLevel.PlatformImpl?.GetType();

        var implView = implType?.GetProperty("View")?.GetValue(topLevel.PlatformImpl);
        var handleProp = implView?.GetType().GetProperty("Handle")?.GetValue(implView);
        var handle = handleProp?.GetType().GetProperty("Handle")?.GetValue(handleProp);

        if (handle is nint ptr)
        {
            return ptr;
        }

        return nint.Zero;
    }
}
