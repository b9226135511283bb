using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace Avalonia.FreeDesktop.AtSpi.Tests;

/// <summary>
/// A private session bus: dbus-daemon started with its own XDG_RUNTIME_DIR, ended by its pid.
/// Services it activates (the accessibility bus launcher, and through it the registry) get the
/// same runtime dir and leave when the bus goes.
/// </summary>
public sealed class PrivateBus : IDisposable
{
    private readonly int _pid;

    public PrivateBus()
    {
        RuntimeDir = Path.Combine(Path.GetTempPath(), "atspi-test-" + Guid.NewGuid().ToString("N")[..8]);
        Directory.CreateDirectory(RuntimeDir);
        File.SetUnixFileMode(RuntimeDir, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        Address = "unix:path=" + Path.Combine(RuntimeDir, "bus");
        var start = new ProcessStartInfo("dbus-daemon", $"--session --address={Address} --print-pid --fork") { RedirectStandardOutput = true };
        start.Environment["XDG_RUNTIME_DIR"] = RuntimeDir;
        start.Environment["DBUS_SESSION_BUS_ADDRESS"] = Address;
        start.Environment.Remove("DISPLAY");
        start.Environment.Remove("WAYLAND_DISPLAY");
        using var process = Process.Start(start)!;
        var output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        _pid = int.Parse(output.Trim());
    }

    public string RuntimeDir { get; }

    public string Address { get; }

    public void Dispose()
    {
        try
        {
            Process.GetProcessById(_pid).Kill();
        }
        catch (ArgumentException)
        {
        }
        try
        {
            Directory.Delete(RuntimeDir, true);
        }
        catch (IOException)
        {
        }
    }
}

[CollectionDefinition("bus")]
public sealed class BusCollection : ICollectionFixture<PrivateBus>
{
}
