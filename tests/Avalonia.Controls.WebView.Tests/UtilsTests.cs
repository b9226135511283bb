/*
 * Covers small helpers used by the web view code. These are query string parsing and splitting,
 * deserializing OAuth 2 authorization server metadata, and the double-buffered bitmap frame chain.
 * The tests also check the default or throwing members of the per-platform environment options and
 * of the linked-away WebView2 composition adapter.
 */
using System.Text.Json;
using Avalonia.Controls.OAuth2.MetadataClient;
using Avalonia.Controls.Rendering;
using Avalonia.Controls.Utils;
using Avalonia.Controls.Win.WebView2;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Xunit;

namespace Avalonia.Controls.WebView.Tests;

public class UtilsTests
{
    [Fact]
    public void UriQuery_parses_and_splits_queries()
    {
        // Only the first '=' splits a pair. Empty segments and the trailing '&' are skipped, and
        // percent escapes are decoded.
        var parsed = UriQuery.Parse("?k=a=b&x&a=1&b=2&a=3&&c=%20+d&");

        // A repeated name is dropped entirely, a name without '=' maps to "", '+' stays as it is.
        Assert.Equal(new Dictionary<string, string> { ["k"] = "a=b", ["x"] = "", ["b"] = "2", ["c"] = " +d" }, parsed);
        // The Uri overload decodes the query the same way.
        Assert.Equal("v w", UriQuery.Parse(new Uri("https://h/p?n=v%20w"))["n"]);
        // A relative Uri yields an empty map even though its text contains a query.
        Assert.Empty(UriQuery.Parse(new Uri("p?n=v", UriKind.Relative)));
        // Split keeps every segment and pairs the decoded name with the raw segment text. A
        // name-only segment pairs with itself.
        Assert.Equal(new[] { ("a b", "a%20b=1"), ("c", "c") }, UriQuery.Split("?a%20b=1&&c&"));
    }

    [Fact]
    public void Authorization_server_metadata_reads_a_discovery_document()
    {
        const string json = """
            {"issuer":"https://id.example","authorization_endpoint":"https://id.example/auth",
             "token_endpoint":"https://id.example/token","code_challenge_methods_supported":["S256","plain"],
             "scopes_supported":["openid"],"jwks_uri":"https://id.example/keys"}
            """;

        // Snake_case JSON names map onto the properties, and a field absent from the document
        // stays null.
        var metadata = JsonSerializer.Deserialize<AuthorizationServerMetadata>(json)!;

        Assert.Equal("https://id.example", metadata.Issuer);
        Assert.Equal("https://id.example/auth", metadata.AuthorizationEndpoint);
        Assert.Equal("https://id.example/token", metadata.TokenEndpoint);
        Assert.Equal(new[] { "S256", "plain" }, metadata.CodeChallengeMethodsSupported);
        Assert.Equal(new[] { "openid" }, metadata.ScopesSupported);
        Assert.Null(metadata.ResponseTypesSupported);
    }

    [Fact]
    public void Bitmap_frame_chain_reuses_equal_sizes_and_publishes_on_release()
    {
        using var chain = new BitmapFrameChain(PixelFormat.Bgra8888, AlphaFormat.Premul);

        // A frame is leased for writing and does not become current until its lease is disposed.
        // It gets 96 DPI and the chain's formats.
        var lease = chain.Producer.GetNextFrame(new PixelSize(4, 2), out var first);
        Assert.Null(chain.CurrentFrame);
        Assert.Equal((new PixelSize(4, 2), new Vector(96, 96), PixelFormat.Bgra8888, AlphaFormat.Premul),
            (first.PixelSize, first.Dpi, first.Format, first.AlphaFormat));
        lease.Dispose();
        Assert.Same(first, chain.CurrentFrame);

        // While the size stays the same, two frames alternate: first, second, then first again.
        chain.Producer.GetNextFrame(new PixelSize(4, 2), out var second).Dispose();
        chain.Producer.GetNextFrame(new PixelSize(4, 2), out var third).Dispose();
        Assert.NotSame(first, second);
        Assert.Same(first, third);

        // A new size frees the back frame and creates a new one.
        chain.Producer.GetNextFrame(new PixelSize(8, 8), out var resized).Dispose();
        // The frame freed is second, the one that was not current before the resize.
        Assert.True(second.IsDisposed);
        Assert.Equal(new PixelSize(8, 8), resized.PixelSize);
        Assert.Same(resized, chain.CurrentFrame);
    }

    [Fact]
    public void Linked_away_parts_throw_and_environment_options_have_their_defaults()
    {
        var comp = new WebView2CompAdapter();
        // Each member of the linked-away adapter throws NotSupportedException with the same
        // message.
        Assert.Equal("Linked away", Assert.Throws<NotSupportedException>(() => comp.Handle).Message);
        Assert.Equal("Linked away", Assert.Throws<NotSupportedException>(() => comp.HandleDescriptor).Message);
        Assert.Equal("Linked away", Assert.Throws<NotSupportedException>(() => comp.GetCursorChanged()).Message);
        // Setting either of these two options throws NotSupportedException, while the browser and
        // Linux args below report their defaults.
        Assert.Throws<NotSupportedException>(() => new AndroidWebViewEnvironmentRequestedEventArgs { DomStorageEnabled = true });
        Assert.Throws<NotSupportedException>(() => new AppleWKWebViewEnvironmentRequestedEventArgs { NonPersistentDataStore = true });

        var browser = new BrowserWebViewEnvironmentRequestedEventArgs(new DeferralManager());
        Assert.True(browser.EnablePostMessageBridge);
        Assert.Null(browser.Sandbox);

        var linux = new LinuxWpeWebViewEnvironmentRequestedEventArgs();
        Assert.Equal(WpeRenderingMode.SharedMemory, linux.RenderingMode);
        Assert.False(linux.PreferWebKitGtkInstead);
        Assert.Null(linux.DataDirectory);
    }
}
