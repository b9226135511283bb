/*
 * Exercises the generated interop layer without a bus. It covers metadata registry lookups, the
 * property helpers, dispatchers called directly with hand-built messages, and record conversion to
 * and from structs. NoConnection fills each IDBusConnection parameter, and both of its members
 * throw. Dispatch messages carry a fixed serial and sender so that each reply's ReplySerial and
 * Destination can be checked against them. Records_convert_to_and_from_their_structs also checks
 * the signatures that values get from their CLR types.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Avalonia.DBus;
using Avalonia.DBus.SourceGen.PrivateImplementationDoNoTouch;
using Avalonia.FreeDesktop.AtSpi.DBusXml;
using Xunit;

namespace Avalonia.FreeDesktop.AtSpi.Tests;

public class HandlerTests
{
    /// <summary>
    /// Both members throw NotSupportedException, so proxy creation and Handle must complete in
    /// these tests without calling or subscribing.
    /// </summary>
    private sealed class NoConnection : IDBusConnection
    {
        public Task<DBusMessage> CallMethodAsync(string? destination, DBusObjectPath path, string iface, string member, CancellationToken cancellationToken, params object[] args) => throw new NotSupportedException();
        public Task<IDisposable> SubscribeAsync(string? sender, DBusObjectPath path, string iface, string member, Func<DBusMessage, Task> handler, SynchronizationContext? context) => throw new NotSupportedException();
    }

    [Fact]
    public void Metadata_is_registered_at_load_by_name_type_and_struct_signature()
    {
        // Lookup by interface name gives the CLR interface and a handler factory. The factory
        // hands back the shared dispatcher Instance.
        Assert.True(DBusInteropMetadataRegistry.TryGet("org.a11y.atspi.Text", out var text));
        Assert.Equal(typeof(IOrgA11yAtspiText), text.ClrType);
        Assert.Same(OrgA11yAtspiTextDispatcher.Instance, text.CreateHandler!());

        // Lookup also works by CLR type: the proxy type maps back to its interface name and can
        // build a proxy.
        Assert.True(DBusInteropMetadataRegistry.TryGet(typeof(OrgA11yAtspiRegistryProxy), out var registry));
        Assert.Equal("org.a11y.atspi.Registry", registry.InterfaceName);
        Assert.IsType<OrgA11yAtspiRegistryProxy>(registry.CreateProxy!(new NoConnection(), "org.a11y.atspi.Registry", new DBusObjectPath("/org/a11y/atspi/registry"), registry.InterfaceName));

        // Every served interface hands out a dispatcher and writes its own, well-formed interface element.
        foreach (var name in new[] { "Accessible", "Action", "Application", "Cache", "Collection", "Component", "EditableText", "Event.Document", "Event.Focus", "Event.Keyboard", "Event.Mouse", "Event.Object", "Event.Terminal", "Event.Window", "Image", "Selection", "Text", "Value" })
        {
            // The loop covers eighteen interfaces, and each name goes into the assert message so a
            // failure shows which one broke.
            Assert.True(DBusInteropMetadataRegistry.TryGet("org.a11y.atspi." + name, out var served), name);
            Assert.NotNull(served.CreateHandler!());
            var sb = new StringBuilder();
            // XElement.Parse throws unless the written text is one well-formed element, and its
            // name attribute must be the full interface name.
            served.WriteIntrospectionXml!(sb, "");
            Assert.Equal("org.a11y.atspi." + name, (string?)XElement.Parse(sb.ToString()).Attribute("name"));
        }

        // Each record's own Signature constant agrees with the one the marshaller is given.
        foreach (var (type, signature) in new (Type, string)[]
        {
            (typeof(AtSpiAccessibleCacheItem), AtSpiAccessibleCacheItem.Signature), (typeof(AtSpiAction), AtSpiAction.Signature),
            (typeof(AtSpiDeviceEvent), AtSpiDeviceEvent.Signature), (typeof(AtSpiEventListener), AtSpiEventListener.Signature),
            (typeof(AtSpiEventMode), AtSpiEventMode.Signature), (typeof(AtSpiKeyDefinition), AtSpiKeyDefinition.Signature),
            (typeof(AtSpiKeystrokeListener), AtSpiKeystrokeListener.Signature), (typeof(AtSpiMatchRule), AtSpiMatchRule.Signature),
            (typeof(AtSpiObjectReference), AtSpiObjectReference.Signature), (typeof(AtSpiRect), AtSpiRect.Signature),
            (typeof(AtSpiRelationEntry), AtSpiRelationEntry.Signature), (typeof(AtSpiTextRange), AtSpiTextRange.Signature),
        })
        {
            // A record type missing from DBusStructSignatureRegistry fails with the type's name in
            // the message.
            Assert.True(DBusStructSignatureRegistry.TryGet(type, out var registered), type.Name);
            Assert.Equal(signature, registered);
        }
    }

    [Fact]
    public void Properties_read_all_and_refuse_or_accept_writes_by_access()
    {
        var target = new FakeAccessible();
        // Each Text property is read from the target in declared order and wrapped with its
        // signature. CharacterCount is "hello".Length, which is 5, with signature "i".
        var text = OrgA11yAtspiTextHandlerMetadata.GetAllProperties(target);
        Assert.Equal(new[] { "version", "CharacterCount", "CaretOffset" }, text.Keys);
        Assert.Equal(5, text["CharacterCount"].Value);
        Assert.Equal("i", text["CharacterCount"].Signature);
        // A target that does not implement Text gives an empty dictionary, not an error.
        Assert.Empty(OrgA11yAtspiTextHandlerMetadata.GetAllProperties(new object()));

        // CaretOffset is refused as read-only even though FakeAccessible has a setter, so the
        // value stays 1.
        Assert.False(OrgA11yAtspiTextHandlerMetadata.TrySetProperty(target, "CaretOffset", 3));
        Assert.Equal(1, target.CaretOffset);
        // The value's type must match: the string "0.5" is refused for a double. MaximumValue is
        // refused as read-only. Only a double for CurrentValue is accepted.
        Assert.False(OrgA11yAtspiValueHandlerMetadata.TrySetProperty(target, "CurrentValue", "0.5"));
        Assert.False(OrgA11yAtspiValueHandlerMetadata.TrySetProperty(target, "MaximumValue", 2.0));
        Assert.True(OrgA11yAtspiValueHandlerMetadata.TrySetProperty(target, "CurrentValue", 0.5));
        Assert.Equal(0.5, target.CurrentValue);
    }

    [Fact]
    public async Task Dispatch_reaches_the_target_and_turns_faults_into_error_replies()
    {
        var target = new FakeAccessible();
        var connection = new NoConnection();
        // Every message carries serial 7 and sender ":1.9", which a reply must echo as ReplySerial
        // and Destination.
        DBusMessage Call(string member, params object[] body) => new() { Serial = 7, Sender = ":1.9", Interface = "org.a11y.atspi.EditableText", Member = member, Body = body };

        // InsertText(2, "XYZ", 2) inserts "XY" at position 2, so "hello" becomes "heXYllo". The
        // reply has signature "b" and carries true.
        var reply = await OrgA11yAtspiEditableTextDispatcher.Instance.Handle(connection, target, Call("InsertText", 2, "XYZ", 2));
        Assert.Equal("heXYllo", target.Content);
        Assert.Equal(DBusMessageType.MethodReturn, reply!.Type);
        Assert.Equal((7u, ":1.9", "b", true), (reply.ReplySerial, reply.Destination, reply.Signature, (bool)reply.Body[0]));

        // A target that lacks the interface gets UnknownInterface instead of a cast failure.
        var wrongTarget = await OrgA11yAtspiEditableTextDispatcher.Instance.Handle(connection, new object(), Call("InsertText", 2, "XYZ", 2));
        Assert.Equal("org.freedesktop.DBus.Error.UnknownInterface", wrongTarget!.ErrorName);
        // A string where the position expects an int gives InvalidArgs. The content stays
        // "heXYllo" through this and the Undo call, as the check after them confirms.
        var badArgs = await OrgA11yAtspiEditableTextDispatcher.Instance.Handle(connection, target, Call("InsertText", "2", "XYZ", 2));
        Assert.Equal("org.freedesktop.DBus.Error.InvalidArgs", badArgs!.ErrorName);
        // An unknown member gives a reply of the Error type, not an exception.
        var unknown = await OrgA11yAtspiEditableTextDispatcher.Instance.Handle(connection, target, Call("Undo"));
        Assert.Equal(DBusMessageType.Error, unknown!.Type);
        Assert.Equal("org.freedesktop.DBus.Error.UnknownMethod", unknown.ErrorName);
        Assert.Equal("heXYllo", target.Content);

        // The compact dispatchers keep the same replies: tuple results become separate out arguments.
        var text = OrgA11yAtspiTextDispatcher.Instance;
        // Content is now "heXYllo", so offset 1 gives "e" from 1 to 2. The result is sent as three
        // out arguments with signature "sii".
        var at = await text.Handle(connection, target, Call("GetTextAtOffset", 1, 0u));
        Assert.Equal(("sii", "e", 1, 2), (at!.Signature, at.Body[0], at.Body[1], at.Body[2]));
        Assert.Equal("org.freedesktop.DBus.Error.UnknownInterface", (await text.Handle(connection, new object(), Call("GetText", 0, 1)))!.ErrorName);
        // GetText with one argument instead of two gives InvalidArgs.
        Assert.Equal("org.freedesktop.DBus.Error.InvalidArgs", (await text.Handle(connection, target, Call("GetText", 0)))!.ErrorName);
        // InsertText belongs to EditableText, so the Text dispatcher does not know it.
        Assert.Equal("org.freedesktop.DBus.Error.UnknownMethod", (await text.Handle(connection, target, Call("InsertText", 0, "a", 1)))!.ErrorName);
        // An exception thrown by the target escapes Handle here as itself, not as an error reply.
        await Assert.ThrowsAsync<NotImplementedException>(() => text.Handle(connection, target, Call("GetNSelections")));
    }

    [Fact]
    public void Records_convert_to_and_from_their_structs()
    {
        var reference = new AtSpiObjectReference(":1.5", new DBusObjectPath("/org/a11y/atspi/accessible/3"));
        // Each record is turned into its struct and back, and must compare equal to the original.
        Assert.Equal(reference, AtSpiObjectReference.FromDbusStruct(reference.ToDbusStruct()));
        var rect = new AtSpiRect(1, 2, 30, 40);
        Assert.Equal(rect, AtSpiRect.FromDbusStruct(rect.ToDbusStruct()));
        var action = new AtSpiAction("press", "presses", "<Enter>");
        // Action goes through the list helpers instead, ToDbusArray and then FromDbusArray.
        Assert.Equal(action, AtSpiAction.FromDbusArray(AtSpiAction.ToDbusArray(new() { action }))[0]);
        var deviceEvent = new AtSpiDeviceEvent(1, 2, 3, 4, 5, "a", true);
        Assert.Equal(deviceEvent, AtSpiDeviceEvent.FromDbusStruct(deviceEvent.ToDbusStruct()));
        var listener = new AtSpiEventListener(":1.2", "Object:StateChanged");
        Assert.Equal(listener, AtSpiEventListener.FromDbusStruct(listener.ToDbusStruct()));
        var mode = new AtSpiEventMode(true, false, true);
        Assert.Equal(mode, AtSpiEventMode.FromDbusStruct(mode.ToDbusStruct()));
        var key = new AtSpiKeyDefinition(38, 97, "a", 0);
        Assert.Equal(key, AtSpiKeyDefinition.FromDbusStruct(key.ToDbusStruct()));
        var range = new AtSpiTextRange(0, 4, "text", new DBusVariant(3));
        Assert.Equal(range, AtSpiTextRange.FromDbusStruct(range.ToDbusStruct()));
        var rule = new AtSpiMatchRule(new() { 1 }, 0, new() { ["k"] = "v" }, 1, new() { 2 }, 0, new() { "org.a11y.atspi.Text" }, 0, false);
        Assert.Equal(rule, AtSpiMatchRule.FromDbusStruct(rule.ToDbusStruct()));
        var item = new AtSpiAccessibleCacheItem(reference, reference, reference, 0, 1, new() { "org.a11y.atspi.Accessible" }, "n", 7, "d", new() { 1u, 0u });
        Assert.Equal(item, AtSpiAccessibleCacheItem.FromDbusStruct(item.ToDbusStruct()));
        var relation = new AtSpiRelationEntry(1, new() { reference });
        // For records that hold lists, only the list member is compared, element by element.
        Assert.Equal(relation.Targets, AtSpiRelationEntry.FromDbusStruct(relation.ToDbusStruct()).Targets);
        var keystrokes = new AtSpiKeystrokeListener(":1.1", new DBusObjectPath("/l"), 0, 1, new() { key }, 0, mode);
        Assert.Equal(keystrokes.Keys, AtSpiKeystrokeListener.FromDbusStruct(keystrokes.ToDbusStruct()).Keys);

        // Null gives ArgumentNullException, and an int where Action's third string belongs gives
        // InvalidCastException.
        Assert.Throws<ArgumentNullException>(() => AtSpiAction.FromDbusStruct(null!));
        Assert.Throws<InvalidCastException>(() => AtSpiAction.FromDbusStruct(new DBusStruct("a", "b", 3)));
        // Signatures of values are worked out from their CLR types, registered records included.
        Assert.Equal("(ua(so))", DBusSignature.Infer(new AtSpiRelationEntry(1, new() { reference })));
        // The keystroke listener holds a bus name, a path, two uints, an array of key definitions
        // (iisi), a uint and an event mode (bbb).
        Assert.Equal("(souua(iisi)u(bbb))", new DBusVariant(keystrokes.ToDbusStruct()).Signature);
        // An empty dictionary still gets its full signature from its CLR type.
        Assert.Equal("a{sv}", DBusSignature.Infer(new Dictionary<string, DBusVariant>()));
    }
}
