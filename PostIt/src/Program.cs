using System;
using Avalonia;

namespace PostIt;

internal static class Program
{
    /// <summary>
    /// Starts PostIt; "--server URL" (or POSTIT_SERVER) names the blog server.
    /// </summary>
    [STAThread]
    public static void Main(string[] args) => BuildAvaloniaApp().StartWithClassicDesktopLifetime(args);

    public static AppBuilder BuildAvaloniaApp() => AppBuilder.Configure<App>().UsePlatformDetect().LogToTrace();
}
