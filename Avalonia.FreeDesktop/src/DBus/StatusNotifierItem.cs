/*
 * Serves the StatusNotifierItem object over D-Bus using Tmds.DBus.Protocol.
 * Helper.FindMethodHandler looks at each incoming request's member name and body signature and
 * returns a DBusMethod. For Properties requests that method builds a GetPropertyContext or
 * GetAllPropertiesContext; for ContextMenu, Activate, SecondaryActivate or Scroll it reads the
 * arguments and awaits the matching handler callback. A property context holds its MethodContext
 * until disposed, and its Handle methods write the reply from an IStatusNotifierItemProperties
 * source, with each value packed as a variant. StatusNotifierItemProperty links the requested name
 * string to the switch that picks the reply.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Tmds.DBus.Protocol;

namespace Avalonia.FreeDesktop.DBus
{
    /// <summary>
    /// Helper.GetPropertyValue returns the number of one of these members, and that int is cast
    /// straight back to this enum. UnknownProperty is 0, which is the result for any unrecognized
    /// name.
    /// </summary>
    internal enum StatusNotifierItemProperty
    {
        /// <summary>
        /// Numbers follow declaration order from 0: Category is 1, Id 2, and so on up to ToolTip at
        /// 16.
        /// </summary>
        UnknownProperty,
        Category,
        Id,
        Title,
        Status,
        WindowId,
        IconThemePath,
        Menu,
        ItemIsMenu,
        IconName,
        IconPixmap,
        OverlayIconName,
        OverlayIconPixmap,
        AttentionIconName,
        AttentionIconPixmap,
        AttentionMovieName,
        ToolTip,
    }

    /// <summary>
    /// Contract a StatusNotifierItem implementation fulfils: two property handlers that receive a
    /// parsed request context, and four callbacks for the item's methods, each taking the arguments
    /// read from the message body. Helper.FindMethodHandler casts the registered handler object to
    /// this interface.
    /// </summary>
    internal interface IStatusNotifierItemHandler
    {
        /// <summary>
        /// Wraps a single Properties.Get call. The constructor parses which property is asked for,
        /// and Handle answers with exactly one Reply* call or ReplyErrorUnknownProperty. Disposing
        /// it disposes the wrapped MethodContext.
        /// </summary>
        public readonly struct GetPropertyContext : IDisposable
        {
            public MethodContext MethodContext { get; }
            public StatusNotifierItemProperty Property { get; }
            public GetPropertyContext(MethodContext methodContext)
            {
                MethodContext = methodContext;
                // The Get body is two strings, an interface name then a property name, matching
                // the "ss" signature checked in FindMethodHandler before this runs. The first
                // string is read only to move past it, so the interface name is never compared.
                var reader = methodContext.Request.GetBodyReader();
                reader.ReadStringAsSpan();
                // Example: a body of (interface, "IconName") gives GetPropertyValue("IconName") =
                // 9, which is cast back to StatusNotifierItemProperty.IconName; "iconname" or
                // "Foo" gives 0, UnknownProperty.
                Property = (StatusNotifierItemProperty)Helper.GetPropertyValue(reader.ReadString());
            }

            /// <summary>
            /// Forwards to the MethodContext passed to the constructor; the struct holds nothing
            /// else to release.
            /// </summary>
            public void Dispose() => MethodContext.Dispose();
            /// <summary>
            /// Every Reply* method creates a reply whose body signature is a single variant "v",
            /// writes the value into it with the helper matching the property's type, and sends it
            /// through MethodContext.Reply; strings, for example, go through Write_v_s.
            /// </summary>
            public void ReplyCategory(string value)
            {
                var writer = MethodContext.CreateReplyWriter("v");
                MessageWriterExtensions.Write_v_s(ref writer, value);
                MethodContext.Reply(writer.CreateMessage());
            }

            public void ReplyId(string value)
            {
                var writer = MethodContext.CreateReplyWriter("v");
                MessageWriterExtensions.Write_v_s(ref writer, value);
                MethodContext.Reply(writer.CreateMessage());
            }

            public void ReplyTitle(string value)
            {
                var writer = MethodContext.CreateReplyWriter("v");
                MessageWriterExtensions.Write_v_s(ref writer, value);
                MethodContext.Reply(writer.CreateMessage());
            }

            public void ReplyStatus(string value)
            {
                var writer = MethodContext.CreateReplyWriter("v");
                MessageWriterExtensions.Write_v_s(ref writer, value);
                MethodContext.Reply(writer.CreateMessage());
            }

            /// <summary>
            /// WindowId is the only int-typed property, written with Write_v_i.
            /// </summary>
            public void ReplyWindowId(int value)
            {
                var writer = MethodContext.CreateReplyWriter("v");
                MessageWriterExtensions.Write_v_i(ref writer, value);
                MethodContext.Reply(writer.CreateMessage());
            }

            public void ReplyIconThemePath(string value)
            {
                var writer = MethodContext.CreateReplyWriter("v");
                MessageWriterExtensions.Write_v_s(ref writer, value);
                MethodContext.Reply(writer.CreateMessage());
            }

            /// <summary>
            /// Menu is sent as an object path, not a string, through Write_v_o.
            /// </summary>
            public void ReplyMenu(ObjectPath value)
            {
                var writer = MethodContext.CreateReplyWriter("v");
                MessageWriterExtensions.Write_v_o(ref writer, value);
                MethodContext.Reply(writer.CreateMessage());
            }

            public void ReplyItemIsMenu(bool value)
            {
                var writer = MethodContext.CreateReplyWriter("v");
                MessageWriterExtensions.Write_v_b(ref writer, value);
                MethodContext.Reply(writer.CreateMessage());
            }

            public void ReplyIconName(string value)
            {
                var writer = MethodContext.CreateReplyWriter("v");
                MessageWriterExtensions.Write_v_s(ref writer, value);
                MethodContext.Reply(writer.CreateMessage());
            }

            /// <summary>
            /// The three pixmap properties, IconPixmap, OverlayIconPixmap and AttentionIconPixmap,
            /// share this tuple-array type and the same Write_v_ariiayz helper.
            /// </summary>
            public void ReplyIconPixmap((int, int, byte[])[] value)
            {
                var writer = MethodContext.CreateReplyWriter("v");
                MessageWriterExtensions.Write_v_ariiayz(ref writer, value);
                MethodContext.Reply(writer.CreateMessage());
            }

            public void ReplyOverlayIconName(string value)
            {
                var writer = MethodContext.CreateReplyWriter("v");
                MessageWriterExtensions.Write_v_s(ref writer, value);
                MethodContext.Reply(writer.CreateMessage());
            }

            public void ReplyOverlayIconPixmap((int, int, byte[])[] value)
            {
                var writer = MethodContext.CreateReplyWriter("v");
                MessageWriterExtensions.Write_v_ariiayz(ref writer, value);
                MethodContext.Reply(writer.CreateMessage());
            }

            public void ReplyAttentionIconName(string value)
            {
                var writer = MethodContext.CreateReplyWriter("v");
                MessageWriterExtensions.Write_v_s(ref writer, value);
                MethodContext.Reply(writer.CreateMessage());
            }

            public void ReplyAttentionIconPixmap((int, int, byte[])[] value)
            {
                var writer = MethodContext.CreateReplyWriter("v");
                MessageWriterExtensions.Write_v_ariiayz(ref writer, value);
                MethodContext.Reply(writer.CreateMessage());
            }

            public void ReplyAttentionMovieName(string value)
            {
                var writer = MethodContext.CreateReplyWriter("v");
                MessageWriterExtensions.Write_v_s(ref writer, value);
                MethodContext.Reply(writer.CreateMessage());
            }

            /// <summary>
            /// ToolTip is the one composite value: a four-part tuple whose second element has the
            /// pixmap array type, written as one variant by Write_v_rsariiayzssz.
            /// </summary>
            public void ReplyToolTip((string, (int, int, byte[])[], string, string) value)
            {
                var writer = MethodContext.CreateReplyWriter("v");
                MessageWriterExtensions.Write_v_rsariiayzssz(ref writer, value);
                MethodContext.Reply(writer.CreateMessage());
            }

            /// <summary>
            /// Sends an error reply named org.freedesktop.DBus.Error.UnknownProperty instead of a
            /// value. The text interpolates the parsed Property enum, so it shows the enum member
            /// name rather than the string the caller sent.
            /// </summary>
            public void ReplyErrorUnknownProperty()
            {
                MethodContext.ReplyError("org.freedesktop.DBus.Error.UnknownProperty", $"Unknown property: {Property}");
            }

            /// <summary>
            /// Reads from properties only the one property selected in the constructor and sends
            /// it. Every branch ends in a reply or an error reply, so each Get call gets exactly
            /// one answer.
            /// </summary>
            public ValueTask Handle(IStatusNotifierItemProperties properties)
            {
                switch (Property)
                {
                    case StatusNotifierItemProperty.Category:
                        ReplyCategory(properties.Category);
                        break;
                    case StatusNotifierItemProperty.Id:
                        ReplyId(properties.Id);
                        break;
                    case StatusNotifierItemProperty.Title:
                        ReplyTitle(properties.Title);
                        break;
                    case StatusNotifierItemProperty.Status:
                        ReplyStatus(properties.Status);
                        break;
                    case StatusNotifierItemProperty.WindowId:
                        ReplyWindowId(properties.WindowId);
                        break;
                    case StatusNotifierItemProperty.IconThemePath:
                        ReplyIconThemePath(properties.IconThemePath);
                        break;
                    case StatusNotifierItemProperty.Menu:
                        ReplyMenu(properties.Menu);
                        break;
                    case StatusNotifierItemProperty.ItemIsMenu:
                        ReplyItemIsMenu(properties.ItemIsMenu);
                        break;
                    case StatusNotifierItemProperty.IconName:
                        ReplyIconName(properties.IconName);
                        break;
                    case StatusNotifierItemProperty.IconPixmap:
                        ReplyIconPixmap(properties.IconPixmap);
                        break;
                    case StatusNotifierItemProperty.OverlayIconName:
                        ReplyOverlayIconName(properties.OverlayIconName);
                        break;
                    case StatusNotifierItemProperty.OverlayIconPixmap:
                        ReplyOverlayIconPixmap(properties.OverlayIconPixmap);
                        break;
                    case StatusNotifierItemProperty.AttentionIconName:
                        ReplyAttentionIconName(properties.AttentionIconName);
                        break;
                    case StatusNotifierItemProperty.AttentionIconPixmap:
                        ReplyAttentionIconPixmap(properties.AttentionIconPixmap);
                        break;
                    case StatusNotifierItemProperty.AttentionMovieName:
                        ReplyAttentionMovieName(properties.AttentionMovieName);
                        break;
                    case StatusNotifierItemProperty.ToolTip:
                        ReplyToolTip(properties.ToolTip);
                        break;
                    // Reached for UnknownProperty, which GetPropertyValue returns for any name
                    // outside the sixteen known ones, including a known name in a different letter
                    // case.
                    default:
                        ReplyErrorUnknownProperty();
                        break;
                }

                // All replies above are written synchronously, so a default, already completed
                // ValueTask is returned.
                return default;
            }
        }
        /// <summary>
        /// Wraps a Properties.GetAll call. The constructor reads nothing from the body, so the
        /// interface name argument (signature "s") is not checked; both Handle overloads reply with
        /// the same a{sv} dictionary shape.
        /// </summary>
        public readonly struct GetAllPropertiesContext : IDisposable
        {
            public MethodContext MethodContext { get; }
            public GetAllPropertiesContext(MethodContext methodContext)
            {
                MethodContext = methodContext;
            }

            public void Dispose() => MethodContext.Dispose();
            /// <summary>
            /// Replies with an a{sv} dictionary holding all sixteen properties, read from
            /// properties in a fixed order. Each entry is written in three steps in this order:
            /// WriteDictionaryEntryStart, the key string, then the value as a variant. The value
            /// returned by WriteDictionaryStart is passed to WriteDictionaryEnd after the last
            /// entry to close the dictionary.
            /// </summary>
            public ValueTask Handle(IStatusNotifierItemProperties properties)
            {
                var writer = MethodContext.CreateReplyWriter("a{sv}");
                var dictionaryStart = writer.WriteDictionaryStart();
                writer.WriteDictionaryEntryStart();
                writer.WriteString("Category");
                MessageWriterExtensions.Write_v_s(ref writer, properties.Category);
                writer.WriteDictionaryEntryStart();
                writer.WriteString("Id");
                MessageWriterExtensions.Write_v_s(ref writer, properties.Id);
                writer.WriteDictionaryEntryStart();
                writer.WriteString("Title");
                MessageWriterExtensions.Write_v_s(ref writer, properties.Title);
                writer.WriteDictionaryEntryStart();
                writer.WriteString("Status");
                MessageWriterExtensions.Write_v_s(ref writer, properties.Status);
                writer.WriteDictionaryEntryStart();
                writer.WriteString("WindowId");
                MessageWriterExtensions.Write_v_i(ref writer, properties.WindowId);
                writer.WriteDictionaryEntryStart();
                writer.WriteString("IconThemePath");
                MessageWriterExtensions.Write_v_s(ref writer, properties.IconThemePath);
                writer.WriteDictionaryEntryStart();
                writer.WriteString("Menu");
                MessageWriterExtensions.Write_v_o(ref writer, properties.Menu);
                writer.WriteDictionaryEntryStart();
                writer.WriteString("ItemIsMenu");
                MessageWriterExtensions.Write_v_b(ref writer, properties.ItemIsMenu);
                writer.WriteDictionaryEntryStart();
                writer.WriteString("IconName");
                MessageWriterExtensions.Write_v_s(ref writer, properties.IconName);
                writer.WriteDictionaryEntryStart();
                writer.WriteString("IconPixmap");
                MessageWriterExtensions.Write_v_ariiayz(ref writer, properties.IconPixmap);
                writer.WriteDictionaryEntryStart();
                writer.WriteString("OverlayIconName");
                MessageWriterExtensions.Write_v_s(ref writer, properties.OverlayIconName);
                writer.WriteDictionaryEntryStart();
                writer.WriteString("OverlayIconPixmap");
                MessageWriterExtensions.Write_v_ariiayz(ref writer, properties.OverlayIconPixmap);
                writer.WriteDictionaryEntryStart();
                writer.WriteString("AttentionIconName");
                MessageWriterExtensions.Write_v_s(ref writer, properties.AttentionIconName);
                writer.WriteDictionaryEntryStart();
                writer.WriteString("AttentionIconPixmap");
                MessageWriterExtensions.Write_v_ariiayz(ref writer, properties.AttentionIconPixmap);
                writer.WriteDictionaryEntryStart();
                writer.WriteString("AttentionMovieName");
                MessageWriterExtensions.Write_v_s(ref writer, properties.AttentionMovieName);
                writer.WriteDictionaryEntryStart();
                writer.WriteString("ToolTip");
                MessageWriterExtensions.Write_v_rsariiayzssz(ref writer, properties.ToolTip);
                writer.WriteDictionaryEnd(dictionaryStart);
                MethodContext.Reply(writer.CreateMessage());
                return default;
            }
            /// <summary>
            /// Writes only the properties whose argument is not null, so a caller can answer GetAll
            /// with a subset. Entry order comes from the sequence of if blocks below, not from the
            /// parameter order: passing title and status yields Title, then Status. With every
            /// argument left null the reply is an empty dictionary.
            /// </summary>
            public ValueTask Handle(string attentionIconName = null, (int, int, byte[])[] attentionIconPixmap = null, string attentionMovieName = null, string category = null, string iconName = null, (int, int, byte[])[] iconPixmap = null, string iconThemePath = null, string id = null, bool? itemIsMenu = null, ObjectPath? menu = null, string overlayIconName = null, (int, int, byte[])[] overlayIconPixmap = null, string status = null, string title = null, (string, (int, int, byte[])[], string, string)? toolTip = null, int? windowId = null)
            {
                var writer = MethodContext.CreateReplyWriter("a{sv}");
                var dictionaryStart = writer.WriteDictionaryStart();
                if (category != null)
                {
                    writer.WriteDictionaryEntryStart();
                    writer.WriteString("Category");
                    MessageWriterExtensions.Write_v_s(ref writer, category);
                }
                if (id != null)
                {
                    writer.WriteDictionaryEntryStart();
                    writer.WriteString("Id");
                    MessageWriterExtensions.Write_v_s(ref writer, id);
                }
                if (title != null)
                {
                    writer.WriteDictionaryEntryStart();
                    writer.WriteString("Title");
                    MessageWriterExtensions.Write_v_s(ref writer, title);
                }
                if (status != null)
                {
                    writer.WriteDictionaryEntryStart();
                    writer.WriteString("Status");
                    MessageWriterExtensions.Write_v_s(ref writer, status);
                }
                // Value-type properties are nullable here so that null can mean omit; .Value
                // unwraps them once the check passes.
                if (windowId != null)
                {
                    writer.WriteDictionaryEntryStart();
                    writer.WriteString("WindowId");
                    MessageWriterExtensions.Write_v_i(ref writer, windowId.Value);
                }
                if (iconThemePath != null)
                {
                    writer.WriteDictionaryEntryStart();
                    writer.WriteString("IconThemePath");
                    MessageWriterExtensions.Write_v_s(ref writer, iconThemePath);
                }
                if (menu != null)
                {
                    writer.WriteDictionaryEntryStart();
                    writer.WriteString("Menu");
                    MessageWriterExtensions.Write_v_o(ref writer, menu.Value);
                }
                // Only null is skipped: itemIsMenu = false is still written as an entry.
                if (itemIsMenu != null)
                {
                    writer.WriteDictionaryEntryStart();
                    writer.WriteString("ItemIsMenu");
                    MessageWriterExtensions.Write_v_b(ref writer, itemIsMenu.Value);
                }
                if (iconName != null)
                {
                    writer.WriteDictionaryEntryStart();
                    writer.WriteString("IconName");
                    MessageWriterExtensions.Write_v_s(ref writer, iconName);
                }
                if (iconPixmap != null)
                {
                    writer.WriteDictionaryEntryStart();
                    writer.WriteString("IconPixmap");
                    MessageWriterExtensions.Write_v_ariiayz(ref writer, iconPixmap);
                }
                if (overlayIconName != null)
                {
                    writer.WriteDictionaryEntryStart();
                    writer.WriteString("OverlayIconName");
                    MessageWriterExtensions.Write_v_s(ref writer, overlayIconName);
                }
                if (overlayIconPixmap != null)
                {
                    writer.WriteDictionaryEntryStart();
                    writer.WriteString("OverlayIconPixmap");
                    MessageWriterExtensions.Write_v_ariiayz(ref writer, overlayIconPixmap);
                }
                if (attentionIconName != null)
                {
                    writer.WriteDictionaryEntryStart();
                    writer.WriteString("AttentionIconName");
                    MessageWriterExtensions.Write_v_s(ref writer, attentionIconName);
                }
                if (attentionIconPixmap != null)
                {
                    writer.WriteDictionaryEntryStart();
                    writer.WriteString("AttentionIconPixmap");
                    MessageWriterExtensions.Write_v_ariiayz(ref writer, attentionIconPixmap);
                }
                if (attentionMovieName != null)
                {
                    writer.WriteDictionaryEntryStart();
                    writer.WriteString("AttentionMovieName");
                    MessageWriterExtensions.Write_v_s(ref writer, attentionMovieName);
                }
                if (toolTip != null)
                {
                    writer.WriteDictionaryEntryStart();
                    writer.WriteString("ToolTip");
                    MessageWriterExtensions.Write_v_rsariiayzssz(ref writer, toolTip.Value);
                }
                writer.WriteDictionaryEnd(dictionaryStart);
                MethodContext.Reply(writer.CreateMessage());
                return default;
            }
        }

        /// <summary>
        /// FindMethodHandler builds the context from the incoming message and passes it here; the
        /// context's Handle methods send the reply.
        /// </summary>
        ValueTask HandleGetPropertyAsync(GetPropertyContext context);
        ValueTask HandleGetAllPropertiesAsync(GetAllPropertiesContext context);

        /// <summary>
        /// ContextMenu, Activate and SecondaryActivate receive the two ints of an "ii" body as x
        /// and y; Scroll receives the int and string of an "is" body. The Helper wrappers send an
        /// empty reply after the returned task completes.
        /// </summary>
        ValueTask ContextMenuAsync(int x, int y);
        ValueTask ActivateAsync(int x, int y);
        ValueTask SecondaryActivateAsync(int x, int y);
        ValueTask ScrollAsync(int delta, string orientation);

        /// <summary>
        /// Routing and parsing helpers, nested in the interface so they can name its context
        /// structs and callbacks directly.
        /// </summary>
        internal static class Helper
        {
            /// <summary>
            /// Maps a property name to its StatusNotifierItemProperty number by exact,
            /// case-sensitive comparison. For example, "ToolTip" gives 16 and "tooltip" gives 0.
            /// Any other string, including null, falls to the discard arm and gives 0.
            /// </summary>
            public static int GetPropertyValue(string propertyName)
            {
                return propertyName switch 
                {
                    "Category" => (int)StatusNotifierItemProperty.Category,
                    "Id" => (int)StatusNotifierItemProperty.Id,
                    "Title" => (int)StatusNotifierItemProperty.Title,
                    "Status" => (int)StatusNotifierItemProperty.Status,
                    "WindowId" => (int)StatusNotifierItemProperty.WindowId,
                    "IconThemePath" => (int)StatusNotifierItemProperty.IconThemePath,
                    "Menu" => (int)StatusNotifierItemProperty.Menu,
                    "ItemIsMenu" => (int)StatusNotifierItemProperty.ItemIsMenu,
                    "IconName" => (int)StatusNotifierItemProperty.IconName,
                    "IconPixmap" => (int)StatusNotifierItemProperty.IconPixmap,
                    "OverlayIconName" => (int)StatusNotifierItemProperty.OverlayIconName,
                    "OverlayIconPixmap" => (int)StatusNotifierItemProperty.OverlayIconPixmap,
                    "AttentionIconName" => (int)StatusNotifierItemProperty.AttentionIconName,
                    "AttentionIconPixmap" => (int)StatusNotifierItemProperty.AttentionIconPixmap,
                    "AttentionMovieName" => (int)StatusNotifierItemProperty.AttentionMovieName,
                    "ToolTip" => (int)StatusNotifierItemProperty.ToolTip,
                    _ => (int)StatusNotifierItemProperty.UnknownProperty,
                };
            }
            /// <summary>
            /// Suppresses the IL3050 RequiresDynamicCode analyzer warning for the whole method. The
            /// method picks a callback by member name and body signature, comparing both exactly,
            /// so a known member sent with a different signature is not matched.
            /// </summary>
            [UnconditionalSuppressMessage("AOT", "IL3050:RequiresDynamicCode", Justification="This is generated code")]
            public static DBusHandler.DBusMethod FindMethodHandler(object? handler, MethodContext context)
            {
                var request = context.Request;

                // Get and GetAll are looked up only when the context marks the request as a
                // Properties interface request; every other request is matched against the item's
                // own method names.
                if (context.IsPropertiesInterfaceRequest)
                {
                    var member = request.MemberAsString;
                    var signature = request.SignatureAsString;
                    switch (member)
                    {
                        case "Get":
                            switch (signature)
                            {
                                case "ss":
                                    // The lambda is static and captures nothing. It takes its
                                    // handler through the o parameter and casts it to this
                                    // interface, which throws InvalidCastException if o does not
                                    // implement it.
                                    return new DBusHandler.DBusMethod(
                                        static (object? o, MethodContext c) => ((IStatusNotifierItemHandler)o!).HandleGetPropertyAsync(new GetPropertyContext(c)),
                                        handler!);
                                default:
                                    break;
                            }
                            break;
                        case "GetAll":
                            switch (signature)
                            {
                                case "s":
                                    // GetAll carries only the interface name, hence the
                                    // single-string signature.
                                    return new DBusHandler.DBusMethod(
                                        static (object? o, MethodContext c) => ((IStatusNotifierItemHandler)o!).HandleGetAllPropertiesAsync(new GetAllPropertiesContext(c)),
                                        handler!);
                                default:
                                    break;
                            }
                            break;
                        default:
                            break;
                    }
                }

                else
                {
                    var member = request.MemberAsString;
                    var signature = request.SignatureAsString;

                    switch (member)
                    {
                        case "ContextMenu":
                            switch (signature)
                            {
                                // ContextMenu, Activate and SecondaryActivate each require two
                                // ints, which their wrappers read with Read_ii.
                                case "ii":
                                    return new DBusHandler.DBusMethod(
                                    static (object? o, MethodContext c) => HandleContextMenuAsync((IStatusNotifierItemHandler)o!, c),
                                    handler!);
                                default:
                                    break;
                            }
                            break;
                        case "Activate":
                            switch (signature)
                            {
                                case "ii":
                                    return new DBusHandler.DBusMethod(
                                    static (object? o, MethodContext c) => HandleActivateAsync((IStatusNotifierItemHandler)o!, c),
                                    handler!);
                                default:
                                    break;
                            }
                            break;
                        case "SecondaryActivate":
                            switch (signature)
                            {
                                case "ii":
                                    return new DBusHandler.DBusMethod(
                                    static (object? o, MethodContext c) => HandleSecondaryActivateAsync((IStatusNotifierItemHandler)o!, c),
                                    handler!);
                                default:
                                    break;
                            }
                            break;
                        case "Scroll":
                            switch (signature)
                            {
                                // Scroll expects an int followed by a string, the order in which
                                // Read_is reads them in HandleScrollAsync.
                                case "is":
                                    return new DBusHandler.DBusMethod(
                                    static (object? o, MethodContext c) => HandleScrollAsync((IStatusNotifierItemHandler)o!, c),
                                    handler!);
                                default:
                                    break;
                            }
                            break;
                        default:
                            break;
                    }
                }

                // Reached when no member and signature pair matched, for example Activate sent
                // with one int or Get with a single string; the default DBusMethod is returned.
                return default;
            }

            /// <summary>
            /// Reads x and y, awaits the ContextMenu callback, and only then sends an empty reply,
            /// built from a reply writer created with a null signature. If the callback throws, the
            /// exception leaves this method before Reply runs, so no empty reply is sent here.
            /// ConfigureAwait(false) lets the reply be sent without returning to a captured
            /// synchronization context.
            /// </summary>
            static async ValueTask HandleContextMenuAsync(IStatusNotifierItemHandler handler, MethodContext context)
            {
                (int x, int y) = MessageBodyReaders.Read_ii(context.Request);

                await handler.ContextMenuAsync(x, y).ConfigureAwait(false);

                context.Reply(context.CreateReplyWriter(null).CreateMessage());
            }

            /// <summary>
            /// Same sequence as HandleContextMenuAsync, awaiting ActivateAsync.
            /// </summary>
            static async ValueTask HandleActivateAsync(IStatusNotifierItemHandler handler, MethodContext context)
            {
                (int x, int y) = MessageBodyReaders.Read_ii(context.Request);

                await handler.ActivateAsync(x, y).ConfigureAwait(false);

                context.Reply(context.CreateReplyWriter(null).CreateMessage());
            }

            /// <summary>
            /// Same sequence as HandleContextMenuAsync, awaiting SecondaryActivateAsync.
            /// </summary>
            static async ValueTask HandleSecondaryActivateAsync(IStatusNotifierItemHandler handler, MethodContext context)
            {
                (int x, int y) = MessageBodyReaders.Read_ii(context.Request);

                await handler.SecondaryActivateAsync(x, y).ConfigureAwait(false);

                context.Reply(context.CreateReplyWriter(null).CreateMessage());
            }

            /// <summary>
            /// Same read, await, then empty-reply order, but the body is an int delta followed by
            /// an orientation string, passed through unchanged.
            /// </summary>
            static async ValueTask HandleScrollAsync(IStatusNotifierItemHandler handler, MethodContext context)
            {
                (int delta, string orientation) = MessageBodyReaders.Read_is(context.Request);

                await handler.ScrollAsync(delta, orientation).ConfigureAwait(false);

                context.Reply(context.CreateReplyWriter(null).CreateMessage());
            }
        }
    }
}
