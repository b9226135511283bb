/*
 * Serves a set of AT-SPI accessibility interfaces over D-Bus: incoming method calls become calls
 * on a C# object, and that object's results become reply messages. A call enters
 * AtSpiCallDispatcher.Handle, which checks the target's type and hands the member name to the
 * interface's Dispatch switch. Dispatch reads the arguments through the Arg helpers and wraps the
 * awaited result with CreateReplyWithSignature or ReplyTuple. Each metadata class exposes its
 * dispatcher singleton through CreateHandler, writes its introspection fragment through
 * WriteInterface, and reads or writes properties directly on the target. The dispatchers keep no
 * per-call state, only their singleton instances and the interface name fixed at construction.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Avalonia.FreeDesktop.AtSpi.DBusXml;

namespace Avalonia.DBus.SourceGen.PrivateImplementationDoNoTouch;

// Handler metadata and call dispatchers for the served AT-SPI interfaces that have no generated
// file of their own, written compactly: each metadata class gives the introspection XML, the
// property read (get-all) and write, and the dispatcher; each dispatcher reads the arguments by
// position, awaits the target's method and wraps its result with the signature of the XML.

/// <summary>
/// Shared pieces of the compact handler metadata and dispatchers.
/// </summary>
internal static class AtSpiHandlerSupport
{
    /// <summary>
    /// These are the error names put on error replies. Handle is the only shown code that catches
    /// InvalidArgsException and turns it into the InvalidArgs reply, so an Arg call made outside
    /// Dispatch would throw instead of replying.
    /// </summary>
    internal const string UnknownInterface = "org.freedesktop.DBus.Error.UnknownInterface";
    internal const string UnknownMethod = "org.freedesktop.DBus.Error.UnknownMethod";
    internal const string InvalidArgs = "org.freedesktop.DBus.Error.InvalidArgs";

    /// <summary>
    /// Appends one interface element; <paramref name="members"/> holds its members, one per line,
    /// indented relative to the interface, as the generated metadata writes them.
    /// </summary>
    internal static void WriteInterface(StringBuilder sb, string indent, string interfaceName, string members)
    {
        // The opening tag is written at the caller's indent. The interface name is inserted
        // without XML escaping; the InterfaceName constants passed here contain no characters that
        // need it.
        sb.Append(indent).Append("<interface name=\"").Append(interfaceName).AppendLine("\">");
        // The members come from raw string literals, and the compiler strips their common leading
        // whitespace, so each member line starts at column zero and nested arg lines keep their
        // two extra spaces. Splitting on '\n' alone leaves a trailing '\r' on CRLF text, which the
        // TrimEnd below removes.
        foreach (var line in members.Split('\n'))
        {
            // Blank or whitespace-only lines are dropped, while leading spaces are kept so the
            // nesting survives. For example, indent "  " puts the interface tag at 2 spaces, a
            // property line at 4, and an arg line inside a method at 6.
            if (line.Trim().Length > 0)
                sb.Append(indent).Append("  ").AppendLine(line.TrimEnd());
        }
        // The closing tag is aligned with the opening one, so further interfaces appended at the
        // same indent line up as siblings.
        sb.Append(indent).AppendLine("</interface>");
    }

    /// <summary>
    /// Builds a get-all result; keys compare ordinally as bus property names do.
    /// </summary>
    internal static IReadOnlyDictionary<string, DBusVariant> Properties(params (string Name, object Value, string Signature)[] properties)
    {
        // With ordinal comparison, "Name" and "name" would be distinct keys, matching the
        // exact-case names in the introspection XML (Accessible has both "version" and "Name").
        var result = new Dictionary<string, DBusVariant>(StringComparer.Ordinal);
        // Called with no tuples, this returns an empty dictionary, which the GetAllProperties
        // methods use for targets of the wrong type. A name given twice keeps its last value,
        // because the indexer overwrites where Add would throw.
        foreach (var (name, value, signature) in properties)
            result[name] = new DBusVariant(value, signature);
        return result;
    }

    /// <summary>
    /// Reads argument <paramref name="index"/> of the call; a missing or mistyped one becomes InvalidArgs.
    /// </summary>
    internal static T Arg<T>(this DBusMessage message, int index)
    {
        try
        {
            // When the body element is a boxed value, this cast unboxes it, and unboxing needs the
            // exact type. A boxed uint read with Arg<int> throws InvalidCastException. An index
            // past the end of the body throws too. For a reference type T, a null element comes
            // back as null.
            return (T)message.Body[index];
        }
        catch (Exception ex)
        {
            // Any exception from the lookup or the cast is rethrown as InvalidArgsException
            // carrying the original message text. Handle turns that into an InvalidArgs error
            // reply. The original exception object and its stack trace are not kept.
            throw new InvalidArgsException(ex.Message);
        }
    }

    /// <summary>
    /// Reads a struct argument and converts it to its record; a malformed one becomes InvalidArgs.
    /// </summary>
    internal static T Arg<T>(this DBusMessage message, int index, Func<DBusStruct, T> convert)
    {
        try
        {
            // Both the cast to DBusStruct and the conversion run inside the try. So an argument of
            // another type and a struct the converter rejects both end up as InvalidArgs.
            // Collection passes AtSpiMatchRule.FromDbusStruct here for its match rule.
            return convert((DBusStruct)message.Body[index]);
        }
        catch (Exception ex)
        {
            // Anything convert throws is wrapped as well, so every failure inside the converter
            // reaches Handle as InvalidArgs, not just a failed cast.
            throw new InvalidArgsException(ex.Message);
        }
    }

    /// <summary>
    /// Replies with the fields of a tuple result as separate out arguments.
    /// </summary>
    internal static DBusMessage ReplyTuple(this DBusMessage message, string signature, ITuple result)
    {
        // ITuple exposes the tuple's arity and its fields by index. A ValueTuple of two ints has
        // Length 2, so GetPosition's (x, y) becomes a body of two boxed ints for the signature
        // "ii".
        var body = new object[result.Length];
        // Fields are copied in order, so body[0] is the first tuple field and becomes the first
        // out argument.
        for (int i = 0; i < body.Length; i++)
            body[i] = result[i]!;
        // The signature lists one type per tuple field, in order: "sii" for a (string, int, int)
        // result, and "a{ss}ii" for an attribute set followed by two ints.
        return message.CreateReplyWithSignature(signature, body);
    }

    /// <summary>
    /// A separate exception type marks bad call arguments. This lets Handle answer exactly these
    /// with InvalidArgs, while exceptions from the target propagate.
    /// </summary>
    internal sealed class InvalidArgsException(string message) : Exception(message);
}

/// <summary>
/// Dispatcher shape shared by the compact dispatchers: the target check gives UnknownInterface, a
/// member the interface lacks UnknownMethod, and a bad argument InvalidArgs. Exceptions from the
/// target itself are not turned into replies.
/// </summary>
internal abstract class AtSpiCallDispatcher<TTarget> : IDBusInterfaceCallDispatcher where TTarget : class
{
    /// <summary>
    /// This name is used only in the UnknownInterface error text, for example "Target does not
    /// implement interface org.a11y.atspi.Action.".
    /// </summary>
    private readonly string _interfaceName;

    /// <summary>
    /// The constructor is protected, so only subclasses create instances. Each shown subclass
    /// passes its metadata's InterfaceName and keeps a single static Instance.
    /// </summary>
    protected AtSpiCallDispatcher(string interfaceName) => _interfaceName = interfaceName;

    /// <summary>
    /// Because the method is async, the ArgumentNullException checks below fault the returned task
    /// instead of throwing at the call site; a caller sees them only when awaiting.
    /// </summary>
    public async Task<DBusMessage?> Handle(IDBusConnection connection, object target, DBusMessage message)
    {
        // message is checked before connection, so when both are null the fault names message.
        // connection is not used further in this method.
        ArgumentNullException.ThrowIfNull(message);
        ArgumentNullException.ThrowIfNull(connection);
        // This type test is the only check on the target. A target implementing several interfaces
        // can be served by several dispatchers, each of which sees it as its own TTarget.
        if (target is not TTarget typed)
            return message.CreateError(AtSpiHandlerSupport.UnknownInterface, $"Target does not implement interface {_interfaceName}.");
        try
        {
            // A null member becomes the empty string, which no Dispatch switch matches, so it gets
            // UnknownMethod. A null result from Dispatch means the member is not on this interface
            // and is replaced here by that error; replies built inside Dispatch pass through
            // unchanged.
            return await Dispatch(typed, message, message.Member ?? string.Empty).ConfigureAwait(false)
                ?? message.CreateError(AtSpiHandlerSupport.UnknownMethod, "Unknown method");
        }
        catch (AtSpiHandlerSupport.InvalidArgsException ex)
        {
            // Only InvalidArgsException is caught. In the shown switches it is raised while the
            // arguments are evaluated, before the target method is called, so a bad argument never
            // reaches the target. Anything the target or the reply builder throws leaves the
            // returned task faulted.
            return message.CreateError(AtSpiHandlerSupport.InvalidArgs, ex.Message);
        }
    }

    /// <summary>
    /// Returns the reply, or null for a member this interface does not have.
    /// </summary>
    protected abstract Task<DBusMessage?> Dispatch(TTarget t, DBusMessage m, string member);
}

/// <summary>
/// Accessible metadata. All eight properties are read-only, so writes are refused and
/// GetAllProperties supplies every value, converting Parent to a bus struct first.
/// </summary>
internal static class OrgA11yAtspiAccessibleHandlerMetadata
{
    /// <summary>
    /// This name serves both as the introspection interface name and as the dispatcher's name in
    /// UnknownInterface text.
    /// </summary>
    internal const string InterfaceName = "org.a11y.atspi.Accessible";

    /// <summary>
    /// Returns the shared singleton, so every caller gets the same dispatcher object.
    /// </summary>
    internal static IDBusInterfaceCallDispatcher CreateHandler() => OrgA11yAtspiAccessibleDispatcher.Instance;

    /// <summary>
    /// The out-arg types here are the same signature strings Dispatch passes to
    /// CreateReplyWithSignature, so a change on one side needs the same change on the other.
    /// </summary>
    internal static void WriteIntrospectionXml(StringBuilder sb, string indent) => AtSpiHandlerSupport.WriteInterface(sb, indent, InterfaceName, """
        <property name="version" type="u" access="read"/>
        <property name="Name" type="s" access="read"/>
        <property name="Description" type="s" access="read"/>
        <property name="Parent" type="(so)" access="read"/>
        <property name="ChildCount" type="i" access="read"/>
        <property name="Locale" type="s" access="read"/>
        <property name="AccessibleId" type="s" access="read"/>
        <property name="HelpText" type="s" access="read"/>
        <method name="GetChildAtIndex">
          <arg type="i" name="index" direction="in"/>
          <arg type="(so)" direction="out"/>
        </method>
        <method name="GetChildren">
          <arg type="a(so)" direction="out"/>
        </method>
        <method name="GetIndexInParent">
          <arg type="i" direction="out"/>
        </method>
        <method name="GetRelationSet">
          <arg type="a(ua(so))" direction="out"/>
        </method>
        <method name="GetRole">
          <arg type="u" direction="out"/>
        </method>
        <method name="GetRoleName">
          <arg type="s" direction="out"/>
        </method>
        <method name="GetLocalizedRoleName">
          <arg type="s" direction="out"/>
        </method>
        <method name="GetState">
          <arg type="au" direction="out"/>
        </method>
        <method name="GetAttributes">
          <arg type="a{ss}" direction="out"/>
        </method>
        <method name="GetApplication">
          <arg type="(so)" direction="out"/>
        </method>
        <method name="GetInterfaces">
          <arg type="as" direction="out"/>
        </method>
        """);

    /// <summary>
    /// Every property of this interface is read-only, so after rejecting a null name this always
    /// reports false; the target and value are never inspected.
    /// </summary>
    internal static bool TrySetProperty(object target, string propertyName, object? propertyValue)
    {
        ArgumentNullException.ThrowIfNull(propertyName);
        return false;
    }

    /// <summary>
    /// Each entry pairs a value with its D-Bus signature. A null HelpText on the target is sent as
    /// an empty string, so the 's' variant always holds a string. A target of another type yields
    /// an empty dictionary.
    /// </summary>
    internal static IReadOnlyDictionary<string, DBusVariant> GetAllProperties(object target) => target is IOrgA11yAtspiAccessible t
        ? AtSpiHandlerSupport.Properties(("version", t.Version, "u"), ("Name", t.Name, "s"), ("Description", t.Description, "s"), ("Parent", t.Parent.ToDbusStruct(), "(so)"),
            ("ChildCount", t.ChildCount, "i"), ("Locale", t.Locale, "s"), ("AccessibleId", t.AccessibleId, "s"), ("HelpText", t.HelpText ?? string.Empty, "s"))
        : AtSpiHandlerSupport.Properties();
}

/// <summary>
/// Maps each Accessible method to the target's async call. GetChildAtIndex is the only one that
/// reads an argument.
/// </summary>
internal sealed class OrgA11yAtspiAccessibleDispatcher : AtSpiCallDispatcher<IOrgA11yAtspiAccessible>
{
    /// <summary>
    /// The base constructor receives the Accessible name for its UnknownInterface message.
    /// </summary>
    private OrgA11yAtspiAccessibleDispatcher() : base(OrgA11yAtspiAccessibleHandlerMetadata.InterfaceName)
    {
    }

    /// <summary>
    /// Created once, on first use of the class; the private constructor keeps it the only instance.
    /// </summary>
    internal static OrgA11yAtspiAccessibleDispatcher Instance { get; } = new();

    /// <summary>
    /// Each arm awaits the target before building the reply, so a faulted target task propagates
    /// out through Handle with no reply made. GetRelationSet and GetAttributes replace a null
    /// result with an empty collection; every other result is passed on as returned. Unmatched
    /// members yield null.
    /// </summary>
    protected override async Task<DBusMessage?> Dispatch(IOrgA11yAtspiAccessible t, DBusMessage m, string member) => member switch
    {
        "GetChildAtIndex" => m.CreateReplyWithSignature("(so)", await t.GetChildAtIndexAsync(m.Arg<int>(0)).ConfigureAwait(false)),
        "GetChildren" => m.CreateReplyWithSignature("a(so)", await t.GetChildrenAsync().ConfigureAwait(false)),
        "GetIndexInParent" => m.CreateReplyWithSignature("i", await t.GetIndexInParentAsync().ConfigureAwait(false)),
        "GetRelationSet" => m.CreateReplyWithSignature("a(ua(so))", await t.GetRelationSetAsync().ConfigureAwait(false) ?? new List<AtSpiRelationEntry>()),
        "GetRole" => m.CreateReplyWithSignature("u", await t.GetRoleAsync().ConfigureAwait(false)),
        "GetRoleName" => m.CreateReplyWithSignature("s", await t.GetRoleNameAsync().ConfigureAwait(false)),
        "GetLocalizedRoleName" => m.CreateReplyWithSignature("s", await t.GetLocalizedRoleNameAsync().ConfigureAwait(false)),
        "GetState" => m.CreateReplyWithSignature("au", await t.GetStateAsync().ConfigureAwait(false)),
        "GetAttributes" => m.CreateReplyWithSignature("a{ss}", await t.GetAttributesAsync().ConfigureAwait(false) ?? new AtSpiAttributeSet()),
        "GetApplication" => m.CreateReplyWithSignature("(so)", await t.GetApplicationAsync().ConfigureAwait(false)),
        "GetInterfaces" => m.CreateReplyWithSignature("as", await t.GetInterfacesAsync().ConfigureAwait(false)),
        _ => null,
    };
}

/// <summary>
/// Action metadata. version and NActions are read-only, and five of the six methods take an action
/// index as an 'i' argument.
/// </summary>
internal static class OrgA11yAtspiActionHandlerMetadata
{
    internal const string InterfaceName = "org.a11y.atspi.Action";

    internal static IDBusInterfaceCallDispatcher CreateHandler() => OrgA11yAtspiActionDispatcher.Instance;

    /// <summary>
    /// In-direction args are read by position in Dispatch, in the order listed here.
    /// </summary>
    internal static void WriteIntrospectionXml(StringBuilder sb, string indent) => AtSpiHandlerSupport.WriteInterface(sb, indent, InterfaceName, """
        <property name="version" type="u" access="read"/>
        <property name="NActions" type="i" access="read"/>
        <method name="GetDescription">
          <arg type="i" name="index" direction="in"/>
          <arg type="s" direction="out"/>
        </method>
        <method name="GetName">
          <arg type="i" name="index" direction="in"/>
          <arg type="s" direction="out"/>
        </method>
        <method name="GetLocalizedName">
          <arg type="i" name="index" direction="in"/>
          <arg type="s" direction="out"/>
        </method>
        <method name="GetKeyBinding">
          <arg type="i" name="index" direction="in"/>
          <arg type="s" direction="out"/>
        </method>
        <method name="GetActions">
          <arg type="a(sss)" direction="out"/>
        </method>
        <method name="DoAction">
          <arg type="i" name="index" direction="in"/>
          <arg type="b" direction="out"/>
        </method>
        """);

    /// <summary>
    /// Both Action properties are read-only, so this always returns false once the name is
    /// non-null.
    /// </summary>
    internal static bool TrySetProperty(object target, string propertyName, object? propertyValue)
    {
        ArgumentNullException.ThrowIfNull(propertyName);
        return false;
    }

    /// <summary>
    /// Returns two values: version as 'u' and NActions as 'i'.
    /// </summary>
    internal static IReadOnlyDictionary<string, DBusVariant> GetAllProperties(object target) => target is IOrgA11yAtspiAction t
        ? AtSpiHandlerSupport.Properties(("version", t.Version, "u"), ("NActions", t.NActions, "i"))
        : AtSpiHandlerSupport.Properties();
}

/// <summary>
/// Stateless singleton dispatcher for org.a11y.atspi.Action.
/// </summary>
internal sealed class OrgA11yAtspiActionDispatcher : AtSpiCallDispatcher<IOrgA11yAtspiAction>
{
    private OrgA11yAtspiActionDispatcher() : base(OrgA11yAtspiActionHandlerMetadata.InterfaceName)
    {
    }

    internal static OrgA11yAtspiActionDispatcher Instance { get; } = new();

    /// <summary>
    /// Every index is read as argument 0 with type int, so an index sent as another integer type
    /// fails the unboxing and gets InvalidArgs. Range handling is left to the target.
    /// </summary>
    protected override async Task<DBusMessage?> Dispatch(IOrgA11yAtspiAction t, DBusMessage m, string member) => member switch
    {
        "GetDescription" => m.CreateReplyWithSignature("s", await t.GetDescriptionAsync(m.Arg<int>(0)).ConfigureAwait(false)),
        "GetName" => m.CreateReplyWithSignature("s", await t.GetNameAsync(m.Arg<int>(0)).ConfigureAwait(false)),
        "GetLocalizedName" => m.CreateReplyWithSignature("s", await t.GetLocalizedNameAsync(m.Arg<int>(0)).ConfigureAwait(false)),
        "GetKeyBinding" => m.CreateReplyWithSignature("s", await t.GetKeyBindingAsync(m.Arg<int>(0)).ConfigureAwait(false)),
        "GetActions" => m.CreateReplyWithSignature("a(sss)", await t.GetActionsAsync().ConfigureAwait(false)),
        "DoAction" => m.CreateReplyWithSignature("b", await t.DoActionAsync(m.Arg<int>(0)).ConfigureAwait(false)),
        _ => null,
    };
}

/// <summary>
/// Application metadata. Unlike the others it has no lowercase version property; its Version is a
/// string, and InterfaceVersion is the 'u' value.
/// </summary>
internal static class OrgA11yAtspiApplicationHandlerMetadata
{
    internal const string InterfaceName = "org.a11y.atspi.Application";

    internal static IDBusInterfaceCallDispatcher CreateHandler() => OrgA11yAtspiApplicationDispatcher.Instance;

    /// <summary>
    /// Id is declared readwrite here to match the TrySetProperty below; the other five entries are
    /// read-only.
    /// </summary>
    internal static void WriteIntrospectionXml(StringBuilder sb, string indent) => AtSpiHandlerSupport.WriteInterface(sb, indent, InterfaceName, """
        <property name="ToolkitName" type="s" access="read"/>
        <property name="Version" type="s" access="read"/>
        <property name="ToolkitVersion" type="s" access="read"/>
        <property name="AtspiVersion" type="s" access="read"/>
        <property name="InterfaceVersion" type="u" access="read"/>
        <property name="Id" type="i" access="readwrite"/>
        <method name="GetLocale">
          <arg type="u" name="lctype" direction="in"/>
          <arg type="s" direction="out"/>
        </method>
        <method name="GetApplicationBusAddress">
          <arg type="s" direction="out"/>
        </method>
        """);

    /// <summary>
    /// Id is the one writable property: the registry sets it once the application is registered.
    /// </summary>
    internal static bool TrySetProperty(object target, string propertyName, object? propertyValue)
    {
        ArgumentNullException.ThrowIfNull(propertyName);
        // All three conditions must hold: the target implements the interface, the name is exactly
        // "Id" (ordinal, case-sensitive), and the value is a boxed int. Id 7 as an int sets it,
        // while 7u or 7L fails the pattern and returns false without touching the target.
        if (target is not IOrgA11yAtspiApplication t || propertyName != "Id" || propertyValue is not int id)
            return false;
        // The value is written through the target's setter; any exception from that setter
        // propagates to the caller.
        t.Id = id;
        return true;
    }

    /// <summary>
    /// Id is read back from the target, so a get-all after a successful TrySetProperty reports the
    /// stored value.
    /// </summary>
    internal static IReadOnlyDictionary<string, DBusVariant> GetAllProperties(object target) => target is IOrgA11yAtspiApplication t
        ? AtSpiHandlerSupport.Properties(("ToolkitName", t.ToolkitName, "s"), ("Version", t.Version, "s"), ("ToolkitVersion", t.ToolkitVersion, "s"),
            ("AtspiVersion", t.AtspiVersion, "s"), ("InterfaceVersion", t.InterfaceVersion, "u"), ("Id", t.Id, "i"))
        : AtSpiHandlerSupport.Properties();
}

/// <summary>
/// Singleton dispatcher for org.a11y.atspi.Application, with two methods.
/// </summary>
internal sealed class OrgA11yAtspiApplicationDispatcher : AtSpiCallDispatcher<IOrgA11yAtspiApplication>
{
    private OrgA11yAtspiApplicationDispatcher() : base(OrgA11yAtspiApplicationHandlerMetadata.InterfaceName)
    {
    }

    internal static OrgA11yAtspiApplicationDispatcher Instance { get; } = new();

    /// <summary>
    /// GetLocale's lctype is read as a uint to match its 'u' arg; a signed int there fails the
    /// unboxing.
    /// </summary>
    protected override async Task<DBusMessage?> Dispatch(IOrgA11yAtspiApplication t, DBusMessage m, string member) => member switch
    {
        "GetLocale" => m.CreateReplyWithSignature("s", await t.GetLocaleAsync(m.Arg<uint>(0)).ConfigureAwait(false)),
        "GetApplicationBusAddress" => m.CreateReplyWithSignature("s", await t.GetApplicationBusAddressAsync().ConfigureAwait(false)),
        _ => null,
    };
}

/// <summary>
/// Cache metadata: one read-only version, one method and two signals. The signals are listed for
/// introspection only; the dispatcher handles just GetItems.
/// </summary>
internal static class OrgA11yAtspiCacheHandlerMetadata
{
    internal const string InterfaceName = "org.a11y.atspi.Cache";

    internal static IDBusInterfaceCallDispatcher CreateHandler() => OrgA11yAtspiCacheDispatcher.Instance;

    /// <summary>
    /// Each item is a struct of three object references, two ints, a string array, a string, a uint
    /// and a uint array. GetItems returns an array of these, and AddAccessible carries one.
    /// </summary>
    internal static void WriteIntrospectionXml(StringBuilder sb, string indent) => AtSpiHandlerSupport.WriteInterface(sb, indent, InterfaceName, """
        <property name="version" type="u" access="read"/>
        <method name="GetItems">
          <arg type="a((so)(so)(so)iiassusau)" name="nodes" direction="out"/>
        </method>
        <signal name="AddAccessible">
          <arg type="((so)(so)(so)iiassusau)" name="nodeAdded"/>
        </signal>
        <signal name="RemoveAccessible">
          <arg type="(so)" name="nodeRemoved"/>
        </signal>
        """);

    /// <summary>
    /// Version is read-only, so every write is refused.
    /// </summary>
    internal static bool TrySetProperty(object target, string propertyName, object? propertyValue)
    {
        ArgumentNullException.ThrowIfNull(propertyName);
        return false;
    }

    /// <summary>
    /// Only version is reported; a target of another type gives an empty map.
    /// </summary>
    internal static IReadOnlyDictionary<string, DBusVariant> GetAllProperties(object target) => target is IOrgA11yAtspiCache t
        ? AtSpiHandlerSupport.Properties(("version", t.Version, "u"))
        : AtSpiHandlerSupport.Properties();
}

/// <summary>
/// Singleton dispatcher for org.a11y.atspi.Cache.
/// </summary>
internal sealed class OrgA11yAtspiCacheDispatcher : AtSpiCallDispatcher<IOrgA11yAtspiCache>
{
    private OrgA11yAtspiCacheDispatcher() : base(OrgA11yAtspiCacheHandlerMetadata.InterfaceName)
    {
    }

    internal static OrgA11yAtspiCacheDispatcher Instance { get; } = new();

    /// <summary>
    /// The result goes straight to CreateReplyWithSignature with the array form of the item
    /// signature, the same string that appears in the XML above.
    /// </summary>
    protected override async Task<DBusMessage?> Dispatch(IOrgA11yAtspiCache t, DBusMessage m, string member) => member switch
    {
        "GetItems" => m.CreateReplyWithSignature("a((so)(so)(so)iiassusau)", await t.GetItemsAsync().ConfigureAwait(false)),
        _ => null,
    };
}

/// <summary>
/// Collection metadata: version only. The three match methods take a rule struct, and GetMatchesTo
/// and GetMatchesFrom also start from an object path.
/// </summary>
internal static class OrgA11yAtspiCollectionHandlerMetadata
{
    internal const string InterfaceName = "org.a11y.atspi.Collection";

    internal static IDBusInterfaceCallDispatcher CreateHandler() => OrgA11yAtspiCollectionDispatcher.Instance;

    /// <summary>
    /// The rule struct "(aiia{ss}iaiiasib)" is read in Dispatch through
    /// AtSpiMatchRule.FromDbusStruct, not by a plain cast.
    /// </summary>
    internal static void WriteIntrospectionXml(StringBuilder sb, string indent) => AtSpiHandlerSupport.WriteInterface(sb, indent, InterfaceName, """
        <property name="version" type="u" access="read"/>
        <method name="GetMatches">
          <arg type="(aiia{ss}iaiiasib)" name="rule" direction="in"/>
          <arg type="u" name="sortby" direction="in"/>
          <arg type="i" name="count" direction="in"/>
          <arg type="b" name="traverse" direction="in"/>
          <arg type="a(so)" direction="out"/>
        </method>
        <method name="GetMatchesTo">
          <arg type="o" name="currentObject" direction="in"/>
          <arg type="(aiia{ss}iaiiasib)" name="rule" direction="in"/>
          <arg type="u" name="sortby" direction="in"/>
          <arg type="u" name="tree" direction="in"/>
          <arg type="b" name="limitScope" direction="in"/>
          <arg type="i" name="count" direction="in"/>
          <arg type="b" name="traverse" direction="in"/>
          <arg type="a(so)" direction="out"/>
        </method>
        <method name="GetMatchesFrom">
          <arg type="o" name="currentObject" direction="in"/>
          <arg type="(aiia{ss}iaiiasib)" name="rule" direction="in"/>
          <arg type="u" name="sortby" direction="in"/>
          <arg type="u" name="tree" direction="in"/>
          <arg type="i" name="count" direction="in"/>
          <arg type="b" name="traverse" direction="in"/>
          <arg type="a(so)" direction="out"/>
        </method>
        <method name="GetActiveDescendant">
          <arg type="(so)" direction="out"/>
        </method>
        """);

    /// <summary>
    /// Version is read-only, so this returns false.
    /// </summary>
    internal static bool TrySetProperty(object target, string propertyName, object? propertyValue)
    {
        ArgumentNullException.ThrowIfNull(propertyName);
        return false;
    }

    /// <summary>
    /// Reports version alone, or an empty map for a target of another type.
    /// </summary>
    internal static IReadOnlyDictionary<string, DBusVariant> GetAllProperties(object target) => target is IOrgA11yAtspiCollection t
        ? AtSpiHandlerSupport.Properties(("version", t.Version, "u"))
        : AtSpiHandlerSupport.Properties();
}

/// <summary>
/// Singleton dispatcher for org.a11y.atspi.Collection.
/// </summary>
internal sealed class OrgA11yAtspiCollectionDispatcher : AtSpiCallDispatcher<IOrgA11yAtspiCollection>
{
    private OrgA11yAtspiCollectionDispatcher() : base(OrgA11yAtspiCollectionHandlerMetadata.InterfaceName)
    {
    }

    internal static OrgA11yAtspiCollectionDispatcher Instance { get; } = new();

    /// <summary>
    /// Argument indices follow the in-arg order of the XML. In GetMatchesTo the rule is argument 1
    /// after the object path, followed by sortby and tree as uint, limitScope as bool, count as int
    /// and traverse as bool. All arguments are read before the target runs, so a bad one at any
    /// position gives InvalidArgs without a call.
    /// </summary>
    protected override async Task<DBusMessage?> Dispatch(IOrgA11yAtspiCollection t, DBusMessage m, string member) => member switch
    {
        "GetMatches" => m.CreateReplyWithSignature("a(so)", await t.GetMatchesAsync(m.Arg(0, AtSpiMatchRule.FromDbusStruct), m.Arg<uint>(1), m.Arg<int>(2), m.Arg<bool>(3)).ConfigureAwait(false)),
        "GetMatchesTo" => m.CreateReplyWithSignature("a(so)", await t.GetMatchesToAsync(m.Arg<DBusObjectPath>(0), m.Arg(1, AtSpiMatchRule.FromDbusStruct), m.Arg<uint>(2), m.Arg<uint>(3), m.Arg<bool>(4), m.Arg<int>(5), m.Arg<bool>(6)).ConfigureAwait(false)),
        "GetMatchesFrom" => m.CreateReplyWithSignature("a(so)", await t.GetMatchesFromAsync(m.Arg<DBusObjectPath>(0), m.Arg(1, AtSpiMatchRule.FromDbusStruct), m.Arg<uint>(2), m.Arg<uint>(3), m.Arg<int>(4), m.Arg<bool>(5)).ConfigureAwait(false)),
        "GetActiveDescendant" => m.CreateReplyWithSignature("(so)", await t.GetActiveDescendantAsync().ConfigureAwait(false)),
        _ => null,
    };
}

/// <summary>
/// Component metadata: version only. Most methods take a coordType as 'u'.
/// </summary>
internal static class OrgA11yAtspiComponentHandlerMetadata
{
    internal const string InterfaceName = "org.a11y.atspi.Component";

    internal static IDBusInterfaceCallDispatcher CreateHandler() => OrgA11yAtspiComponentDispatcher.Instance;

    /// <summary>
    /// GetPosition and GetSize declare two separate out args, while GetExtents declares one struct.
    /// Dispatch mirrors this by using ReplyTuple for the former and CreateReplyWithSignature for
    /// the latter.
    /// </summary>
    internal static void WriteIntrospectionXml(StringBuilder sb, string indent) => AtSpiHandlerSupport.WriteInterface(sb, indent, InterfaceName, """
        <property name="version" type="u" access="read"/>
        <method name="Contains">
          <arg type="i" name="x" direction="in"/>
          <arg type="i" name="y" direction="in"/>
          <arg type="u" name="coordType" direction="in"/>
          <arg type="b" direction="out"/>
        </method>
        <method name="GetAccessibleAtPoint">
          <arg type="i" name="x" direction="in"/>
          <arg type="i" name="y" direction="in"/>
          <arg type="u" name="coordType" direction="in"/>
          <arg type="(so)" direction="out"/>
        </method>
        <method name="GetExtents">
          <arg type="u" name="coordType" direction="in"/>
          <arg type="(iiii)" direction="out"/>
        </method>
        <method name="GetPosition">
          <arg type="u" name="coordType" direction="in"/>
          <arg type="i" name="x" direction="out"/>
          <arg type="i" name="y" direction="out"/>
        </method>
        <method name="GetSize">
          <arg type="i" name="width" direction="out"/>
          <arg type="i" name="height" direction="out"/>
        </method>
        <method name="GetLayer">
          <arg type="u" direction="out"/>
        </method>
        <method name="GetMDIZOrder">
          <arg type="n" direction="out"/>
        </method>
        <method name="GrabFocus">
          <arg type="b" direction="out"/>
        </method>
        <method name="GetAlpha">
          <arg type="d" direction="out"/>
        </method>
        <method name="SetExtents">
          <arg type="i" name="x" direction="in"/>
          <arg type="i" name="y" direction="in"/>
          <arg type="i" name="width" direction="in"/>
          <arg type="i" name="height" direction="in"/>
          <arg type="u" name="coordType" direction="in"/>
          <arg type="b" direction="out"/>
        </method>
        <method name="SetPosition">
          <arg type="i" name="x" direction="in"/>
          <arg type="i" name="y" direction="in"/>
          <arg type="u" name="coordType" direction="in"/>
          <arg type="b" direction="out"/>
        </method>
        <method name="SetSize">
          <arg type="i" name="width" direction="in"/>
          <arg type="i" name="height" direction="in"/>
          <arg type="b" direction="out"/>
        </method>
        <method name="ScrollTo">
          <arg type="u" name="type" direction="in"/>
          <arg type="b" direction="out"/>
        </method>
        <method name="ScrollToPoint">
          <arg type="u" name="coordType" direction="in"/>
          <arg type="i" name="x" direction="in"/>
          <arg type="i" name="y" direction="in"/>
          <arg type="b" direction="out"/>
        </method>
        """);

    /// <summary>
    /// Version is read-only, so this returns false.
    /// </summary>
    internal static bool TrySetProperty(object target, string propertyName, object? propertyValue)
    {
        ArgumentNullException.ThrowIfNull(propertyName);
        return false;
    }

    /// <summary>
    /// Reports version alone, or an empty map for a target of another type.
    /// </summary>
    internal static IReadOnlyDictionary<string, DBusVariant> GetAllProperties(object target) => target is IOrgA11yAtspiComponent t
        ? AtSpiHandlerSupport.Properties(("version", t.Version, "u"))
        : AtSpiHandlerSupport.Properties();
}

/// <summary>
/// Singleton dispatcher for org.a11y.atspi.Component.
/// </summary>
internal sealed class OrgA11yAtspiComponentDispatcher : AtSpiCallDispatcher<IOrgA11yAtspiComponent>
{
    private OrgA11yAtspiComponentDispatcher() : base(OrgA11yAtspiComponentHandlerMetadata.InterfaceName)
    {
    }

    internal static OrgA11yAtspiComponentDispatcher Instance { get; } = new();

    /// <summary>
    /// ScrollToPoint reads coordType first, as argument 0, with x and y after it; Contains,
    /// GetAccessibleAtPoint, SetPosition and SetExtents put coordType last. GetPosition and GetSize
    /// send two 'i' values through ReplyTuple rather than one struct. GetMDIZOrder replies with
    /// 'n', a 16-bit signed integer, so the target's result must box as that type to match.
    /// </summary>
    protected override async Task<DBusMessage?> Dispatch(IOrgA11yAtspiComponent t, DBusMessage m, string member) => member switch
    {
        "Contains" => m.CreateReplyWithSignature("b", await t.ContainsAsync(m.Arg<int>(0), m.Arg<int>(1), m.Arg<uint>(2)).ConfigureAwait(false)),
        "GetAccessibleAtPoint" => m.CreateReplyWithSignature("(so)", await t.GetAccessibleAtPointAsync(m.Arg<int>(0), m.Arg<int>(1), m.Arg<uint>(2)).ConfigureAwait(false)),
        "GetExtents" => m.CreateReplyWithSignature("(iiii)", await t.GetExtentsAsync(m.Arg<uint>(0)).ConfigureAwait(false)),
        "GetPosition" => m.ReplyTuple("ii", await t.GetPositionAsync(m.Arg<uint>(0)).ConfigureAwait(false)),
        "GetSize" => m.ReplyTuple("ii", await t.GetSizeAsync().ConfigureAwait(false)),
        "GetLayer" => m.CreateReplyWithSignature("u", await t.GetLayerAsync().ConfigureAwait(false)),
        "GetMDIZOrder" => m.CreateReplyWithSignature("n", await t.GetMDIZOrderAsync().ConfigureAwait(false)),
        "GrabFocus" => m.CreateReplyWithSignature("b", await t.GrabFocusAsync().ConfigureAwait(false)),
        "GetAlpha" => m.CreateReplyWithSignature("d", await t.GetAlphaAsync().ConfigureAwait(false)),
        "SetExtents" => m.CreateReplyWithSignature("b", await t.SetExtentsAsync(m.Arg<int>(0), m.Arg<int>(1), m.Arg<int>(2), m.Arg<int>(3), m.Arg<uint>(4)).ConfigureAwait(false)),
        "SetPosition" => m.CreateReplyWithSignature("b", await t.SetPositionAsync(m.Arg<int>(0), m.Arg<int>(1), m.Arg<uint>(2)).ConfigureAwait(false)),
        "SetSize" => m.CreateReplyWithSignature("b", await t.SetSizeAsync(m.Arg<int>(0), m.Arg<int>(1)).ConfigureAwait(false)),
        "ScrollTo" => m.CreateReplyWithSignature("b", await t.ScrollToAsync(m.Arg<uint>(0)).ConfigureAwait(false)),
        "ScrollToPoint" => m.CreateReplyWithSignature("b", await t.ScrollToPointAsync(m.Arg<uint>(0), m.Arg<int>(1), m.Arg<int>(2)).ConfigureAwait(false)),
        _ => null,
    };
}

/// <summary>
/// EditableText metadata: version is the only property, and the methods take positions and text.
/// </summary>
internal static class OrgA11yAtspiEditableTextHandlerMetadata
{
    internal const string InterfaceName = "org.a11y.atspi.EditableText";

    internal static IDBusInterfaceCallDispatcher CreateHandler() => OrgA11yAtspiEditableTextDispatcher.Instance;

    /// <summary>
    /// CopyText is the one method here that declares no out arg.
    /// </summary>
    internal static void WriteIntrospectionXml(StringBuilder sb, string indent) => AtSpiHandlerSupport.WriteInterface(sb, indent, InterfaceName, """
        <property name="version" type="u" access="read"/>
        <method name="SetTextContents">
          <arg type="s" name="newContents" direction="in"/>
          <arg type="b" direction="out"/>
        </method>
        <method name="InsertText">
          <arg type="i" name="position" direction="in"/>
          <arg type="s" name="text" direction="in"/>
          <arg type="i" name="length" direction="in"/>
          <arg type="b" direction="out"/>
        </method>
        <method name="CopyText">
          <arg type="i" name="startPos" direction="in"/>
          <arg type="i" name="endPos" direction="in"/>
        </method>
        <method name="CutText">
          <arg type="i" name="startPos" direction="in"/>
          <arg type="i" name="endPos" direction="in"/>
          <arg type="b" direction="out"/>
        </method>
        <method name="DeleteText">
          <arg type="i" name="startPos" direction="in"/>
          <arg type="i" name="endPos" direction="in"/>
          <arg type="b" direction="out"/>
        </method>
        <method name="PasteText">
          <arg type="i" name="position" direction="in"/>
          <arg type="b" direction="out"/>
        </method>
        """);

    /// <summary>
    /// Version is read-only, so every write is refused.
    /// </summary>
    internal static bool TrySetProperty(object target, string propertyName, object? propertyValue)
    {
        ArgumentNullException.ThrowIfNull(propertyName);
        return false;
    }

    /// <summary>
    /// Reports version alone, or an empty map for a target of another type.
    /// </summary>
    internal static IReadOnlyDictionary<string, DBusVariant> GetAllProperties(object target) => target is IOrgA11yAtspiEditableText t
        ? AtSpiHandlerSupport.Properties(("version", t.Version, "u"))
        : AtSpiHandlerSupport.Properties();
}

/// <summary>
/// Event.Document metadata: signals only, with no properties and no methods.
/// </summary>
internal static class OrgA11yAtspiEventDocumentHandlerMetadata
{
    internal const string InterfaceName = "org.a11y.atspi.Event.Document";

    internal static IDBusInterfaceCallDispatcher CreateHandler() => OrgA11yAtspiEventDocumentDispatcher.Instance;

    /// <summary>
    /// All six signals share one argument list: a string, two ints, a variant and a property map.
    /// </summary>
    internal static void WriteIntrospectionXml(StringBuilder sb, string indent) => AtSpiHandlerSupport.WriteInterface(sb, indent, InterfaceName, """
        <signal name="LoadComplete">
          <arg type="s"/>
          <arg type="i"/>
          <arg type="i"/>
          <arg type="v"/>
          <arg type="a{sv}" name="properties"/>
        </signal>
        <signal name="Reload">
          <arg type="s"/>
          <arg type="i"/>
          <arg type="i"/>
          <arg type="v"/>
          <arg type="a{sv}" name="properties"/>
        </signal>
        <signal name="LoadStopped">
          <arg type="s"/>
          <arg type="i"/>
          <arg type="i"/>
          <arg type="v"/>
          <arg type="a{sv}" name="properties"/>
        </signal>
        <signal name="ContentChanged">
          <arg type="s"/>
          <arg type="i"/>
          <arg type="i"/>
          <arg type="v"/>
          <arg type="a{sv}" name="properties"/>
        </signal>
        <signal name="AttributesChanged">
          <arg type="s"/>
          <arg type="i"/>
          <arg type="i"/>
          <arg type="v"/>
          <arg type="a{sv}" name="properties"/>
        </signal>
        <signal name="PageChanged">
          <arg type="s"/>
          <arg type="i"/>
          <arg type="i"/>
          <arg type="v"/>
          <arg type="a{sv}" name="properties"/>
        </signal>
        """);

    /// <summary>
    /// No properties are declared, so this always returns false once the name is non-null.
    /// </summary>
    internal static bool TrySetProperty(object target, string propertyName, object? propertyValue)
    {
        ArgumentNullException.ThrowIfNull(propertyName);
        return false;
    }

    /// <summary>
    /// Returns an empty map for any target, without a type test, since there are no properties.
    /// </summary>
    internal static IReadOnlyDictionary<string, DBusVariant> GetAllProperties(object target) => AtSpiHandlerSupport.Properties();
}

/// <summary>
/// Event.Focus metadata: a single signal with the same argument list as the Document events.
/// </summary>
internal static class OrgA11yAtspiEventFocusHandlerMetadata
{
    internal const string InterfaceName = "org.a11y.atspi.Event.Focus";

    internal static IDBusInterfaceCallDispatcher CreateHandler() => OrgA11yAtspiEventFocusDispatcher.Instance;

    internal static void WriteIntrospectionXml(StringBuilder sb, string indent) => AtSpiHandlerSupport.WriteInterface(sb, indent, InterfaceName, """
        <signal name="Focus">
          <arg type="s"/>
          <arg type="i"/>
          <arg type="i"/>
          <arg type="v"/>
          <arg type="a{sv}" name="properties"/>
        </signal>
        """);

    /// <summary>
    /// No properties exist, so this always refuses.
    /// </summary>
    internal static bool TrySetProperty(object target, string propertyName, object? propertyValue)
    {
        ArgumentNullException.ThrowIfNull(propertyName);
        return false;
    }

    /// <summary>
    /// Returns an empty map for every target.
    /// </summary>
    internal static IReadOnlyDictionary<string, DBusVariant> GetAllProperties(object target) => AtSpiHandlerSupport.Properties();
}

/// <summary>
/// Event.Focus has only a signal: every call on a valid target gets UnknownMethod.
/// </summary>
internal sealed class OrgA11yAtspiEventFocusDispatcher : AtSpiCallDispatcher<IOrgA11yAtspiEventFocus>
{
    /// <summary>
    /// Passes the Event.Focus name so that an UnknownInterface reply names this interface.
    /// </summary>
    private OrgA11yAtspiEventFocusDispatcher() : base(OrgA11yAtspiEventFocusHandlerMetadata.InterfaceName)
    {
    }

    /// <summary>
    /// This single instance is what CreateHandler above returns.
    /// </summary>
    internal static OrgA11yAtspiEventFocusDispatcher Instance { get; } = new();

    /// <summary>
    /// Returns an already completed task holding null instead of being async, so no state machine
    /// is built; the base class then answers UnknownMethod for every member.
    /// </summary>
    protected override Task<DBusMessage?> Dispatch(IOrgA11yAtspiEventFocus t, DBusMessage m, string member) => Task.FromResult<DBusMessage?>(null);
}

/// <summary>
/// Event.Object has only signals and its version property: every call on a valid target gets UnknownMethod.
/// </summary>
internal sealed class OrgA11yAtspiEventObjectDispatcher : AtSpiCallDispatcher<IOrgA11yAtspiEventObject>
{
    /// <summary>
    /// Uses the Event.Object metadata's name for the UnknownInterface text.
    /// </summary>
    private OrgA11yAtspiEventObjectDispatcher() : base(OrgA11yAtspiEventObjectHandlerMetadata.InterfaceName)
    {
    }

    /// <summary>
    /// Single shared instance, created on first use.
    /// </summary>
    internal static OrgA11yAtspiEventObjectDispatcher Instance { get; } = new();

    /// <summary>
    /// Returns the same completed null task as Event.Focus; the member is never inspected.
    /// </summary>
    protected override Task<DBusMessage?> Dispatch(IOrgA11yAtspiEventObject t, DBusMessage m, string member) => Task.FromResult<DBusMessage?>(null);
}

/// <summary>
/// Image metadata: three read-only properties and three geometry methods.
/// </summary>
internal static class OrgA11yAtspiImageHandlerMetadata
{
    internal const string InterfaceName = "org.a11y.atspi.Image";

    internal static IDBusInterfaceCallDispatcher CreateHandler() => OrgA11yAtspiImageDispatcher.Instance;

    /// <summary>
    /// GetImagePosition and GetImageSize declare two out args each, while GetImageExtents declares
    /// one struct.
    /// </summary>
    internal static void WriteIntrospectionXml(StringBuilder sb, string indent) => AtSpiHandlerSupport.WriteInterface(sb, indent, InterfaceName, """
        <property name="version" type="u" access="read"/>
        <property name="ImageDescription" type="s" access="read"/>
        <property name="ImageLocale" type="s" access="read"/>
        <method name="GetImageExtents">
          <arg type="u" name="coordType" direction="in"/>
          <arg type="(iiii)" direction="out"/>
        </method>
        <method name="GetImagePosition">
          <arg type="u" name="coordType" direction="in"/>
          <arg type="i" name="x" direction="out"/>
          <arg type="i" name="y" direction="out"/>
        </method>
        <method name="GetImageSize">
          <arg type="i" name="width" direction="out"/>
          <arg type="i" name="height" direction="out"/>
        </method>
        """);

    /// <summary>
    /// All three properties are read-only, so this returns false.
    /// </summary>
    internal static bool TrySetProperty(object target, string propertyName, object? propertyValue)
    {
        ArgumentNullException.ThrowIfNull(propertyName);
        return false;
    }

    /// <summary>
    /// Reports version and both image strings, or an empty map for a target of another type.
    /// </summary>
    internal static IReadOnlyDictionary<string, DBusVariant> GetAllProperties(object target) => target is IOrgA11yAtspiImage t
        ? AtSpiHandlerSupport.Properties(("version", t.Version, "u"), ("ImageDescription", t.ImageDescription, "s"), ("ImageLocale", t.ImageLocale, "s"))
        : AtSpiHandlerSupport.Properties();
}

/// <summary>
/// Singleton dispatcher for org.a11y.atspi.Image.
/// </summary>
internal sealed class OrgA11yAtspiImageDispatcher : AtSpiCallDispatcher<IOrgA11yAtspiImage>
{
    private OrgA11yAtspiImageDispatcher() : base(OrgA11yAtspiImageHandlerMetadata.InterfaceName)
    {
    }

    internal static OrgA11yAtspiImageDispatcher Instance { get; } = new();

    /// <summary>
    /// The two-out-arg methods go through ReplyTuple with "ii", while GetImageExtents sends a
    /// single "(iiii)" struct.
    /// </summary>
    protected override async Task<DBusMessage?> Dispatch(IOrgA11yAtspiImage t, DBusMessage m, string member) => member switch
    {
        "GetImageExtents" => m.CreateReplyWithSignature("(iiii)", await t.GetImageExtentsAsync(m.Arg<uint>(0)).ConfigureAwait(false)),
        "GetImagePosition" => m.ReplyTuple("ii", await t.GetImagePositionAsync(m.Arg<uint>(0)).ConfigureAwait(false)),
        "GetImageSize" => m.ReplyTuple("ii", await t.GetImageSizeAsync().ConfigureAwait(false)),
        _ => null,
    };
}

/// <summary>
/// Selection metadata: version and NSelectedChildren, both read-only.
/// </summary>
internal static class OrgA11yAtspiSelectionHandlerMetadata
{
    internal const string InterfaceName = "org.a11y.atspi.Selection";

    internal static IDBusInterfaceCallDispatcher CreateHandler() => OrgA11yAtspiSelectionDispatcher.Instance;

    /// <summary>
    /// Five of the seven methods take a single 'i' index, which Dispatch reads as argument 0.
    /// </summary>
    internal static void WriteIntrospectionXml(StringBuilder sb, string indent) => AtSpiHandlerSupport.WriteInterface(sb, indent, InterfaceName, """
        <property name="version" type="u" access="read"/>
        <property name="NSelectedChildren" type="i" access="read"/>
        <method name="GetSelectedChild">
          <arg type="i" name="selectedChildIndex" direction="in"/>
          <arg type="(so)" direction="out"/>
        </method>
        <method name="SelectChild">
          <arg type="i" name="childIndex" direction="in"/>
          <arg type="b" direction="out"/>
        </method>
        <method name="DeselectSelectedChild">
          <arg type="i" name="selectedChildIndex" direction="in"/>
          <arg type="b" direction="out"/>
        </method>
        <method name="IsChildSelected">
          <arg type="i" name="childIndex" direction="in"/>
          <arg type="b" direction="out"/>
        </method>
        <method name="SelectAll">
          <arg type="b" direction="out"/>
        </method>
        <method name="ClearSelection">
          <arg type="b" direction="out"/>
        </method>
        <method name="DeselectChild">
          <arg type="i" name="childIndex" direction="in"/>
          <arg type="b" direction="out"/>
        </method>
        """);

    /// <summary>
    /// Both properties are read-only, so this returns false.
    /// </summary>
    internal static bool TrySetProperty(object target, string propertyName, object? propertyValue)
    {
        ArgumentNullException.ThrowIfNull(propertyName);
        return false;
    }

    /// <summary>
    /// Reports version as 'u' and NSelectedChildren as 'i', or an empty map for a target of another
    /// type.
    /// </summary>
    internal static IReadOnlyDictionary<string, DBusVariant> GetAllProperties(object target) => target is IOrgA11yAtspiSelection t
        ? AtSpiHandlerSupport.Properties(("version", t.Version, "u"), ("NSelectedChildren", t.NSelectedChildren, "i"))
        : AtSpiHandlerSupport.Properties();
}

/// <summary>
/// Singleton dispatcher for org.a11y.atspi.Selection.
/// </summary>
internal sealed class OrgA11yAtspiSelectionDispatcher : AtSpiCallDispatcher<IOrgA11yAtspiSelection>
{
    private OrgA11yAtspiSelectionDispatcher() : base(OrgA11yAtspiSelectionHandlerMetadata.InterfaceName)
    {
    }

    internal static OrgA11yAtspiSelectionDispatcher Instance { get; } = new();

    /// <summary>
    /// Every index is read as argument 0 with type int; SelectAll and ClearSelection read no
    /// arguments at all.
    /// </summary>
    protected override async Task<DBusMessage?> Dispatch(IOrgA11yAtspiSelection t, DBusMessage m, string member) => member switch
    {
        "GetSelectedChild" => m.CreateReplyWithSignature("(so)", await t.GetSelectedChildAsync(m.Arg<int>(0)).ConfigureAwait(false)),
        "SelectChild" => m.CreateReplyWithSignature("b", await t.SelectChildAsync(m.Arg<int>(0)).ConfigureAwait(false)),
        "DeselectSelectedChild" => m.CreateReplyWithSignature("b", await t.DeselectSelectedChildAsync(m.Arg<int>(0)).ConfigureAwait(false)),
        "IsChildSelected" => m.CreateReplyWithSignature("b", await t.IsChildSelectedAsync(m.Arg<int>(0)).ConfigureAwait(false)),
        "SelectAll" => m.CreateReplyWithSignature("b", await t.SelectAllAsync().ConfigureAwait(false)),
        "ClearSelection" => m.CreateReplyWithSignature("b", await t.ClearSelectionAsync().ConfigureAwait(false)),
        "DeselectChild" => m.CreateReplyWithSignature("b", await t.DeselectChildAsync(m.Arg<int>(0)).ConfigureAwait(false)),
        _ => null,
    };
}

/// <summary>
/// Text dispatcher, the largest switch here, where many methods return several out values.
/// </summary>
internal sealed class OrgA11yAtspiTextDispatcher : AtSpiCallDispatcher<IOrgA11yAtspiText>
{
    /// <summary>
    /// The base constructor receives the Text metadata's interface name for its error text.
    /// </summary>
    private OrgA11yAtspiTextDispatcher() : base(OrgA11yAtspiTextHandlerMetadata.InterfaceName)
    {
    }

    internal static OrgA11yAtspiTextDispatcher Instance { get; } = new();

    /// <summary>
    /// Tuple results use ReplyTuple with one type per field, such as "sii" for a string and two
    /// ints. GetCharacterExtents and GetRangeExtents send "iiii" as four separate values, not the
    /// "(iiii)" struct Component uses. GetDefaultAttributes and GetDefaultAttributeSet replace a
    /// null result with an empty AtSpiAttributeSet, while the attribute sets inside the
    /// GetAttributes and GetAttributeRun tuples pass on as returned. GetBoundedRanges reads seven
    /// arguments: four ints, then three uints.
    /// </summary>
    protected override async Task<DBusMessage?> Dispatch(IOrgA11yAtspiText t, DBusMessage m, string member) => member switch
    {
        "GetStringAtOffset" => m.ReplyTuple("sii", await t.GetStringAtOffsetAsync(m.Arg<int>(0), m.Arg<uint>(1)).ConfigureAwait(false)),
        "GetText" => m.CreateReplyWithSignature("s", await t.GetTextAsync(m.Arg<int>(0), m.Arg<int>(1)).ConfigureAwait(false)),
        "SetCaretOffset" => m.CreateReplyWithSignature("b", await t.SetCaretOffsetAsync(m.Arg<int>(0)).ConfigureAwait(false)),
        "GetTextBeforeOffset" => m.ReplyTuple("sii", await t.GetTextBeforeOffsetAsync(m.Arg<int>(0), m.Arg<uint>(1)).ConfigureAwait(false)),
        "GetTextAtOffset" => m.ReplyTuple("sii", await t.GetTextAtOffsetAsync(m.Arg<int>(0), m.Arg<uint>(1)).ConfigureAwait(false)),
        "GetTextAfterOffset" => m.ReplyTuple("sii", await t.GetTextAfterOffsetAsync(m.Arg<int>(0), m.Arg<uint>(1)).ConfigureAwait(false)),
        "GetCharacterAtOffset" => m.CreateReplyWithSignature("i", await t.GetCharacterAtOffsetAsync(m.Arg<int>(0)).ConfigureAwait(false)),
        "GetAttributeValue" => m.CreateReplyWithSignature("s", await t.GetAttributeValueAsync(m.Arg<int>(0), m.Arg<string>(1)).ConfigureAwait(false)),
        "GetAttributes" => m.ReplyTuple("a{ss}ii", await t.GetAttributesAsync(m.Arg<int>(0)).ConfigureAwait(false)),
        "GetDefaultAttributes" => m.CreateReplyWithSignature("a{ss}", await t.GetDefaultAttributesAsync().ConfigureAwait(false) ?? new AtSpiAttributeSet()),
        "GetCharacterExtents" => m.ReplyTuple("iiii", await t.GetCharacterExtentsAsync(m.Arg<int>(0), m.Arg<uint>(1)).ConfigureAwait(false)),
        "GetOffsetAtPoint" => m.CreateReplyWithSignature("i", await t.GetOffsetAtPointAsync(m.Arg<int>(0), m.Arg<int>(1), m.Arg<uint>(2)).ConfigureAwait(false)),
        "GetNSelections" => m.CreateReplyWithSignature("i", await t.GetNSelectionsAsync().ConfigureAwait(false)),
        "GetSelection" => m.ReplyTuple("ii", await t.GetSelectionAsync(m.Arg<int>(0)).ConfigureAwait(false)),
        "AddSelection" => m.CreateReplyWithSignature("b", await t.AddSelectionAsync(m.Arg<int>(0), m.Arg<int>(1)).ConfigureAwait(false)),
        "RemoveSelection" => m.CreateReplyWithSignature("b", await t.RemoveSelectionAsync(m.Arg<int>(0)).ConfigureAwait(false)),
        "SetSelection" => m.CreateReplyWithSignature("b", await t.SetSelectionAsync(m.Arg<int>(0), m.Arg<int>(1), m.Arg<int>(2)).ConfigureAwait(false)),
        "GetRangeExtents" => m.ReplyTuple("iiii", await t.GetRangeExtentsAsync(m.Arg<int>(0), m.Arg<int>(1), m.Arg<uint>(2)).ConfigureAwait(false)),
        "GetBoundedRanges" => m.CreateReplyWithSignature("a(iisv)", await t.GetBoundedRangesAsync(m.Arg<int>(0), m.Arg<int>(1), m.Arg<int>(2), m.Arg<int>(3), m.Arg<uint>(4), m.Arg<uint>(5), m.Arg<uint>(6)).ConfigureAwait(false)),
        "GetAttributeRun" => m.ReplyTuple("a{ss}ii", await t.GetAttributeRunAsync(m.Arg<int>(0), m.Arg<bool>(1)).ConfigureAwait(false)),
        "GetDefaultAttributeSet" => m.CreateReplyWithSignature("a{ss}", await t.GetDefaultAttributeSetAsync().ConfigureAwait(false) ?? new AtSpiAttributeSet()),
        "ScrollSubstringTo" => m.CreateReplyWithSignature("b", await t.ScrollSubstringToAsync(m.Arg<int>(0), m.Arg<int>(1), m.Arg<uint>(2)).ConfigureAwait(false)),
        "ScrollSubstringToPoint" => m.CreateReplyWithSignature("b", await t.ScrollSubstringToPointAsync(m.Arg<int>(0), m.Arg<int>(1), m.Arg<uint>(2), m.Arg<int>(3), m.Arg<int>(4)).ConfigureAwait(false)),
        _ => null,
    };
}

/// <summary>
/// Value metadata: version plus five value properties, all reported by GetAllProperties, and no
/// methods.
/// </summary>
internal static class OrgA11yAtspiValueHandlerMetadata
{
    internal const string InterfaceName = "org.a11y.atspi.Value";

    internal static IDBusInterfaceCallDispatcher CreateHandler() => OrgA11yAtspiValueDispatcher.Instance;

    /// <summary>
    /// There are no method elements, matching a dispatcher that answers every call with
    /// UnknownMethod.
    /// </summary>
    internal static void WriteIntrospectionXml(StringBuilder sb, string indent) => AtSpiHandlerSupport.WriteInterface(sb, indent, InterfaceName, """
        <property name="version" type="u" access="read"/>
        <property name="MinimumValue" type="d" access="read"/>
        <property name="MaximumValue" type="d" access="read"/>
        <property name="MinimumIncrement" type="d" access="read"/>
        <property name="CurrentValue" type="d" access="readwrite"/>
        <property name="Text" type="s" access="read"/>
        """);

    /// <summary>
    /// CurrentValue is the one writable property, through which assistive tools change the value.
    /// </summary>
    internal static bool TrySetProperty(object target, string propertyName, object? propertyValue)
    {
        ArgumentNullException.ThrowIfNull(propertyName);
        // The value must be a boxed double: a boxed int 5 fails the pattern and returns false,
        // while 5.0 sets CurrentValue to 5.0. The name match is exact and case-sensitive. No
        // clamping to MinimumValue or MaximumValue happens here.
        if (target is not IOrgA11yAtspiValue t || propertyName != "CurrentValue" || propertyValue is not double value)
            return false;
        // Any exception from the target's setter propagates to the caller.
        t.CurrentValue = value;
        return true;
    }

    /// <summary>
    /// Reports all six properties; CurrentValue is read back from the target, so it reflects the
    /// latest successful write.
    /// </summary>
    internal static IReadOnlyDictionary<string, DBusVariant> GetAllProperties(object target) => target is IOrgA11yAtspiValue t
        ? AtSpiHandlerSupport.Properties(("version", t.Version, "u"), ("MinimumValue", t.MinimumValue, "d"), ("MaximumValue", t.MaximumValue, "d"),
            ("MinimumIncrement", t.MinimumIncrement, "d"), ("CurrentValue", t.CurrentValue, "d"), ("Text", t.Text, "s"))
        : AtSpiHandlerSupport.Properties();
}

/// <summary>
/// Value has only properties: every call on a valid target gets UnknownMethod.
/// </summary>
internal sealed class OrgA11yAtspiValueDispatcher : AtSpiCallDispatcher<IOrgA11yAtspiValue>
{
    /// <summary>
    /// Passes the Value name for the UnknownInterface text.
    /// </summary>
    private OrgA11yAtspiValueDispatcher() : base(OrgA11yAtspiValueHandlerMetadata.InterfaceName)
    {
    }

    /// <summary>
    /// Single shared instance, returned by CreateHandler.
    /// </summary>
    internal static OrgA11yAtspiValueDispatcher Instance { get; } = new();

    /// <summary>
    /// Completes synchronously with null for every member, so Handle always replies UnknownMethod
    /// for a valid target.
    /// </summary>
    protected override Task<DBusMessage?> Dispatch(IOrgA11yAtspiValue t, DBusMessage m, string member) => Task.FromResult<DBusMessage?>(null);
}
