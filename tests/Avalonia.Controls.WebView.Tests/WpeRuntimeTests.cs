/*
 * Runs against the machine's GLib and WPE WebKit libraries. It checks that WpeRuntime reports the
 * newer API as absent and names the missing API in each resolution error. It also checks that
 * TakeErrorMessage turns a real GError into its UTF-8 message.
 */
using System.Runtime.InteropServices;
using Avalonia.Controls.Linux;
using Avalonia.Platform;
using Xunit;

namespace Avalonia.Controls.WebView.Tests;

public partial class WpeRuntimeTests
{
    /// <summary>
    /// Native GLib calls used to build a real GError for the second test.
    /// </summary>
    [LibraryImport("libglib-2.0.so.0", StringMarshalling = StringMarshalling.Utf8)]
    private static partial uint g_quark_from_string(string name);

    [LibraryImport("libglib-2.0.so.0", StringMarshalling = StringMarshalling.Utf8)]
    private static partial nint g_error_new_literal(uint domain, int code, string message);

    [Fact]
    public void Without_wpe_webkit_2_the_runtime_is_unavailable_and_auto_resolution_fails()
    {
        // This machine has no libWPEWebKit-2.0 (Debian ships only the 1.1 API).
        Assert.False(WpeRuntime.IsAvailable);
        // Auto resolution gives the general message, while each explicitly chosen API names itself
        // in its error.
        Assert.Equal("WPE WebKit libraries are not installed.",
            Assert.Throws<InvalidOperationException>(() => WpeRuntime.ResolveApi(WpeApi.Auto)).Message);
        Assert.Contains("legacy API", Assert.Throws<InvalidOperationException>(() => WpeRuntime.ResolveApi(WpeApi.Legacy)).Message);
        Assert.Contains("WPEPlatform", Assert.Throws<InvalidOperationException>(() => WpeRuntime.ResolveApi(WpeApi.Platform)).Message);
    }

    [Fact]
    public void TakeErrorMessage_reads_and_frees_a_glib_error()
    {
        // The non-ASCII text checks that the message is decoded as UTF-8.
        var error = g_error_new_literal(g_quark_from_string("webview-test"), 3, "connect failed: ünïcode");

        Assert.Equal("connect failed: ünïcode", WpeRuntime.TakeErrorMessage(error));
        // A zero pointer yields null rather than a message.
        Assert.Null(WpeRuntime.TakeErrorMessage(0));
    }
}
