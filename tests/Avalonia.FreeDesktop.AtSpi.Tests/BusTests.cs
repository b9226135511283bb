/*
 * Serves a FakeAccessible from one connection on the bus the PrivateBus fixture starts, and calls
 * it from a second connection, so every request and reply crosses the daemon. The first test
 * checks introspection, the Properties interface, method dispatch and the error name each refusal
 * carries. The second sends records holding nested lists and converts the replies back. The third
 * drives the generated proxies against the accessibility bus service and the registry that the
 * session bus activates. Tests in the "bus" collection share one daemon and run one after another,
 * and each test opens and disposes its own connections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Avalonia.DBus;
using Avalonia.FreeDesktop.AtSpi.DBusXml;
using Tmds.DBus.Protocol;
using Xunit;
using DBusConnection = Avalonia.DBus.DBusConnection;

namespace Avalonia.FreeDesktop.AtSpi.Tests;

[Collection("bus")]
public class BusTests(PrivateBus bus)
{
    /// <summary>
    /// Every object served in these tests is registered at this one path, and calls address it
    /// together with the server's unique name.
    /// </summary>
    private static readonly DBusObjectPath s_path = new("/org/a11y/atspi/accessible/1");
    private static readonly CancellationToken s_none = CancellationToken.None;

    [Fact]
    public async Task A_served_object_answers_introspection_properties_and_methods_over_the_bus()
    {
        // Separate server and client connections make each call a real bus round trip, addressed
        // to the server by its unique name.
        using var server = await DBusConnection.ConnectAsync(bus.Address);
        using var client = await DBusConnection.ConnectAsync(bus.Address);
        var target = new FakeAccessible();
        using var registration = server.RegisterObject(s_path, target);
        // Every call in this test goes to the same object on the server with no cancellation. The
        // whole reply message is returned, so each check picks its own Body entries.
        Task<DBusMessage> Call(string iface, string member, params object[] args) => client.CallMethodAsync(server.UniqueName, s_path, iface, member, s_none, args);

        // Introspect replies with one XML string in Body[0]. Interfaces are indexed by their name
        // attribute, so two elements with the same name would make ToDictionary throw.
        var xml = XDocument.Parse((string)(await Call("org.freedesktop.DBus.Introspectable", "Introspect")).Body[0]);
        var interfaces = xml.Root!.Elements("interface").ToDictionary(e => (string)e.Attribute("name")!);
        Assert.Contains("org.a11y.atspi.Value", interfaces.Keys);
        var text = interfaces["org.a11y.atspi.Text"];
        // Pins the exact number of Text methods that the introspection lists.
        Assert.Equal(23, text.Elements("method").Count());
        Assert.Contains(text.Elements("method"), m => (string)m.Attribute("name")! == "GetTextAtOffset" && m.Elements("arg").Count() == 5);
        // The order of the properties is checked as well as the names.
        Assert.Equal(new[] { "version", "CharacterCount", "CaretOffset" }, text.Elements("property").Select(p => (string)p.Attribute("name")!));

        var all = (Dictionary<string, DBusVariant>)(await Call("org.freedesktop.DBus.Properties", "GetAll", "org.a11y.atspi.Text")).Body[0];
        // The expected values come from FakeAccessible: version is the uint 2, "hello" gives
        // CharacterCount 5, and CaretOffset starts at 1.
        Assert.Equal((2u, 5, 1), ((uint)all["version"].Value, (int)all["CharacterCount"].Value, (int)all["CaretOffset"].Value));
        var parent = (DBusVariant)(await Call("org.freedesktop.DBus.Properties", "Get", "org.a11y.atspi.Accessible", "Parent")).Body[0];
        // Parent travels as a struct inside the variant and must convert back to a reference equal
        // to the one FakeAccessible returns.
        Assert.Equal(target.Parent, AtSpiObjectReference.FromDbusStruct((DBusStruct)parent.Value));

        // The Set is refused even though FakeAccessible's CaretOffset has a setter.
        var readOnly = await Assert.ThrowsAsync<DBusErrorReplyException>(() => Call("org.freedesktop.DBus.Properties", "Set", "org.a11y.atspi.Text", "CaretOffset", new DBusVariant(3)));
        Assert.Equal("org.freedesktop.DBus.Error.PropertyReadOnly", readOnly.ErrorName);
        // A writable property: the double inside the variant reaches the CurrentValue setter.
        await Call("org.freedesktop.DBus.Properties", "Set", "org.a11y.atspi.Value", "CurrentValue", new DBusVariant(0.5));
        Assert.Equal(0.5, target.CurrentValue);
        // The Text property is named CaretOffset, so asking for "Caret" gets UnknownProperty.
        var unknown = await Assert.ThrowsAsync<DBusErrorReplyException>(() => Call("org.freedesktop.DBus.Properties", "Get", "org.a11y.atspi.Text", "Caret"));
        Assert.Equal("org.freedesktop.DBus.Error.UnknownProperty", unknown.ErrorName);

        // InsertText(0, ">", 1) inserts the first character of ">" at position 0, so "hello"
        // becomes ">hello". The reply carries the bool that InsertTextAsync returns.
        var inserted = await Call("org.a11y.atspi.EditableText", "InsertText", 0, ">", 1);
        Assert.Equal((true, ">hello"), ((bool)inserted.Body[0], target.Content));
        // On ">hello", offset 1 gives "h" spanning 1 to 2. The granularity argument 0u is ignored
        // by FakeAccessible.
        var at = await Call("org.a11y.atspi.Text", "GetTextAtOffset", 1, 0u);
        Assert.Equal(new object[] { "h", 1, 2 }, at.Body);
        // FakeAccessible implements no Selection interface, so the object answers UnknownInterface
        // for it.
        var notServed = await Assert.ThrowsAsync<DBusErrorReplyException>(() => Call("org.a11y.atspi.Selection", "SelectAll"));
        Assert.Equal("org.freedesktop.DBus.Error.UnknownInterface", notServed.ErrorName);
        // Strings where GetText takes two ints give InvalidArgs instead of reaching the target.
        var badArgs = await Assert.ThrowsAsync<DBusErrorReplyException>(() => Call("org.a11y.atspi.Text", "GetText", "0", "1"));
        Assert.Equal("org.freedesktop.DBus.Error.InvalidArgs", badArgs.ErrorName);

        // A served method that throws fails that call only: the connection goes on serving.
        var failed = await Assert.ThrowsAsync<DBusErrorReplyException>(() => Call("org.a11y.atspi.Accessible", "GetChildAtIndex", 99));
        Assert.Equal("org.freedesktop.DBus.Error.Failed", failed.ErrorName);
        // The exception's message travels in the error reply, and "no child 99" comes from
        // GetChildAtIndexAsync.
        Assert.Contains("no child 99", failed.Message);
        // GetText(1, 2) on ">hello" returns "h", and this call must still be answered after the
        // failure above.
        Assert.Equal("h", (await Call("org.a11y.atspi.Text", "GetText", 1, 2)).Body[0]);
    }

    [Fact]
    public async Task Records_with_nested_lists_cross_the_bus_and_convert_back()
    {
        using var server = await DBusConnection.ConnectAsync(bus.Address);
        using var client = await DBusConnection.ConnectAsync(bus.Address);
        // The two references share a bus name and differ only in path, so the equality checks
        // below can tell them apart.
        var a = new AtSpiObjectReference(":1.7", new DBusObjectPath("/a"));
        var b = new AtSpiObjectReference(":1.7", new DBusObjectPath("/b"));
        // Relation 6 has an empty target list, which checks that an empty nested array survives
        // the trip. The state list holds 1 << 7, which is 128, and 0.
        var target = new FakeAccessible
        {
            Relations = { new AtSpiRelationEntry(5, new() { a, b }), new AtSpiRelationEntry(6, new()) },
            Items = { new AtSpiAccessibleCacheItem(a, b, a, 2, 0, new() { "org.a11y.atspi.Text" }, "field", 61, "", new() { 1u << 7, 0u }) },
        };
        using var registration = server.RegisterObject(s_path, target);

        // The relation set comes back as an array of structs in Body[0], and FromDbusArray turns
        // it back into records.
        var relations = AtSpiRelationEntry.FromDbusArray((List<DBusStruct>)(await client.CallMethodAsync(server.UniqueName, s_path, "org.a11y.atspi.Accessible", "GetRelationSet", s_none)).Body[0]);
        Assert.Equal(new uint[] { 5, 6 }, relations.Select(r => r.RelationType));
        Assert.Equal(new[] { a, b }, relations[0].Targets);
        Assert.Empty(relations[1].Targets);

        var reply = await client.CallMethodAsync(server.UniqueName, s_path, "org.a11y.atspi.Cache", "GetItems", s_none);
        // The item layout is three references, two ints, a string array, a string, a uint, a
        // string and a uint array. That matches a, b, a, 2, 0, the interface list, "field", 61, ""
        // and the state list.
        Assert.Equal("a((so)(so)(so)iiassusau)", reply.Signature);
        // Single also checks that exactly one item came back.
        var item = AtSpiAccessibleCacheItem.FromDbusArray((List<DBusStruct>)reply.Body[0]).Single();
        Assert.Equal((a, b, 2, "field", 61u), (item.Path, item.Application, item.IndexInParent, item.Name, item.Role));
        // Assert.Equal compares these lists element by element.
        Assert.Equal(target.Items[0].SupportedInterfaces, item.SupportedInterfaces);
        Assert.Equal(target.Items[0].State, item.State);
    }

    /// <summary>
    /// Runs what is posted to it on the thread pool with itself as the current context, as a UI context would on its thread.
    /// </summary>
    private sealed class RecordingContext : SynchronizationContext
    {
        /// <summary>
        /// Runs each posted callback on a pool thread with this context installed first, so a
        /// handler that reads SynchronizationContext.Current sees this instance.
        /// </summary>
        public override void Post(SendOrPostCallback d, object? state) => ThreadPool.QueueUserWorkItem(_ =>
        {
            // Without this, the pool thread would have no current context, and the test could not
            // tell that the signal arrived through Post.
            SetSynchronizationContext(this);
            d(state);
        });
    }

    [Fact]
    public async Task Proxies_reach_the_accessibility_bus_status_and_registry()
    {
        using var session = await DBusConnection.ConnectAsync(bus.Address);
        // The session bus activates the accessibility bus service at this name. GetAddress returns
        // the address of a separate bus.
        var busProxy = new OrgA11yBusProxy(session, "org.a11y.Bus", new DBusObjectPath("/org/a11y/bus"));
        var address = await busProxy.GetAddressAsync();
        Assert.StartsWith("unix:", address);

        var status = new OrgA11yStatusProxy(session, "org.a11y.Bus", new DBusObjectPath("/org/a11y/bus"));
        // IsEnabled is written twice, true and then false, so the value is read back through both
        // Get and GetAll.
        await status.SetIsEnabledPropertyAsync(true);
        Assert.True(await status.GetIsEnabledPropertyAsync());
        await status.SetIsEnabledPropertyAsync(false);
        Assert.False((await status.GetAllPropertiesAsync()).IsEnabled);

        // A connection to the accessibility bus itself, which is where the registry is served.
        using var a11y = await DBusConnection.ConnectAsync(address);
        var registry = new OrgA11yAtspiRegistryProxy(a11y, "org.a11y.atspi.Registry", new DBusObjectPath("/org/a11y/atspi/registry"));
        // RunContinuationsAsynchronously keeps the test's continuation off the thread that
        // completes the source, which here is the signal handler's pool thread.
        var registered = new TaskCompletionSource<(string, string, List<string>, SynchronizationContext?)>(TaskCreationOptions.RunContinuationsAsynchronously);
        var context = new RecordingContext();
        // The previous context is saved so it can be put back right after subscribing, and the
        // rest of the test does not run under RecordingContext.
        var previous = SynchronizationContext.Current;
        SynchronizationContext.SetSynchronizationContext(context);
        // The proxy captures the current context when it subscribes; signals are posted to it.
        var watching = registry.WatchEventListenerRegisteredAsync((name, path, events) => registered.TrySetResult((name, path, events, SynchronizationContext.Current)));
        SynchronizationContext.SetSynchronizationContext(previous);
        // The await comes after the context is restored, so it does not capture RecordingContext.
        using var watch = await watching;

        // Registering for this event with the "accessible-name" property is what should raise
        // EventListenerRegistered on the watch.
        await registry.RegisterEventAsync("object:state-changed", new List<string> { "accessible-name" }, "");
        // The ten-second bound makes a missing signal fail the test instead of hanging it.
        var (listener, eventName, properties, handlerContext) = await registered.Task.WaitAsync(TimeSpan.FromSeconds(10));
        // The registry reports this connection's unique name as the listener, with the event name
        // in capitalised form.
        Assert.Equal((a11y.UniqueName, "Object:StateChanged", "accessible-name"), (listener, eventName, properties.Single()));
        // Being the same instance shows that the handler ran through the context captured at
        // subscribe time.
        Assert.Same(context, handlerContext);

        // The registry keeps the name in its normalised form, "Object:StateChanged:".
        Assert.Contains(await registry.GetRegisteredEventsAsync(), l => l.ListenerAddress == a11y.UniqueName && l.EventName.StartsWith("Object:StateChanged"));
        await registry.DeregisterEventAsync("object:state-changed");
        // Once the event is deregistered, no entry for this connection remains.
        Assert.DoesNotContain(await registry.GetRegisteredEventsAsync(), l => l.ListenerAddress == a11y.UniqueName);

        // The installed registry serves no Properties interface: its error reply reaches the caller.
        await Assert.ThrowsAsync<DBusErrorReplyException>(() => registry.GetVersionPropertyAsync());
    }
}
