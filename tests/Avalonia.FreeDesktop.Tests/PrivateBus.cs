using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using FreeDesktopServices;
using Tmds.DBus.Protocol;
using Xunit;

namespace Avalonia.FreeDesktop.Tests;

/// <summary>
/// A private session bus for the tests: its own dbus-daemon with its own XDG_RUNTIME_DIR, ended by
/// its pid.
/// </summary>
public sealed class PrivateBus : IDisposable
{
    private readonly string _runtimeDir = Directory.CreateTempSubdirectory("freedesktop-tests-").FullName;
    private readonly int _pid;

    public string Address { get; }

    public PrivateBus()
    {
        // The socket lives in the runtime folder too, so nothing is left behind in /tmp.
        var start = new ProcessStartInfo("dbus-daemon", $"--session --address=unix:path={_runtimeDir}/bus --print-address=1 --print-pid=1 --fork")
        {
            RedirectStandardOutput = true,
        };
        start.Environment["XDG_RUNTIME_DIR"] = _runtimeDir;
        using var daemon = Process.Start(start)!;
        Address = daemon.StandardOutput.ReadLine()!;
        _pid = int.Parse(daemon.StandardOutput.ReadLine()!);
    }

    public async Task<DBusConnection> ConnectAsync()
    {
        var connection = new DBusConnection(Address);
        await connection.ConnectAsync();
        return connection;
    }

    public void Dispose()
    {
        try { Process.GetProcessById(_pid).Kill(); } catch (ArgumentException) { }
        Directory.Delete(_runtimeDir, true);
    }
}

[CollectionDefinition("bus")]
public sealed class BusCollection : ICollectionFixture<PrivateBus> { }

internal static class Bus
{
    /// <summary>
    /// Exports a handler the way its generated Helper routes it: the found method runs, and a call
    /// that Helper does not know gets UnknownMethod.
    /// </summary>
    public static PathHandler Export(string path, object handler, Func<object, MethodContext, DBusHandler.DBusMethod> find)
        => new(path, context =>
        {
            var method = find(handler, context);
            if (method.IsFound)
            {
                return method.InvokeAsync(context);
            }
            context.ReplyUnknownMethodError();
            return default;
        });

    /// <summary>A raw method call, its reply read by <paramref name="read"/>.</summary>
    public static Task<T> CallAsync<T>(this DBusConnection connection, string destination, string path, string @interface,
        string member, string? signature, BodyWriter? body, MessageValueReader<T> read)
    {
        var writer = connection.GetMessageWriter();
        writer.WriteMethodCallHeader(destination, path, @interface, member, signature);
        body?.Invoke(ref writer);
        return connection.CallMethodAsync(writer.CreateMessage(), read, null);
    }

    public static Task<T> WithTimeout<T>(this Task<T> task) => task.WaitAsync(TimeSpan.FromSeconds(10));
    public static Task WithTimeout(this Task task) => task.WaitAsync(TimeSpan.FromSeconds(10));
}
