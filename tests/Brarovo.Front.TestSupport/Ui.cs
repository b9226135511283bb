// Shared by the two plug-ins' test projects: each compiles this file with its own MessageBoxWindow namespace
// and its plug-in class as PluginUnderTest (see their project files).
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Input;
using Avalonia.Threading;

/// <summary>Drives the headless UI thread while the plug-in's workers wait on it.</summary>
static class Ui
{
    public static readonly List<MessageBoxWindow> Open = new();

    static Ui()
    {
        Window.WindowOpenedEvent.AddClassHandler<MessageBoxWindow>((w, _) => Open.Add(w));
        Window.WindowClosedEvent.AddClassHandler<MessageBoxWindow>((w, _) => Open.Remove(w));
    }

    public static void PumpUntil(Func<bool> done, int ms = 5000)
    {
        for (var end = DateTime.UtcNow.AddMilliseconds(ms); !done(); Thread.Sleep(10))
        {
            Assert.True(DateTime.UtcNow < end, "timed out");
            Dispatcher.UIThread.RunJobs();
        }
    }

    /// <summary>Lets the workers run a while, for what must not happen.</summary>
    public static void Pump(int ms = 300)
    {
        for (var end = DateTime.UtcNow.AddMilliseconds(ms); DateTime.UtcNow < end; Thread.Sleep(10))
            Dispatcher.UIThread.RunJobs();
    }

    public static MessageBoxWindow Dialog()
    {
        PumpUntil(() => Open.Count > 0);
        Dispatcher.UIThread.RunJobs();
        return Open[^1];
    }

    public static void Click(Button button)
    {
        var window = (Window)TopLevel.GetTopLevel(button)!;
        var point = button.TranslatePoint(new Point(button.Bounds.Width / 2, button.Bounds.Height / 2), window)!.Value;
        window.MouseDown(point, MouseButton.Left);
        window.MouseUp(point, MouseButton.Left);
    }

    /// <summary>
    /// Disposes on a worker, right after <paramref name="before"/> on the same worker; the UI thread runs
    /// no job for the first <paramref name="holdMs"/>.
    /// </summary>
    public static void Dispose(IDisposable plugin, Action? before = null, int holdMs = 0)
    {
        var disposing = Task.Run(() => { before?.Invoke(); plugin.Dispose(); });
        Thread.Sleep(holdMs);
        PumpUntil(() => disposing.IsCompleted);
        disposing.GetAwaiter().GetResult();
    }
}

/// <summary>Replaces the plug-in's settings file for one test and puts the shipped one back.</summary>
sealed class SettingsFile : IDisposable
{
    static readonly string PathBesideAssembly = Path.ChangeExtension(typeof(PluginUnderTest).Assembly.Location, ".json");
    readonly string? _shipped = File.Exists(PathBesideAssembly) ? File.ReadAllText(PathBesideAssembly) : null;

    public SettingsFile(string? content)
    {
        if (content is null)
            File.Delete(PathBesideAssembly);
        else
            File.WriteAllText(PathBesideAssembly, content);
    }

    public void Dispose()
    {
        if (_shipped is null)
            File.Delete(PathBesideAssembly);
        else
            File.WriteAllText(PathBesideAssembly, _shipped);
    }
}
