/*
 * Exports a tray item and a menu on one connection of the private bus and calls them from a second
 * connection, using hand-written argument writers and reply readers. Each handler answers Get and
 * GetAll by passing itself to context.Handle, so its CLR properties supply the values. Bus.Export
 * binds a handler to an object path with the generated helper's FindMethodHandler, and that lookup
 * matches both member and signature. Each test's Call helper sends to the app connection's unique
 * name and wraps the call in WithTimeout. Handler objects record the calls they receive so the
 * tests can check their arguments and order afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.FreeDesktop.DBus;
using FreeDesktopServices;
using Tmds.DBus.Protocol;
using Xunit;

namespace Avalonia.FreeDesktop.Tests;

/// <summary>The tray item and the menu, exported on one connection and called by a host on another.</summary>
[Collection("bus")]
public sealed class HandlerTests(PrivateBus bus)
{
    /// <summary>
    /// The standard properties interface, used for Get and GetAll.
    /// </summary>
    private const string Properties = "org.freedesktop.DBus.Properties";

    /// <summary>
    /// Records each method call as text so the test can check the arguments and their order.
    /// </summary>
    private sealed class TrayItem : IStatusNotifierItemHandler, IStatusNotifierItemProperties
    {
        public List<string> Calls { get; } = new();
        /// <summary>
        /// Property reads are answered by handing the context this object, whose properties below
        /// supply the values.
        /// </summary>
        public ValueTask HandleGetPropertyAsync(IStatusNotifierItemHandler.GetPropertyContext context) => context.Handle(this);
        public ValueTask HandleGetAllPropertiesAsync(IStatusNotifierItemHandler.GetAllPropertiesContext context) => context.Handle(this);
        public ValueTask ContextMenuAsync(int x, int y) => Log($"ContextMenu {x} {y}");
        public ValueTask ActivateAsync(int x, int y) => Log($"Activate {x} {y}");
        public ValueTask SecondaryActivateAsync(int x, int y) => Log($"SecondaryActivate {x} {y}");
        public ValueTask ScrollAsync(int delta, string orientation) => Log($"Scroll {delta} {orientation}");
        private ValueTask Log(string call) { Calls.Add(call); return default; }

        public string Category => "ApplicationStatus";
        public string Id => "tests";
        public string Title => "Tray title";
        public string Status => "Active";
        public int WindowId => 7;
        public string IconThemePath => "";
        /// <summary>
        /// The path the menu test exports its menu on.
        /// </summary>
        public ObjectPath Menu => "/MenuBar";
        public bool ItemIsMenu => false;
        public string IconName => "";
        /// <summary>
        /// One pixmap of width 1 and height 1 with four bytes of data, which the test reads back
        /// whole.
        /// </summary>
        public (int, int, byte[])[] IconPixmap => [(1, 1, [255, 1, 2, 3])];
        public string OverlayIconName => "";
        public (int, int, byte[])[] OverlayIconPixmap => [];
        public string AttentionIconName => "";
        public (int, int, byte[])[] AttentionIconPixmap => [];
        public string AttentionMovieName => "";
        /// <summary>
        /// The test reads the fourth field, "More".
        /// </summary>
        public (string, (int, int, byte[])[], string, string) ToolTip => ("", [], "Tip", "More");
    }

    /// <summary>A two-item menu under the root 0.</summary>
    private sealed class Menu : IdbusmenuHandler, IdbusmenuProperties
    {
        /// <summary>
        /// Items 1 and 2 are the children of the root 0, and the root itself has no label.
        /// </summary>
        private readonly Dictionary<int, string> _labels = new() { [1] = "Open", [2] = "Quit" };
        public List<string> Events { get; } = new();

        public uint Version => 4;
        public string TextDirection => "ltr";
        public string Status => "normal";
        public string[] IconThemePath => [];
        public ValueTask HandleGetPropertyAsync(IdbusmenuHandler.GetPropertyContext context) => context.Handle(this);
        public ValueTask HandleGetAllPropertiesAsync(IdbusmenuHandler.GetAllPropertiesContext context) => context.Handle(this);

        /// <summary>
        /// Root 0 reports children-display "submenu". Any other id looks up its label, and an id
        /// other than 1 or 2 throws KeyNotFoundException.
        /// </summary>
        private Dictionary<string, VariantValue> Props(int id)
            => id == 0 ? new() { ["children-display"] = "submenu" } : new() { ["label"] = _labels[id] };

        /// <summary>
        /// The revision is always 1, and depth and property names are ignored.
        /// </summary>
        public ValueTask<(uint, (int, Dictionary<string, VariantValue>, VariantValue[]))> GetLayoutAsync(int parentId, int recursionDepth, string[] propertyNames)
        {
            // Only the root has children. For parent 0 it builds one struct per label id, holding
            // the id, its properties and an empty child array.
            var children = parentId != 0 ? [] : _labels.Keys.Select(id => VariantValue.Struct(id,
                new Dict<string, VariantValue>(Props(id)).AsVariantValue(), new Array<VariantValue>().AsVariantValue())).ToArray();
            return new((1u, (parentId, Props(parentId), children)));
        }

        /// <summary>
        /// Unknown ids are filtered out before Props runs, so asking for 2 and 9 returns only item
        /// 2.
        /// </summary>
        public ValueTask<(int, Dictionary<string, VariantValue>)[]> GetGroupPropertiesAsync(int[] ids, string[] propertyNames)
            => new(ids.Where(_labels.ContainsKey).Select(id => (id, Props(id))).ToArray());
        /// <summary>
        /// Throws for an id or a name that Props does not have.
        /// </summary>
        public ValueTask<VariantValue> GetPropertyAsync(int id, string name) => new(Props(id)[name]);
        public ValueTask EventAsync(int id, string eventId, VariantValue data, uint timestamp)
        {
            Events.Add($"{id} {eventId} {timestamp}");
            return default;
        }
        public ValueTask<int[]> EventGroupAsync((int, string, VariantValue, uint)[] events) => new([]);
        /// <summary>
        /// True only for the root 0.
        /// </summary>
        public ValueTask<bool> AboutToShowAsync(int id) => new(id == 0);
        public ValueTask<(int[], int[])> AboutToShowGroupAsync(int[] ids) => new(([], []));
    }

    [Fact]
    public async Task Tray_item_answers_property_reads_and_passes_calls_to_its_handler()
    {
        using var app = await bus.ConnectAsync();
        using var host = await bus.ConnectAsync();
        var item = new TrayItem();
        // Binds the item to /StatusNotifierItem. The helper chooses the handler by member name and
        // signature.
        app.AddMethodHandler(Bus.Export("/StatusNotifierItem", item, IStatusNotifierItemHandler.Helper.FindMethodHandler));
        const string Sni = "org.kde.StatusNotifierItem";
        Task<T> Call<T>(string @interface, string member, string signature, BodyWriter body, MessageValueReader<T> read)
            => host.CallAsync(app.UniqueName!, "/StatusNotifierItem", @interface, member, signature, body, read).WithTimeout();
        // Get sends the interface and the property name as two strings and reads one variant back.
        Task<VariantValue> Get(string name) => Call(Properties, "Get", "ss", (ref MessageWriter w) => { w.WriteString(Sni); w.WriteString(name); },
            (m, _) => m.GetBodyReader().ReadVariantValue());

        Assert.Equal("Tray title", (await Get("Title")).GetString());
        Assert.Equal(7, (await Get("WindowId")).GetInt32());
        var all = await Call(Properties, "GetAll", "s", (ref MessageWriter w) => w.WriteString(Sni), (m, _) => m.GetBodyReader().ReadDictionaryOfStringToVariantValue());
        // TrayItem has 16 properties, and GetAll must return all of them.
        Assert.Equal(16, all.Count);
        Assert.Equal("/MenuBar", all["Menu"].GetObjectPathAsString());
        // IconPixmap is an array of structs: item 0, field 2 is the byte array.
        Assert.Equal(new byte[] { 255, 1, 2, 3 }, all["IconPixmap"].GetItem(0).GetItem(2).GetArray<byte>());
        Assert.Equal("More", all["ToolTip"].GetItem(3).GetString());

        // Each member gets a and a + 1: Activate 3 4, SecondaryActivate 5 6 and ContextMenu 7 8.
        foreach (var (member, a) in new[] { ("Activate", 3), ("SecondaryActivate", 5), ("ContextMenu", 7) })
        {
            await Call(Sni, member, "ii", (ref MessageWriter w) => { w.WriteInt32(a); w.WriteInt32(a + 1); }, (m, _) => m.SignatureAsString);
        }
        await Call(Sni, "Scroll", "is", (ref MessageWriter w) => { w.WriteInt32(-2); w.WriteString("vertical"); }, (m, _) => 0);
        // The log keeps call order, with Scroll last.
        Assert.Equal(["Activate 3 4", "SecondaryActivate 5 6", "ContextMenu 7 8", "Scroll -2 vertical"], item.Calls);

        // Label is not one of the item's properties.
        var error = await Assert.ThrowsAsync<DBusErrorReplyException>(() => Get("Label"));
        Assert.Equal("org.freedesktop.DBus.Error.UnknownProperty", error.ErrorName);
        // Helper matches the signature too: Activate with one argument reaches no handler.
        error = await Assert.ThrowsAsync<DBusErrorReplyException>(() => Call(Sni, "Activate", "i", (ref MessageWriter w) => w.WriteInt32(1), (m, _) => 0));
        Assert.Equal("org.freedesktop.DBus.Error.UnknownMethod", error.ErrorName);
        // The log still holds four entries after the rejected call.
        Assert.Equal(4, item.Calls.Count);
    }

    [Fact]
    public async Task Menu_export_serves_layout_group_properties_and_events()
    {
        using var app = await bus.ConnectAsync();
        using var host = await bus.ConnectAsync();
        var menu = new Menu();
        app.AddMethodHandler(Bus.Export("/MenuBar", menu, IdbusmenuHandler.Helper.FindMethodHandler));
        const string DbusMenu = "com.canonical.dbusmenu";
        Task<T> Call<T>(string @interface, string member, string signature, BodyWriter body, MessageValueReader<T> read)
            => host.CallAsync(app.UniqueName!, "/MenuBar", @interface, member, signature, body, read).WithTimeout();

        // Asks for the layout from root 0 with depth -1 and no property names. The reply is a
        // revision uint followed by a struct of id, properties and children.
        var (revision, rootId, rootProps, children) = await Call(DbusMenu, "GetLayout", "iias",
            (ref MessageWriter w) => { w.WriteInt32(0); w.WriteInt32(-1); w.WriteArray(System.Array.Empty<string>()); },
            (m, _) =>
            {
                var r = m.GetBodyReader();
                var rev = r.ReadUInt32();
                // AlignStruct moves the reader to the 8-byte boundary where the layout struct
                // starts.
                r.AlignStruct();
                return (rev, r.ReadInt32(), r.ReadDictionaryOfStringToVariantValue(), r.ReadArrayOfVariantValue());
            });
        Assert.Equal((1u, 0, "submenu"), (revision, rootId, rootProps["children-display"].GetString()));
        // The children are expected as ids 1 and then 2, the order of the _labels keys.
        Assert.Equal([1, 2], children.Select(c => c.GetItem(0).GetInt32()));
        Assert.Equal("Quit", children[1].GetItem(1).GetDictionary<string, VariantValue>()["label"].GetString());

        // Asks for ids 2 and 9, and the handler drops 9 as unknown.
        var group = await Call(DbusMenu, "GetGroupProperties", "aias", (ref MessageWriter w) => { w.WriteArray(new[] { 2, 9 }); w.WriteArray(System.Array.Empty<string>()); },
            (m, _) =>
            {
                var r = m.GetBodyReader();
                var list = new List<(int, string)>();
                // ReadArrayStart returns the array's end position, and HasNext stops the loop
                // there. Each struct needs AlignStruct before its fields are read.
                var end = r.ReadArrayStart(DBusType.Struct);
                while (r.HasNext(end))
                {
                    r.AlignStruct();
                    list.Add((r.ReadInt32(), r.ReadDictionaryOfStringToVariantValue()["label"].GetString()));
                }
                return list;
            });
        Assert.Equal([(2, "Quit")], group);

        Assert.True(await Call(DbusMenu, "AboutToShow", "i", (ref MessageWriter w) => w.WriteInt32(0), (m, _) => m.GetBodyReader().ReadBool()));
        // Sends id 1, "clicked", an int32 variant as data and timestamp 42, which the handler logs
        // as "1 clicked 42".
        await Call(DbusMenu, "Event", "isvu", (ref MessageWriter w) => { w.WriteInt32(1); w.WriteString("clicked"); w.WriteVariantInt32(0); w.WriteUInt32(42); }, (m, _) => 0);
        Assert.Equal(["1 clicked 42"], menu.Events);

        var version = await Call(Properties, "Get", "ss", (ref MessageWriter w) => { w.WriteString(DbusMenu); w.WriteString("Version"); }, (m, _) => m.GetBodyReader().ReadVariantValue());
        Assert.Equal(4u, version.GetUInt32());
        var all = await Call(Properties, "GetAll", "s", (ref MessageWriter w) => w.WriteString(DbusMenu), (m, _) => m.GetBodyReader().ReadDictionaryOfStringToVariantValue());
        // The keys are sorted before comparing, so the check does not depend on the order in the
        // reply.
        Assert.Equal(["IconThemePath", "Status", "TextDirection", "Version"], all.Keys.Order());
    }
}
