using System.Net;
using System.Net.Sockets;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Input;
using Avalonia.Threading;
using Avalonia.VisualTree;
using Microsoft.AspNetCore.Builder;
using PostIt.Services;
using PostIt.ViewModels;
using Yavsc.Blogspot;

[assembly: AvaloniaTestApplication(typeof(PostIt.Tests.Session))]

namespace PostIt.Tests;

/// <summary>
/// One run of PostIt as Program joins it (App.CreateRoot in a window), on its own stand-in server
/// on a free loopback port; Server is a client of that server for checking what reached it.
/// </summary>
public sealed class Session : IAsyncDisposable
{
    private WebApplication? _host;

    public static AppBuilder BuildAvaloniaApp() =>
        AppBuilder.Configure<App>().UseHeadless(new AvaloniaHeadlessPlatformOptions());

    public required Window Window { get; init; }
    public required NavigationPage Nav { get; init; }
    public required BlogApi Server { get; init; }
    public MainViewModel Vm => (MainViewModel)Nav.NavigationStack[0].DataContext!;

    public static async Task<Session> StartAsync(bool serverUp = true)
    {
        WebApplication? host = null;
        string url;
        if (serverUp)
        {
            host = BlogServer.Create(["--port", "0"]);
            await host.StartAsync();
            url = host.Urls.First();
        }
        else
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            url = $"http://{probe.LocalEndpoint}";
            probe.Stop();
        }

        var nav = ((App)Application.Current!).CreateRoot(["--server", url]);
        // The page slide waits on a render clock that the headless platform does not run; the stack is the same without it.
        nav.PageTransition = null;
        var window = new Window { Width = 1400, Height = 1000, Content = nav };
        window.Show();
        var s = new Session { Window = window, Nav = nav, Server = new BlogApi(new Uri(url)), _host = host };
        await Until(() => s.Vm.IsLoaded || s.Vm.StatusMessage != null);
        return s;
    }

    public static async Task Until(Func<bool> done)
    {
        for (var i = 0; i < 200 && !done(); i++)
        {
            Dispatcher.UIThread.RunJobs();
            await Task.Delay(20);
        }

        Dispatcher.UIThread.RunJobs();
        Assert.True(done());
    }

    public T Find<T>(Func<T, bool> match) where T : Control
    {
        Dispatcher.UIThread.RunJobs();
        return Window.GetVisualDescendants().OfType<T>().First(c => c.IsEffectivelyVisible && match(c));
    }

    /// <summary>A left click at the middle of the first visible control of type T that matches.</summary>
    public void Click<T>(Func<T, bool> match) where T : Control
    {
        var c = Find(match);
        var p = c.TranslatePoint(new Point(c.Bounds.Width / 2, c.Bounds.Height / 2), Window)!.Value;
        Window.MouseDown(p, MouseButton.Left);
        Window.MouseUp(p, MouseButton.Left);
        Dispatcher.UIThread.RunJobs();
    }

    public void ClickButton(string content) => Click<Button>(b => Equals(b.Content, content));

    public void ClickText(string text) => Click<TextBlock>(t => t.Text == text);

    public void Type(string placeholder, string text) => Find<TextBox>(t => t.PlaceholderText == placeholder).Text = text;

    public async Task<BlogPostDto?> PostAsync(string title) => (await Server.GetPostsAsync()).FirstOrDefault(p => p.Title == title);

    public async ValueTask DisposeAsync()
    {
        Window.Close();
        if (_host != null)
        {
            await _host.StopAsync();
            await _host.DisposeAsync();
        }
    }
}
