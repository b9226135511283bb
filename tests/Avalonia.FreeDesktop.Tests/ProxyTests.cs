/*
 * Exercises the generated client proxies and property readers over the shared private bus against
 * peer services that each test starts for itself. Each test opens a separate app connection and
 * calls the peer either through a proxy or through a raw CallAsync, then checks the decoded
 * replies. Signal tests always register their watch before changing the peer, so no signal is
 * emitted before anyone listens. They then await a TaskCompletionSource bounded by WithTimeout, so
 * a missing signal fails after ten seconds instead of hanging the run.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Avalonia.FreeDesktop.DBus;
using FreeDesktopServices;
using Avalonia.FreeDesktop.DBusIme.Fcitx.DBus;
using Tmds.DBus.Protocol;
using Xunit;

namespace Avalonia.FreeDesktop.Tests;

/// <summary>The client proxies and property readers against stand-in desktop services.</summary>
[Collection("bus")]
public sealed class ProxyTests(PrivateBus bus)
{
    /// <summary>
    /// RunContinuationsAsynchronously keeps SetResult, which is called from the connection's
    /// dispatch, from running the awaiting test's continuation inline on that thread.
    /// </summary>
    private static TaskCompletionSource<T> Waiter<T>() => new(TaskCreationOptions.RunContinuationsAsynchronously);

    [Fact]
    public async Task Settings_portal_reads_values_and_version_and_reports_changes()
    {
        using var portal = await PortalPeer.StartAsync(bus.Address);
        using var app = await bus.ConnectAsync();
        // The values are placed on the peer before any read, so the reads below see two
        // namespaces: org.freedesktop.appearance with two keys, and org.gnome.desktop.interface
        // with one.
        portal.Set("org.freedesktop.appearance", "color-scheme", 1u);
        portal.Set("org.freedesktop.appearance", "accent-color", "blue");
        portal.Set("org.gnome.desktop.interface", "font-name", "Sans 11");
        var settings = new Settings(app, PortalPeer.Name, PortalPeer.Path);

        // The pattern "org.freedesktop.*" matches only the appearance namespace, so the gnome key
        // is left out.
        var all = await settings.ReadAllAsync(["org.freedesktop.*"]).WithTimeout();
        Assert.Equal(["org.freedesktop.appearance"], all.Keys);
        Assert.Equal("blue", all["org.freedesktop.appearance"]["accent-color"].GetString());
        // An empty pattern list returns both namespaces, hence the count of 2.
        Assert.Equal(2, (await settings.ReadAllAsync([]).WithTimeout()).Count);
        Assert.Equal(1u, (await settings.ReadOneAsync("org.freedesktop.appearance", "color-scheme").WithTimeout()).GetUInt32());
        // ReadAsync's result is unwrapped one more variant level before GetString, unlike
        // ReadOneAsync's result above.
        Assert.Equal("Sans 11", (await settings.ReadAsync("org.gnome.desktop.interface", "font-name").WithTimeout()).GetVariantValue().GetString());
        // The key was never set on the peer, so the call comes back as an error reply carrying the
        // portal's NotFound name.
        var missing = await Assert.ThrowsAsync<DBusErrorReplyException>(() => settings.ReadOneAsync("org.freedesktop.appearance", "contrast"));
        Assert.Equal("org.freedesktop.portal.Error.NotFound", missing.ErrorName);

        // The same starting version of 2 is read three ways: the getter, GetAll, and the nullable
        // form checked with EnsureAllPropertiesSet.
        Assert.Equal(2u, await settings.GetVersionAsync().WithTimeout());
        Assert.Equal(2u, (await settings.GetPropertiesAsync().WithTimeout()).Version);
        Assert.Equal(2u, (await settings.GetNullablePropertiesAsync().WithTimeout()).EnsureAllPropertiesSet().Version);

        // Both watches are in place before the peer changes anything; emitOnCapturedContext false
        // lets the callbacks complete the waiters without a synchronization context.
        var changed = Waiter<(string, string, VariantValue)>();
        using var watch = await settings.WatchSettingChangedAsync(changed.SetResult, emitOnCapturedContext: false);
        var versionChanged = Waiter<IChangedSettingsProperties>();
        using var watchProperties = await settings.WatchPropertiesChangedAsync(versionChanged.SetResult, emitOnCapturedContext: false);
        // Changing a value raises SettingChanged, which carries the namespace, key and new value
        // 2.
        portal.Set("org.freedesktop.appearance", "color-scheme", 2u);
        var (ns, key, value) = await changed.Task.WithTimeout();
        Assert.Equal(("org.freedesktop.appearance", "color-scheme", 2u), (ns, key, value.GetUInt32()));
        // Bumping the version to 3 raises PropertiesChanged, which carries both the changed flag
        // and the new value.
        portal.SetVersion(PortalPeer.SettingsInterface, 3);
        var properties = await versionChanged.Task.WithTimeout();
        Assert.True(properties.HasVersionChanged);
        Assert.Equal(3u, properties.Version);
    }

    [Fact]
    public async Task File_chooser_request_delivers_its_response_and_can_be_closed()
    {
        using var portal = await PortalPeer.StartAsync(bus.Address);
        using var app = await bus.ConnectAsync();
        // The call uses signature ssa{sv}: an empty parent window, the title "Open", and options
        // holding handle_token. The reply body is read as the request's object path.
        Task<string> OpenFile(string token) => app.CallAsync(PortalPeer.Name, PortalPeer.Path, PortalPeer.FileChooserInterface, "OpenFile", "ssa{sv}",
            (ref MessageWriter w) => { w.WriteString(""); w.WriteString("Open"); w.WriteDictionary(new Dictionary<string, VariantValue> { ["handle_token"] = token }); },
            (m, _) => m.GetBodyReader().ReadObjectPathAsString()).WithTimeout();

        var request = new Request(app, PortalPeer.Name, await OpenFile("t1"));
        var response = Waiter<(uint Response, Dictionary<string, VariantValue> Results)>();
        // The Response watch is registered before Pick, so the signal cannot arrive unobserved.
        using var watch = await request.WatchResponseAsync(response.SetResult, emitOnCapturedContext: false);
        // Pick is asserted to find the open request; its response code 0 and both uris then arrive
        // through the watch.
        Assert.True(portal.Pick(request.Path, "file:///tmp/a.txt", "file:///tmp/b.txt"));
        var (code, results) = await response.Task.WithTimeout();
        Assert.Equal(0u, code);
        Assert.Equal(["file:///tmp/a.txt", "file:///tmp/b.txt"], results["uris"].GetArray<string>());

        // A second request with a different token stays open until CloseAsync, after which the
        // peer no longer reports it as open.
        var second = new Request(app, PortalPeer.Name, await OpenFile("t2"));
        Assert.True(portal.IsOpen(second.Path));
        await second.CloseAsync().WithTimeout();
        Assert.False(portal.IsOpen(second.Path));
    }

    [Fact]
    public async Task File_chooser_and_watcher_properties_read_from_GetAll_and_PropertiesChanged()
    {
        using var portal = await PortalPeer.StartAsync(bus.Address);
        using var watcher = await WatcherPeer.StartAsync(bus.Address);
        using var app = await bus.ConnectAsync();
        // Calls Properties.GetAll for one interface and hands the reply body reader to the given
        // Reader.
        Task<T> GetAll<T>(string name, string path, string @interface, Reader<T> read) => app.CallAsync(name, path, "org.freedesktop.DBus.Properties", "GetAll", "s",
            (ref MessageWriter w) => w.WriteString(@interface), (m, _) => { var r = m.GetBodyReader(); return read(ref r); }).WithTimeout();
        async Task<TaskCompletionSource<T>> WatchChanges<T>(string name, string path, string @interface, Reader<T> read)
        {
            var next = Waiter<T>();
            // A PropertiesChanged body starts with the interface name, which ReadString skips
            // before the property reader runs. TrySetResult keeps only the first notification.
            await app.WatchPropertiesChangedAsync(name, path, @interface, (m, _) => { var r = m.GetBodyReader(); r.ReadString(); return read(ref r); },
                n => next.TrySetResult(n.Value), ObserverFlags.None, emitOnCapturedContext: false);
            return next;
        }

        // ReadFrom is passed false for the GetAll reply and true for the change bodies in
        // WatchChanges.
        var chooser = await GetAll(PortalPeer.Name, PortalPeer.Path, PortalPeer.FileChooserInterface, (ref Reader r) => FileChooserProperties.ReadFrom(ref r, false));
        Assert.Equal(4u, chooser.Version);
        Assert.True(chooser.AreAllPropertiesSet());
        var chooserChanged = await WatchChanges(PortalPeer.Name, PortalPeer.Path, PortalPeer.FileChooserInterface, (ref Reader r) => FileChooserProperties.ReadFrom(ref r, true));
        // With invalidateOnly, the signal marks Version as changed but carries no value, so
        // Version reads null.
        portal.SetVersion(PortalPeer.FileChooserInterface, 5, invalidateOnly: true);
        IChangedFileChooserProperties invalidated = await chooserChanged.Task.WithTimeout();
        Assert.True(invalidated.HasVersionChanged);
        Assert.Null(invalidated.Version);

        // The watcher's interface name is the same as its service name here.
        var items = await GetAll(WatcherPeer.Name, WatcherPeer.Path, WatcherPeer.Name, (ref Reader r) => StatusNotifierWatcherProperties.ReadFrom(ref r, false));
        items.EnsureAllPropertiesSet();
        // Before any registration there are no items, a host is registered, and the protocol
        // version is 0.
        Assert.Equal((0, true, 0), (items.RegisteredStatusNotifierItems.Length, items.IsStatusNotifierHostRegistered, items.ProtocolVersion));
        var itemsChanged = await WatchChanges(WatcherPeer.Name, WatcherPeer.Path, WatcherPeer.Name, (ref Reader r) => StatusNotifierWatcherProperties.ReadFrom(ref r, true));
        // The reply carries nothing the test needs, so the reader returns 0.
        await app.CallAsync(WatcherPeer.Name, WatcherPeer.Path, WatcherPeer.Name, "RegisterStatusNotifierItem", "s",
            (ref MessageWriter w) => w.WriteString("/StatusNotifierItem"), (m, _) => 0).WithTimeout();
        IChangedStatusNotifierWatcherProperties changed = await itemsChanged.Task.WithTimeout();
        Assert.True(changed.HasRegisteredStatusNotifierItemsChanged);
        Assert.False(changed.HasProtocolVersionChanged);
        // The watcher records the item as the caller's unique name followed by the registered
        // path.
        Assert.Equal([app.UniqueName + "/StatusNotifierItem"], changed.RegisteredStatusNotifierItems!);
        // Properties absent from the change are null, so EnsureAllPropertiesSet throws on this
        // partial set.
        Assert.Null(changed.IsStatusNotifierHostRegistered);
        Assert.Throws<DBusUnexpectedValueException>(() => changed.EnsureAllPropertiesSet());
    }

    [Fact]
    public async Task Fcitx_input_method_creates_an_input_context()
    {
        using var fcitx = await FcitxPeer.StartAsync(bus.Address);
        using var app = await bus.ConnectAsync();
        var service = new DBusService(app, FcitxPeer.Name);

        // The options go as pairs; the reply gives the context's object path and its id, both
        // matched against what the peer recorded.
        var (path, ic) = await service.CreateInputMethod1(FcitxPeer.Path).CreateInputContextAsync([("program", "tests"), ("display", "x11:")]).WithTimeout();

        var created = Assert.Single(fcitx.Contexts);
        Assert.Equal(created.Path, path.ToString());
        Assert.Equal(created.Id, ic);
        Assert.Equal(new Dictionary<string, string> { ["program"] = "tests", ["display"] = "x11:" }, created.Args);
    }
}

/// <summary>
/// Func cannot declare a ref parameter, so the local helpers take this delegate to read from a
/// Reader passed by ref.
/// </summary>
internal delegate T Reader<T>(ref Tmds.DBus.Protocol.Reader reader);
