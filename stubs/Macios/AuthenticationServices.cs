// Stand-in for the AuthenticationServices wrappers (ASWebAuthenticationSession and its presentation context and callback).
// There is no system browser sheet here: a session starts only when a presenter (the part that plays the user and the
// browser) is set, and it completes the way the native completion handler does, with a callback URL or an NSError.
using System;
using System.Threading.Tasks;

namespace Avalonia.Controls.Macios.Interop.AuthenticationServices;

internal sealed class ASWebAuthenticationPresentationContextProviding(nint window) : NSObject
{
    public nint Window { get; } = window;
}

internal sealed class ASWebAuthenticationSessionCallback : NSObject
{
    private ASWebAuthenticationSessionCallback(string scheme)
    {
        Scheme = scheme;
    }

    public string Scheme { get; }

    public static ASWebAuthenticationSessionCallback FromCustomScheme(NSString scheme) => new(NSString.GetString(scheme.Handle)!);
}

internal sealed class ASWebAuthenticationSession : NSObject
{
    private readonly TaskCompletionSource<Uri> _completion;

    private ASWebAuthenticationSession(string url, string scheme, TaskCompletionSource<Uri> completion)
    {
        Url = url;
        CallbackScheme = scheme;
        _completion = completion;
    }

    /// <summary>Shows the session to the user; null means no browser sheet exists on this machine.</summary>
    public static Action<ASWebAuthenticationSession>? Presenter { get; set; }

    public string Url { get; }

    public string CallbackScheme { get; }

    public ASWebAuthenticationPresentationContextProviding? PresentationContextProvider { get; set; }

    public bool PrefersEphemeralWebBrowserSession { get; set; }

    public static ASWebAuthenticationSession InitWithURL(NSUrl url, NSString callbackScheme, TaskCompletionSource<Uri> completion) =>
        new(NSString.GetString(url.Handle)!, NSString.GetString(callbackScheme.Handle)!, completion);

    public static ASWebAuthenticationSession InitWithURL(NSUrl url, ASWebAuthenticationSessionCallback callback, TaskCompletionSource<Uri> completion) =>
        new(NSString.GetString(url.Handle)!, callback.Scheme, completion);

    public void Start()
    {
        var presenter = Presenter ?? throw new PlatformNotSupportedException("No web authentication session can be shown on this machine.");
        presenter(this);
    }

    /// <summary>The native completion handler: a callback URL (NSURL handle) or an NSError handle.</summary>
    public void Complete(nint callbackUrl, nint error)
    {
        if (error != 0)
            _completion.TrySetException(NSError.ToException(error));
        else
            _completion.TrySetResult(new Uri(NSString.GetString(callbackUrl)!));
    }
}
