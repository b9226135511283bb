/*
 * Tests the Macios web authentication broker against fake native objects. A replaced session
 * presenter completes each session at once, either with a callback URL or with a fabricated native
 * error. The broker's task then yields the URL or throws NSErrorException. A second test checks
 * how the platform view handle is found from a top level.
 */
using Avalonia.Controls.Macios;
using Avalonia.Controls.Macios.Interop;
using Avalonia.Controls.Macios.Interop.AuthenticationServices;
using Avalonia.Platform;
using Xunit;

namespace Avalonia.Controls.WebView.Tests;

public class MaciosTests
{
    /// <summary>
    /// Exposes only a window handle, whose value the session's presentation provider should report.
    /// </summary>
    private sealed class WindowImpl : ITopLevelImpl
    {
        public IPlatformHandle? Handle { get; } = new PlatformHandle(0x77, "NSWindow");
    }

    /// <summary>
    /// Exposes only a view object, and the broker reads the handle through it.
    /// </summary>
    private sealed class ViewImpl(object? view) : ITopLevelImpl
    {
        public object? View { get; } = view;
    }

    private sealed record ViewHandle(IPlatformHandle Handle);

    /// <summary>
    /// Registers a fake native error object whose properties answer with the given values. The user
    /// info is registered as its own object.
    /// </summary>
    private static nint NSErrorObject(string description, string domain, nint code, Dictionary<string, string?> userInfo) =>
        Libobjc.Register(new Dictionary<string, nint>
        {
            ["localizedDescription"] = NSString.Create(description).Handle,
            ["domain"] = NSString.Create(domain).Handle,
            ["code"] = code,
            ["userInfo"] = Libobjc.Register(userInfo),
        });

    [Fact]
    public async Task Auth_broker_returns_the_callback_url_or_the_session_error()
    {
        ASWebAuthenticationSession? shown = null;
        // Replacing the presenter means no UI is shown. It completes the session synchronously
        // with a URL and a zero error handle.
        ASWebAuthenticationSession.Presenter = session =>
        {
            shown = session;
            using var callback = NSString.Create("myapp://done?code=42");
            session.Complete(callback.Handle, 0);
        };
        var result = await MaciosWebAuthenticationBroker.AuthenticateAsync(
            new Window(new WindowImpl()), new Uri("https://id.example/auth?client_id=c"), "myapp", ephemeral: true);

        Assert.Equal(new Uri("myapp://done?code=42"), result);
        Assert.Equal(("https://id.example/auth?client_id=c", "myapp", true, (nint)0x77),
            (shown!.Url, shown.CallbackScheme, shown.PrefersEphemeralWebBrowserSession, shown.PresentationContextProvider!.Window));

        // A zero URL together with an error handle makes the broker throw.
        ASWebAuthenticationSession.Presenter = session => session.Complete(0,
            NSErrorObject("The user canceled login.", "com.apple.AuthenticationServices.WebAuthenticationSession", 1,
                new Dictionary<string, string?> { ["reason"] = "cancel" }));
        var error = await Assert.ThrowsAsync<NSErrorException>(() => MaciosWebAuthenticationBroker.AuthenticateAsync(
            new Window(new WindowImpl()), new Uri("https://id.example/auth"), "myapp", ephemeral: false));

        Assert.Equal("The user canceled login.", error.Message);
        Assert.Equal(("com.apple.AuthenticationServices.WebAuthenticationSession", (nint)1), (error.Domain, error.Code));
        // The user info entries are copied into the exception's Data.
        Assert.Equal("cancel", error.Data["reason"]);
        Assert.Throws<ArgumentNullException>(() => NSError.ToException(0));
    }

    [Fact]
    public void Platform_view_handle_walks_the_top_level_and_gives_zero_when_a_step_is_missing()
    {
        var view = new ViewHandle(new PlatformHandle(0x99, "UIView"));

        Assert.Equal((nint)0x99, MaciosWebAuthenticationBroker.GetPlatformViewHandle(new TopLevel(new ViewImpl(view))));
        // A null view, or an impl with no view as on the next line, gives 0. The window's own
        // handle is not used as a fallback.
        Assert.Equal(0, MaciosWebAuthenticationBroker.GetPlatformViewHandle(new TopLevel(new ViewImpl(null))));
        Assert.Equal(0, MaciosWebAuthenticationBroker.GetPlatformViewHandle(new TopLevel(new WindowImpl())));
    }
}
