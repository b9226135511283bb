/*
 * Drives WebView2HwndAdapter with recording fakes of the WebView2 COM interfaces. FakeWebView2
 * builds an environment whose controller creation calls its completion handler synchronously, so
 * CreateAdapterAsync finishes at once. Tests then fetch the event handlers the adapter passed to
 * its add_ calls and invoke them with fake event args. They check both the adapter's events and
 * the calls it makes back, such as SetCancel. Other tests cover completion handlers turning
 * HRESULTs into results or exceptions, controller options, cleanup after a failed setup, and a
 * byte-array IStream for PDF output.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using Avalonia.Controls.Win.Interop;
using Avalonia.Controls.Win.WebView2;
using Avalonia.Controls.Win.WebView2.Interop;
using Avalonia.Platform;
using Xunit;

namespace Avalonia.Controls.WebView.Tests;

public class WebView2Tests
{
    /// <summary>
    /// A generic COM failure HRESULT, used both as a failing return value and as a failing creation
    /// result.
    /// </summary>
    private const int E_FAIL = unchecked((int)0x80004005);
    /// <summary>
    /// A fake parent window. The adapter reports it as its handle and passes its value to
    /// controller creation.
    /// </summary>
    private static readonly IPlatformHandle Child = new PlatformHandle(0x42, "HWND");

    /// <summary>
    /// Creates a fresh options object on each call, because some tests change it.
    /// </summary>
    private static WindowsWebView2EnvironmentRequestedEventArgs Options() => new(new DeferralManager());

    /// <summary>
    /// A fake WebView2 environment whose controller is created at once, with its core web view.
    /// </summary>
    private static (ICoreWebView2Environment10 Env, ICoreWebView2Controller2 Controller, ICoreWebView2_16 Core) FakeWebView2(
        Func<string, object?[], object?>? core = null, int createResult = 0)
    {
        var webView = Fake.Create<ICoreWebView2_16>(core);
        var controller = Fake.Create<ICoreWebView2Controller2>((name, _) => name == "GetCoreWebView2" ? webView : null);
        var options = Fake.Create<ICoreWebView2ControllerOptions>();
        // When this returns null, Fake falls back to a default value, so HRESULT returns become 0
        // and unlisted calls succeed.
        var env = Fake.Create<ICoreWebView2Environment10>((name, args) =>
        {
            // This is checked first because the name also starts with the prefix tested below.
            if (name == "CreateCoreWebView2ControllerOptions")
                return options;
            if (name.StartsWith("CreateCoreWebView2Controller"))
                ((ICoreWebView2CreateCoreWebView2ControllerCompletedHandler)args[^1]!).Invoke(createResult, createResult == 0 ? controller : null!);
            return null;
        });
        return (env, controller, webView);
    }

    /// <summary>
    /// Fetches the handler object the adapter passed as the first argument of its latest call to
    /// the named add_ method.
    /// </summary>
    private static T Handler<T>(object fake, string add) => (T)Fake.Of(fake).Call(add)[0]!;

    [Fact]
    public async Task Navigation_events_reach_the_adapter_with_their_data()
    {
        // GetSource supplies the URI reported with the completed navigation.
        var (env, controller, core) = FakeWebView2((name, _) => name == "GetSource" ? "https://site.example/done" : null);
        var adapter = (WebView2HwndAdapter)await WebView2HwndAdapter.CreateAdapterAsync(Child, env, Options());
        var seen = new List<object>();
        // Cancelling here should reach the native args as SetCancel(1).
        adapter.NavigationStarted += (_, e) => { seen.Add(e.Request!); e.Cancel = true; };
        adapter.NavigationCompleted += (_, e) => seen.Add((e.Request!, e.IsSuccess));
        adapter.NewWindowRequested += (_, e) => { seen.Add(e.Request!); e.Handled = true; };

        var starting = Fake.Create<ICoreWebView2NavigationStartingEventArgs>((n, _) => n == "GetUri" ? "https://site.example/next" : null);
        // Invokes the adapter's own handler the way the native side would, with the fake core as
        // sender.
        Handler<ICoreWebView2NavigationStartingEventHandler>(core, "add_NavigationStarting").Invoke(core, starting);
        // A relative URI is neither reported nor cancelled.
        var relative = Fake.Create<ICoreWebView2NavigationStartingEventArgs>((n, _) => n == "GetUri" ? "next.html" : null);
        Handler<ICoreWebView2NavigationStartingEventHandler>(core, "add_NavigationStarting").Invoke(core, relative);
        // The BOOL value 1 arrives in the event as IsSuccess true.
        var completed = Fake.Create<ICoreWebView2NavigationCompletedEventArgs>((n, _) => n == "GetIsSuccess" ? 1 : null);
        Handler<ICoreWebView2NavigationCompletedEventHandler>(core, "add_NavigationCompleted").Invoke(core, completed);
        var window = Fake.Create<ICoreWebView2NewWindowRequestedEventArgs>((n, _) => n == "GetUri" ? "https://popup.example/" : null);
        Handler<ICoreWebView2NewWindowRequestedEventHandler>(core, "add_NewWindowRequested").Invoke(core, window);

        Assert.Equal(new object[]
        {
            new Uri("https://site.example/next"),
            (new Uri("https://site.example/done"), true),
            new Uri("https://popup.example/"),
        }, seen);
        // Booleans cross the COM boundary as the int 1.
        Assert.Equal(1, Fake.Of(starting).Call("SetCancel")[0]);
        Assert.DoesNotContain(Fake.Of(relative).Calls, c => c.Name == "SetCancel");
        Assert.Equal(1, Fake.Of(window).Call("SetHandled")[0]);
    }

    [Fact]
    public async Task Message_resource_focus_and_process_events_reach_the_adapter()
    {
        var (env, controller, core) = FakeWebView2();
        var adapter = (WebView2HwndAdapter)await WebView2HwndAdapter.CreateAdapterAsync(Child, env, Options());
        var seen = new List<object?>();
        // Keeps the headers object reachable after the handler returns, so its disposal can be
        // checked.
        NativeHeadersCollectionHolder headersSeen = new();
        adapter.WebMessageReceived += (_, e) => seen.Add(e.Body);
        adapter.WebResourceRequested += (_, e) =>
        {
            headersSeen.Headers = e.Request!.Headers;
            seen.Add((e.Request.Method!.Method, e.Request.Uri, e.Request.Headers!["Accept"], e.Request.Headers.Count()));
        };
        adapter.LostFocus += (_, direction) => seen.Add(direction);
        adapter.GotFocus += (_, _) => seen.Add("got focus");
        adapter.ProcessTerminated += (_, e) => seen.Add(e.Reason);

        // A string message arrives as is; any other value falls back to its JSON text.
        var text = Fake.Create<ICoreWebView2WebMessageReceivedEventArgs>((n, a) => { a[0] = "hello"; return 0; });
        var json = Fake.Create<ICoreWebView2WebMessageReceivedEventArgs>((n, _) => n == "WebMessageAsJson" ? "{\"a\":1}" : E_FAIL);
        var messages = Handler<ICoreWebView2WebMessageReceivedEventHandler>(core, "add_WebMessageReceived");
        messages.Invoke(core, text);
        messages.Invoke(core, json);

        var headers = new Dictionary<string, string> { ["Accept"] = "text/html", ["X-Id"] = "7" };
        // The headers come from a fake collection holding two entries.
        var request = Fake.Create<ICoreWebView2WebResourceRequest>((n, _) => n switch
        {
            "GetUri" => "app://local/index.html",
            "GetMethod" => "POST",
            "GetHeaders" => FakeHeaders(headers),
            _ => null,
        });
        // Every call on these args returns the request, whichever getter is used.
        var resource = Fake.Create<ICoreWebView2WebResourceRequestedEventArgs>((n, _) => request);
        Handler<ICoreWebView2WebResourceRequestedEventHandler>(core, "add_WebResourceRequested").Invoke(core, resource);

        // The handler for focus requests is registered on the controller, not on the core web
        // view.
        var focus = Handler<ICoreWebView2MoveFocusRequestedEventHandler>(controller, "add_MoveFocusRequested");
        // NEXT and PREVIOUS map to the matching directions, and PROGRAMMATIC maps to Unknown, as
        // the expected list shows.
        foreach (var reason in new[] { COREWEBVIEW2_MOVE_FOCUS_REASON.COREWEBVIEW2_MOVE_FOCUS_REASON_NEXT,
                     COREWEBVIEW2_MOVE_FOCUS_REASON.COREWEBVIEW2_MOVE_FOCUS_REASON_PREVIOUS,
                     COREWEBVIEW2_MOVE_FOCUS_REASON.COREWEBVIEW2_MOVE_FOCUS_REASON_PROGRAMMATIC })
            focus.Invoke(controller, Fake.Create<ICoreWebView2MoveFocusRequestedEventArgs>((_, _) => reason));
        // GotFocus is raised with a zero args value.
        Handler<ICoreWebView2FocusChangedEventHandler>(controller, "add_GotFocus").Invoke(controller, 0);

        var processFailed = Handler<ICoreWebView2ProcessFailedEventHandler>(core, "add_ProcessFailed");
        // Three failure kinds go in but only two reasons come out, because the unresponsive kind
        // raises no ProcessTerminated event.
        foreach (var kind in new[] { COREWEBVIEW2_PROCESS_FAILED_KIND.COREWEBVIEW2_PROCESS_FAILED_KIND_RENDER_PROCESS_EXITED,
                     COREWEBVIEW2_PROCESS_FAILED_KIND.COREWEBVIEW2_PROCESS_FAILED_KIND_RENDER_PROCESS_UNRESPONSIVE,
                     COREWEBVIEW2_PROCESS_FAILED_KIND.COREWEBVIEW2_PROCESS_FAILED_KIND_BROWSER_PROCESS_EXITED })
            processFailed.Invoke(core, Fake.Create<ICoreWebView2ProcessFailedEventArgs>((_, _) => kind));

        // The header count of 2 comes from walking the fake iterator to its end.
        Assert.Equal(new object?[]
        {
            "hello", "{\"a\":1}",
            ("POST", new Uri("app://local/index.html"), "text/html", 2),
            IWebViewAdapterWithFocus.LostFocusDirection.Next, IWebViewAdapterWithFocus.LostFocusDirection.Previous,
            IWebViewAdapterWithFocus.LostFocusDirection.Unknown, "got focus",
            "RenderProcessExited", "BrowserProcessExited",
        }, seen);
        // The headers only live while the handler runs.
        Assert.Throws<ObjectDisposedException>(() => headersSeen.Headers!["Accept"]);
    }

    /// <summary>
    /// Using a class instance lets the handler lambda and the final assertion share one field.
    /// </summary>
    private sealed class NativeHeadersCollectionHolder
    {
        public Utils.NativeHeadersCollection? Headers { get; set; }
    }

    /// <summary>
    /// BOOL answers are 1 or 0. GetHeader throws KeyNotFoundException for a name not in the map.
    /// Each GetIterator call starts a new iterator over a copy of the entries.
    /// </summary>
    private static ICoreWebView2HttpRequestHeaders FakeHeaders(Dictionary<string, string> headers) =>
        Fake.Create<ICoreWebView2HttpRequestHeaders>((n, a) => n switch
        {
            "Contains" => headers.ContainsKey((string)a[0]!) ? 1 : 0,
            "GetHeader" => headers[(string)a[0]!],
            "GetIterator" => FakeIterator(headers.ToList()),
            _ => null,
        });

    /// <summary>
    /// index is shared by all calls on one iterator. GetCurrentHeader writes the name and value
    /// into the two out arguments. MoveNext advances and reports whether an item remains, and any
    /// other call reports whether the current index is in range. With two entries, the iterator
    /// starts at index 0, the first MoveNext gives 1 and the second gives 0.
    /// </summary>
    private static ICoreWebView2HttpHeadersCollectionIterator FakeIterator(List<KeyValuePair<string, string>> items)
    {
        var index = 0;
        return Fake.Create<ICoreWebView2HttpHeadersCollectionIterator>((n, a) =>
        {
            switch (n)
            {
                case "GetCurrentHeader":
                    (a[0], a[1]) = (items[index].Key, items[index].Value);
                    return null;
                case "MoveNext":
                    return ++index < items.Count ? 1 : 0;
                default:
                    return index < items.Count ? 1 : 0;
            }
        });
    }

    [Fact]
    public async Task Completion_handlers_give_the_result_or_fault_the_task()
    {
        // Both completion handlers are called synchronously from inside the method call, with S_OK
        // and a result.
        var (env, _, core) = FakeWebView2((name, args) =>
        {
            if (name == "ExecuteScript")
                ((ICoreWebView2ExecuteScriptCompletedHandler)args[1]!).Invoke(0, "2");
            if (name == "PrintToPdfStream")
                ((ICoreWebView2PrintToPdfStreamCompletedHandler)args[1]!).Invoke(0, new ComStream([1, 2, 3, 4, 5]));
            return null;
        });
        var adapter = (WebView2HwndAdapter)await WebView2HwndAdapter.CreateAdapterAsync(Child, env, Options());

        Assert.Equal("2", await adapter.InvokeScript("1+1"));
        // The script text is passed as the first argument of ExecuteScript.
        Assert.Equal("1+1", Fake.Of(core).Call("ExecuteScript")[0]);

        await using var pdf = await adapter.PrintToPdfStreamAsync();
        Assert.Equal(5, pdf.Length);
        // At position 3 of five bytes, a 4-byte read copies min(4, 5 − 3) = 2 bytes, 4 and 5, and
        // the rest of the buffer stays zero.
        pdf.Position = 3;
        var buffer = new byte[4];
        Assert.Equal(2, pdf.Read(buffer, 0, 4));
        Assert.Equal(new byte[] { 4, 5, 0, 0 }, buffer);

        // These handlers are built directly. A failing HRESULT such as E_FAIL faults Result with a
        // COMException.
        var cookies = new WebView2GetCookiesCompletedHandler();
        cookies.Invoke(E_FAIL, null!);
        await Assert.ThrowsAsync<COMException>(() => cookies.Result.Task);
        // S_FALSE maps to no exception of its own, so it becomes a Win32Exception.
        var script = new WebView2ExecuteScriptCompletedHandler();
        script.Invoke(1, null!);
        await Assert.ThrowsAsync<Win32Exception>(() => script.Result.Task);
    }

    [Fact]
    public async Task Hwnd_adapter_uses_controller_options_only_for_private_mode_or_a_profile()
    {
        var (env, _, _) = FakeWebView2();
        var adapter = await WebView2HwndAdapter.CreateAdapterAsync(Child, env, Options());
        Assert.Equal((0x42, "HWND"), (adapter.Handle, adapter.HandleDescriptor));
        // Without options the plain creation method is used, with the parent handle as its first
        // argument.
        Assert.Equal((nint)0x42, Fake.Of(env).Call("CreateCoreWebView2Controller")[0]);

        var (privateEnv, _, _) = FakeWebView2();
        var privateOptions = Options();
        privateOptions.IsInPrivateModeEnabled = true;
        privateOptions.ProfileName = "work";
        await WebView2HwndAdapter.CreateAdapterAsync(Child, privateEnv, privateOptions);
        // Private mode plus a profile name selects the WithOptions method. Its second argument is
        // the fake options object, whose setter calls are read back here.
        var options = Fake.Of(Fake.Of(privateEnv).Call("CreateCoreWebView2ControllerWithOptions")[1]!);
        Assert.Equal(new object?[] { true }, options.Call("SetIsInPrivateModeEnabled"));
        Assert.Equal(new object?[] { "work" }, options.Call("SetProfileName"));

        // Only HWND parents can host the child window.
        Assert.Throws<InvalidOperationException>(() => adapter.SetParent(new PlatformHandle(1, "NSView")));
    }

    [Fact]
    public async Task Hwnd_adapter_creation_fails_on_an_error_and_closes_a_half_initialized_controller()
    {
        var (failingEnv, _, _) = FakeWebView2(createResult: E_FAIL);
        await Assert.ThrowsAsync<COMException>(() => WebView2HwndAdapter.CreateAdapterAsync(Child, failingEnv, Options()));

        // Here creation succeeds, but registering NavigationStarting throws after the controller
        // already exists.
        var (env, controller, _) = FakeWebView2((name, _) => name == "add_NavigationStarting" ? throw new COMException("gone", E_FAIL) : null);
        await Assert.ThrowsAsync<COMException>(() => WebView2HwndAdapter.CreateAdapterAsync(Child, env, Options()));
        // The controller has been closed by the time the exception leaves CreateAdapterAsync.
        Assert.Contains(Fake.Of(controller).Calls, c => c.Name == "Close");
    }

    /// <summary>
    /// A COM IStream over a byte array, as WebView2 hands out a printed PDF.
    /// </summary>
    private sealed unsafe class ComStream(byte[] data) : IComStream
    {
        /// <summary>
        /// The position is shared by Read and Seek and starts at 0.
        /// </summary>
        private int _position;

        public int Read(byte* pv, uint cb, uint* pcbRead)
        {
            // Reads at most the bytes left after the position, and returns S_OK even for a short
            // read.
            var count = Math.Min((int)cb, data.Length - _position);
            data.AsSpan(_position, count).CopyTo(new Span<byte>(pv, count));
            _position += count;
            *pcbRead = (uint)count;
            return 0;
        }

        public int Seek(long dlibMove, int dwOrigin, out ulong plibNewPosition)
        {
            // A dwOrigin of 0 measures from the start, 1 from the current position, and any other
            // value from the end. For example, Seek(3, 0) gives 3.
            _position = (int)dlibMove + dwOrigin switch { 0 => 0, 1 => _position, _ => data.Length };
            plibNewPosition = (ulong)_position;
            return 0;
        }

        /// <summary>
        /// Writes only the data length into the caller's structure, at a fixed offset, and fills in
        /// nothing else.
        /// </summary>
        public int Stat(nint pstatstg, int grfStatFlag)
        {
            *(long*)(pstatstg + 16) = data.Length;
            return 0;
        }

        public int Write(byte* pv, uint cb, uint* pcbWritten) => throw new NotSupportedException();
        public int SetSize(ulong libNewSize) => throw new NotSupportedException();
        public int CopyTo(IComStream pstm, ulong cb, out ulong pcbRead, out ulong pcbWritten) => throw new NotSupportedException();
        public int Commit(int grfCommitFlags) => throw new NotSupportedException();
        public int Revert() => throw new NotSupportedException();
        public int LockRegion(ulong libOffset, ulong cb, int dwLockType) => throw new NotSupportedException();
        public int UnlockRegion(ulong libOffset, ulong cb, int dwLockType) => throw new NotSupportedException();
        public int Clone(out IComStream ppstm) => throw new NotSupportedException();
    }
}
