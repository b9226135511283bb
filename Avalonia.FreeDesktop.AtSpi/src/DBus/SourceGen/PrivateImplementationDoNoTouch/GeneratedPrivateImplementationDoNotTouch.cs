/*
 * Runs once when the assembly loads and fills two lookup tables that the D-Bus layer reads later.
 * The first maps CLR types to D-Bus interface names: five proxy types get a factory that builds a
 * proxy bound to a connection, destination, object path and interface name, and the remaining
 * interface types get four handler delegates taken from the matching HandlerMetadata class. The
 * second maps CLR struct types to D-Bus type signature strings. Nothing here reads the tables; it
 * only writes the entries.
 */
namespace Avalonia.DBus.SourceGen.PrivateImplementationDoNoTouch;

using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

/// <summary>
/// Static holder for the single registration method; it keeps no fields of its own, so the only
/// state it touches is what the two registries keep.
/// </summary>
internal static class GeneratedPrivateImplementationDoNotTouch
{

    /// <summary>
    /// Because of ModuleInitializer, the runtime calls this once per load of the module, before
    /// other code in the module runs. No caller has to invoke it, and registry lookups made
    /// anywhere in the assembly already see every entry. Each Register call receives a new metadata
    /// or type/signature pair, so every CLR type below appears exactly once in its registry.
    /// </summary>
    [ModuleInitializer]
    public static void Register()
    {
        // Register metadata
        DBusInteropMetadataRegistry.Register(new DBusInteropMetadata()
        {
            ClrType = typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.OrgA11yAtspiDeviceEventControllerProxy),
            InterfaceName = "org.a11y.atspi.DeviceEventController",
            CreateProxy = (connection, destination, path, iface) =>
            {
                // The factory passes its four arguments straight to the proxy constructor in the
                // same order, so a caller holding only this entry can build a typed proxy for any
                // destination and object path on a given connection.
                return new Avalonia.FreeDesktop.AtSpi.DBusXml.OrgA11yAtspiDeviceEventControllerProxy(connection, destination, path, iface);
            },
        });
        // Same shape as the entry above: ClrType, InterfaceName and CreateProxy only. None of the
        // five proxy entries sets any handler delegate.
        DBusInteropMetadataRegistry.Register(new DBusInteropMetadata()
        {
            ClrType = typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.OrgA11yAtspiRegistryProxy),
            InterfaceName = "org.a11y.atspi.Registry",
            CreateProxy = (connection, destination, path, iface) =>
            {
                // A new proxy instance is built on every call; the factory keeps no cache, so two
                // calls with the same arguments give two separate objects.
                return new Avalonia.FreeDesktop.AtSpi.DBusXml.OrgA11yAtspiRegistryProxy(connection, destination, path, iface);
            },
        });
        // Proxy entry for the Socket interface; the CLR type name is the interface name with the
        // dots removed plus the suffix Proxy.
        DBusInteropMetadataRegistry.Register(new DBusInteropMetadata()
        {
            ClrType = typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.OrgA11yAtspiSocketProxy),
            InterfaceName = "org.a11y.atspi.Socket",
            CreateProxy = (connection, destination, path, iface) =>
            {
                // Like the other factories, it captures nothing, so the delegate can be stored in
                // the registry for the life of the process.
                return new Avalonia.FreeDesktop.AtSpi.DBusXml.OrgA11yAtspiSocketProxy(connection, destination, path, iface);
            },
        });
        // From this entry on, the interface name has no "atspi" segment, and the CLR type name
        // follows that by dropping it as well.
        DBusInteropMetadataRegistry.Register(new DBusInteropMetadata()
        {
            ClrType = typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.OrgA11yBusProxy),
            InterfaceName = "org.a11y.Bus",
            CreateProxy = (connection, destination, path, iface) =>
            {
                // The destination and path come from the caller, so this entry does not tie the
                // proxy to any fixed bus name or object path.
                return new Avalonia.FreeDesktop.AtSpi.DBusXml.OrgA11yBusProxy(connection, destination, path, iface);
            },
        });
        // Last entry that supplies CreateProxy; every entry after it supplies handler delegates
        // instead.
        DBusInteropMetadataRegistry.Register(new DBusInteropMetadata()
        {
            ClrType = typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.OrgA11yStatusProxy),
            InterfaceName = "org.a11y.Status",
            CreateProxy = (connection, destination, path, iface) =>
            {
                // Built the same way as the four factories above it, with the arguments passed
                // through unchanged.
                return new Avalonia.FreeDesktop.AtSpi.DBusXml.OrgA11yStatusProxy(connection, destination, path, iface);
            },
        });
        // Handler entries use an interface type as ClrType and wire four delegates: CreateHandler,
        // TrySetProperty, GetAllPropertiesFactory (filled from a method named GetAllProperties)
        // and WriteIntrospectionXml. All four come from one HandlerMetadata class per interface,
        // so adding an interface means adding that class and one block here with the same four
        // assignments.
        DBusInteropMetadataRegistry.Register(new DBusInteropMetadata()
        {
            ClrType = typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiAccessible),
            InterfaceName = "org.a11y.atspi.Accessible",
            CreateHandler = OrgA11yAtspiAccessibleHandlerMetadata.CreateHandler,
            TrySetProperty = OrgA11yAtspiAccessibleHandlerMetadata.TrySetProperty,
            GetAllPropertiesFactory = OrgA11yAtspiAccessibleHandlerMetadata.GetAllProperties,
            WriteIntrospectionXml = OrgA11yAtspiAccessibleHandlerMetadata.WriteIntrospectionXml,
        });
        // Same four delegates, taken from the Action metadata class; no proxy factory is set for
        // handler entries.
        DBusInteropMetadataRegistry.Register(new DBusInteropMetadata()
        {
            ClrType = typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiAction),
            InterfaceName = "org.a11y.atspi.Action",
            CreateHandler = OrgA11yAtspiActionHandlerMetadata.CreateHandler,
            TrySetProperty = OrgA11yAtspiActionHandlerMetadata.TrySetProperty,
            GetAllPropertiesFactory = OrgA11yAtspiActionHandlerMetadata.GetAllProperties,
            WriteIntrospectionXml = OrgA11yAtspiActionHandlerMetadata.WriteIntrospectionXml,
        });
        // Entry for the Application interface, wired the same way as Accessible.
        DBusInteropMetadataRegistry.Register(new DBusInteropMetadata()
        {
            ClrType = typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiApplication),
            InterfaceName = "org.a11y.atspi.Application",
            CreateHandler = OrgA11yAtspiApplicationHandlerMetadata.CreateHandler,
            TrySetProperty = OrgA11yAtspiApplicationHandlerMetadata.TrySetProperty,
            GetAllPropertiesFactory = OrgA11yAtspiApplicationHandlerMetadata.GetAllProperties,
            WriteIntrospectionXml = OrgA11yAtspiApplicationHandlerMetadata.WriteIntrospectionXml,
        });
        // Entry for the Cache interface; its items travel as the cache-item struct whose signature
        // is registered further down.
        DBusInteropMetadataRegistry.Register(new DBusInteropMetadata()
        {
            ClrType = typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiCache),
            InterfaceName = "org.a11y.atspi.Cache",
            CreateHandler = OrgA11yAtspiCacheHandlerMetadata.CreateHandler,
            TrySetProperty = OrgA11yAtspiCacheHandlerMetadata.TrySetProperty,
            GetAllPropertiesFactory = OrgA11yAtspiCacheHandlerMetadata.GetAllProperties,
            WriteIntrospectionXml = OrgA11yAtspiCacheHandlerMetadata.WriteIntrospectionXml,
        });
        // Entry for the Collection interface; its match rules use the rule struct registered
        // further down.
        DBusInteropMetadataRegistry.Register(new DBusInteropMetadata()
        {
            ClrType = typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiCollection),
            InterfaceName = "org.a11y.atspi.Collection",
            CreateHandler = OrgA11yAtspiCollectionHandlerMetadata.CreateHandler,
            TrySetProperty = OrgA11yAtspiCollectionHandlerMetadata.TrySetProperty,
            GetAllPropertiesFactory = OrgA11yAtspiCollectionHandlerMetadata.GetAllProperties,
            WriteIntrospectionXml = OrgA11yAtspiCollectionHandlerMetadata.WriteIntrospectionXml,
        });
        // Entry for the Component interface; the rectangle struct registered further down has four
        // int32 fields.
        DBusInteropMetadataRegistry.Register(new DBusInteropMetadata()
        {
            ClrType = typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiComponent),
            InterfaceName = "org.a11y.atspi.Component",
            CreateHandler = OrgA11yAtspiComponentHandlerMetadata.CreateHandler,
            TrySetProperty = OrgA11yAtspiComponentHandlerMetadata.TrySetProperty,
            GetAllPropertiesFactory = OrgA11yAtspiComponentHandlerMetadata.GetAllProperties,
            WriteIntrospectionXml = OrgA11yAtspiComponentHandlerMetadata.WriteIntrospectionXml,
        });
        // Entry for the EditableText interface, using the same four delegates as its neighbours.
        DBusInteropMetadataRegistry.Register(new DBusInteropMetadata()
        {
            ClrType = typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiEditableText),
            InterfaceName = "org.a11y.atspi.EditableText",
            CreateHandler = OrgA11yAtspiEditableTextHandlerMetadata.CreateHandler,
            TrySetProperty = OrgA11yAtspiEditableTextHandlerMetadata.TrySetProperty,
            GetAllPropertiesFactory = OrgA11yAtspiEditableTextHandlerMetadata.GetAllProperties,
            WriteIntrospectionXml = OrgA11yAtspiEditableTextHandlerMetadata.WriteIntrospectionXml,
        });
        // Event interfaces keep a dotted segment in InterfaceName, for example
        // "org.a11y.atspi.Event.Document", while the CLR type joins them as EventDocument. Any
        // lookup by interface name has to use the dotted form.
        DBusInteropMetadataRegistry.Register(new DBusInteropMetadata()
        {
            ClrType = typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiEventDocument),
            InterfaceName = "org.a11y.atspi.Event.Document",
            CreateHandler = OrgA11yAtspiEventDocumentHandlerMetadata.CreateHandler,
            TrySetProperty = OrgA11yAtspiEventDocumentHandlerMetadata.TrySetProperty,
            GetAllPropertiesFactory = OrgA11yAtspiEventDocumentHandlerMetadata.GetAllProperties,
            WriteIntrospectionXml = OrgA11yAtspiEventDocumentHandlerMetadata.WriteIntrospectionXml,
        });
        // Event.Focus, paired with the Focus metadata class in the same way.
        DBusInteropMetadataRegistry.Register(new DBusInteropMetadata()
        {
            ClrType = typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiEventFocus),
            InterfaceName = "org.a11y.atspi.Event.Focus",
            CreateHandler = OrgA11yAtspiEventFocusHandlerMetadata.CreateHandler,
            TrySetProperty = OrgA11yAtspiEventFocusHandlerMetadata.TrySetProperty,
            GetAllPropertiesFactory = OrgA11yAtspiEventFocusHandlerMetadata.GetAllProperties,
            WriteIntrospectionXml = OrgA11yAtspiEventFocusHandlerMetadata.WriteIntrospectionXml,
        });
        // Event.Keyboard; the interface name and the CLR type name follow the dotted-versus-joined
        // rule described above.
        DBusInteropMetadataRegistry.Register(new DBusInteropMetadata()
        {
            ClrType = typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiEventKeyboard),
            InterfaceName = "org.a11y.atspi.Event.Keyboard",
            CreateHandler = OrgA11yAtspiEventKeyboardHandlerMetadata.CreateHandler,
            TrySetProperty = OrgA11yAtspiEventKeyboardHandlerMetadata.TrySetProperty,
            GetAllPropertiesFactory = OrgA11yAtspiEventKeyboardHandlerMetadata.GetAllProperties,
            WriteIntrospectionXml = OrgA11yAtspiEventKeyboardHandlerMetadata.WriteIntrospectionXml,
        });
        // Event.Mouse entry with the same four delegates.
        DBusInteropMetadataRegistry.Register(new DBusInteropMetadata()
        {
            ClrType = typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiEventMouse),
            InterfaceName = "org.a11y.atspi.Event.Mouse",
            CreateHandler = OrgA11yAtspiEventMouseHandlerMetadata.CreateHandler,
            TrySetProperty = OrgA11yAtspiEventMouseHandlerMetadata.TrySetProperty,
            GetAllPropertiesFactory = OrgA11yAtspiEventMouseHandlerMetadata.GetAllProperties,
            WriteIntrospectionXml = OrgA11yAtspiEventMouseHandlerMetadata.WriteIntrospectionXml,
        });
        // Event.Object entry; like every handler entry, it sets no CreateProxy.
        DBusInteropMetadataRegistry.Register(new DBusInteropMetadata()
        {
            ClrType = typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiEventObject),
            InterfaceName = "org.a11y.atspi.Event.Object",
            CreateHandler = OrgA11yAtspiEventObjectHandlerMetadata.CreateHandler,
            TrySetProperty = OrgA11yAtspiEventObjectHandlerMetadata.TrySetProperty,
            GetAllPropertiesFactory = OrgA11yAtspiEventObjectHandlerMetadata.GetAllProperties,
            WriteIntrospectionXml = OrgA11yAtspiEventObjectHandlerMetadata.WriteIntrospectionXml,
        });
        // Event.Terminal entry.
        DBusInteropMetadataRegistry.Register(new DBusInteropMetadata()
        {
            ClrType = typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiEventTerminal),
            InterfaceName = "org.a11y.atspi.Event.Terminal",
            CreateHandler = OrgA11yAtspiEventTerminalHandlerMetadata.CreateHandler,
            TrySetProperty = OrgA11yAtspiEventTerminalHandlerMetadata.TrySetProperty,
            GetAllPropertiesFactory = OrgA11yAtspiEventTerminalHandlerMetadata.GetAllProperties,
            WriteIntrospectionXml = OrgA11yAtspiEventTerminalHandlerMetadata.WriteIntrospectionXml,
        });
        // Event.Window entry, the last of the event interfaces.
        DBusInteropMetadataRegistry.Register(new DBusInteropMetadata()
        {
            ClrType = typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiEventWindow),
            InterfaceName = "org.a11y.atspi.Event.Window",
            CreateHandler = OrgA11yAtspiEventWindowHandlerMetadata.CreateHandler,
            TrySetProperty = OrgA11yAtspiEventWindowHandlerMetadata.TrySetProperty,
            GetAllPropertiesFactory = OrgA11yAtspiEventWindowHandlerMetadata.GetAllProperties,
            WriteIntrospectionXml = OrgA11yAtspiEventWindowHandlerMetadata.WriteIntrospectionXml,
        });
        // Image entry with the standard four handler delegates.
        DBusInteropMetadataRegistry.Register(new DBusInteropMetadata()
        {
            ClrType = typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiImage),
            InterfaceName = "org.a11y.atspi.Image",
            CreateHandler = OrgA11yAtspiImageHandlerMetadata.CreateHandler,
            TrySetProperty = OrgA11yAtspiImageHandlerMetadata.TrySetProperty,
            GetAllPropertiesFactory = OrgA11yAtspiImageHandlerMetadata.GetAllProperties,
            WriteIntrospectionXml = OrgA11yAtspiImageHandlerMetadata.WriteIntrospectionXml,
        });
        // Selection entry with the same wiring.
        DBusInteropMetadataRegistry.Register(new DBusInteropMetadata()
        {
            ClrType = typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiSelection),
            InterfaceName = "org.a11y.atspi.Selection",
            CreateHandler = OrgA11yAtspiSelectionHandlerMetadata.CreateHandler,
            TrySetProperty = OrgA11yAtspiSelectionHandlerMetadata.TrySetProperty,
            GetAllPropertiesFactory = OrgA11yAtspiSelectionHandlerMetadata.GetAllProperties,
            WriteIntrospectionXml = OrgA11yAtspiSelectionHandlerMetadata.WriteIntrospectionXml,
        });
        // Text entry; the text-range struct registered below ends in a variant.
        DBusInteropMetadataRegistry.Register(new DBusInteropMetadata()
        {
            ClrType = typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiText),
            InterfaceName = "org.a11y.atspi.Text",
            CreateHandler = OrgA11yAtspiTextHandlerMetadata.CreateHandler,
            TrySetProperty = OrgA11yAtspiTextHandlerMetadata.TrySetProperty,
            GetAllPropertiesFactory = OrgA11yAtspiTextHandlerMetadata.GetAllProperties,
            WriteIntrospectionXml = OrgA11yAtspiTextHandlerMetadata.WriteIntrospectionXml,
        });
        // Value entry, the last interface registration before the struct signatures begin.
        DBusInteropMetadataRegistry.Register(new DBusInteropMetadata()
        {
            ClrType = typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiValue),
            InterfaceName = "org.a11y.atspi.Value",
            CreateHandler = OrgA11yAtspiValueHandlerMetadata.CreateHandler,
            TrySetProperty = OrgA11yAtspiValueHandlerMetadata.TrySetProperty,
            GetAllPropertiesFactory = OrgA11yAtspiValueHandlerMetadata.GetAllProperties,
            WriteIntrospectionXml = OrgA11yAtspiValueHandlerMetadata.WriteIntrospectionXml,
        });


        // In D-Bus signatures, parentheses mark a struct, s is a string, o an object path, i an
        // int32, u a uint32, b a boolean, a an array, a{..} a dictionary and v a variant. This one
        // reads as three nested (so) pairs, two int32, an array of strings, a string, a uint32, a
        // string and an array of uint32, eleven fields in all.
        DBusStructSignatureRegistry.Register(typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.AtSpiAccessibleCacheItem), "((so)(so)(so)iiassusau)");
        // Three strings.
        DBusStructSignatureRegistry.Register(typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.AtSpiAction), "(sss)");
        // Seven fields: uint32, int32, uint32, uint32, int32, string, boolean.
        DBusStructSignatureRegistry.Register(typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.AtSpiDeviceEvent), "(uiuuisb)");
        // Two strings.
        DBusStructSignatureRegistry.Register(typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.AtSpiEventListener), "(ss)");
        // Three booleans; this exact (bbb) shape reappears as the last field of the keystroke
        // listener signature.
        DBusStructSignatureRegistry.Register(typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.AtSpiEventMode), "(bbb)");
        // Two int32, a string and an int32; the same (iisi) shape appears as an array element
        // inside the keystroke listener signature.
        DBusStructSignatureRegistry.Register(typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.AtSpiKeyDefinition), "(iisi)");
        // Reads as string, object path, uint32, uint32, an array of (iisi), uint32 and (bbb). The
        // nested parts are written out in full, so changing the key-definition or event-mode
        // layout means editing this string too.
        DBusStructSignatureRegistry.Register(typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.AtSpiKeystrokeListener), "(souua(iisi)u(bbb))");
        // Reads as ai, i, a{ss}, i, ai, i, as, i, b: int32 arrays, string dictionaries and string
        // arrays, each followed by an int32, and a final boolean.
        DBusStructSignatureRegistry.Register(typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.AtSpiMatchRule), "(aiia{ss}iaiiasib)");
        // A string and an object path. The same (so) pair appears inside the cache-item and
        // relation-entry signatures.
        DBusStructSignatureRegistry.Register(typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.AtSpiObjectReference), "(so)");
        // Four int32 fields.
        DBusStructSignatureRegistry.Register(typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.AtSpiRect), "(iiii)");
        // A uint32 followed by an array of (so) pairs, the same shape as the object-reference
        // struct.
        DBusStructSignatureRegistry.Register(typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.AtSpiRelationEntry), "(ua(so))");
        // Two int32, a string and a variant, so the last field can carry a value of any D-Bus
        // type.
        DBusStructSignatureRegistry.Register(typeof(Avalonia.FreeDesktop.AtSpi.DBusXml.AtSpiTextRange), "(iisv)");
    }
}
