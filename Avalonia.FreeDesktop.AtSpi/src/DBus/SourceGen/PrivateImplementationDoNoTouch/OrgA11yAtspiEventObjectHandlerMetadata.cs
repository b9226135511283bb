/*
 * Exposes the org.a11y.atspi.Event.Object D-Bus interface for any object that implements
 * IOrgA11yAtspiEventObject. Property reads go through TryGetProperty for one name or
 * GetAllProperties for all of them. TrySetProperty turns down every write. CreateHandler hands out
 * the call dispatcher, and WriteIntrospectionXml appends the interface's XML description to a
 * shared StringBuilder. The only property is "version", and the read paths, the write path and the
 * XML must agree on it: a read-only unsigned 32-bit value with signature "u".
 */
using System;
using System.Collections.Generic;
using System.Text;
using Avalonia.DBus;
using Avalonia.FreeDesktop.AtSpi.DBusXml;

namespace Avalonia.DBus.SourceGen.PrivateImplementationDoNoTouch;

/// <summary>
/// Static helpers keyed to one interface name; the class keeps no state, so every member can be
/// called in any order and from any thread that owns its own StringBuilder.
/// </summary>
internal static class OrgA11yAtspiEventObjectHandlerMetadata
{
    /// <summary>
    /// Written as the name attribute of the interface element in WriteIntrospectionXml, so changing
    /// it changes the name clients see.
    /// </summary>
    internal const string InterfaceName = "org.a11y.atspi.Event.Object";

    /// <summary>
    /// Returns the value of one property as a variant, or null when the target does not implement
    /// the interface or the name is not known; a null result means "no such property", not a
    /// failure.
    /// </summary>
    static DBusVariant? TryGetProperty(object target, string propertyName)
    {
        // The null check on the name runs before the type test, so a null name throws even for a
        // target that would otherwise just give null.
        ArgumentNullException.ThrowIfNull(propertyName);
        // A null target fails this pattern as well, so it yields null instead of throwing.
        if (target is not Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiEventObject typedTarget)
            return null;
        // String switch cases are exact ordinal matches, so "Version" or "VERSION" falls through
        // to the default.
        switch (propertyName)
        {
            case "version":
                // Tagged "u", the D-Bus unsigned 32-bit integer signature, matching the type
                // written for this property in the introspection XML.
                return new DBusVariant(typedTarget.Version, "u");
            // Any other name, including an empty string, gives null.
            default:
                return null;
        }
    }

    /// <summary>
    /// Always refuses a write: false for a target lacking the interface and false for every name,
    /// including "version", which the XML marks read-only.
    /// </summary>
    internal static bool TrySetProperty(object target, string propertyName, object? propertyValue)
    {
        // A null name throws here before any other check, the same order as in TryGetProperty.
        ArgumentNullException.ThrowIfNull(propertyName);
        // Targets that do not implement the interface are turned down before the name is looked
        // at.
        if (target is not Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiEventObject)
            return false;
        // The switch has only a default branch, so no property name can be written; a writable
        // property would need its own case here that returns true.
        switch (propertyName)
        {
            default:
                return false;
        }
    }

    /// <summary>
    /// Returns the dispatcher's Instance member; no new object is made on each call, so every
    /// caller shares the same handler.
    /// </summary>
    internal static IDBusInterfaceCallDispatcher CreateHandler()
    {
        return OrgA11yAtspiEventObjectDispatcher.Instance;
    }

    /// <summary>
    /// Builds a name-to-variant map of all readable properties; for a target lacking the interface
    /// it returns an empty map, never null, so callers can iterate without a check.
    /// </summary>
    internal static IReadOnlyDictionary<string, DBusVariant> GetAllProperties(object target)
    {
        // Ordinal comparer: keys are matched case-sensitively, the same as the switch in
        // TryGetProperty.
        var properties = new Dictionary<string, DBusVariant>(StringComparer.Ordinal);
        // The empty map built above is returned as it stands, with zero entries.
        if (target is not Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiEventObject typedTarget)
            return properties;
        // Same value and "u" signature as TryGetProperty, so a get of one property and a get of
        // all report the same thing; both must change together.
        properties["version"] = new DBusVariant(typedTarget.Version, "u");
        return properties;
    }

    /// <summary>
    /// Appends one interface element with one read-only property and twenty-two signals and no
    /// method elements; the caller supplies the outer indent, and each member sits two spaces
    /// deeper, with its arguments two more beyond that.
    /// </summary>
    internal static void WriteIntrospectionXml(StringBuilder sb, string indent)
    {
        // Example: with indent of two spaces, the interface tag starts at two spaces, property and
        // signal tags at four, and arg tags at six, because the arg literals carry two extra
        // spaces of their own.
        var memberIndent = indent + "  ";
        // Opening tag; it is closed by the last line of the method, which uses the same outer
        // indent.
        sb.Append(indent).Append("<interface name=\"").Append(InterfaceName).AppendLine("\">");
        // Declares "version" as type "u" with read access, which agrees with TrySetProperty
        // refusing every write.
        sb.Append(memberIndent).Append("<property name=\"").Append("version").Append("\" type=\"").Append("u").Append("\" access=\"").Append("read").AppendLine("\"/>");
        // Each signal below has the same five arguments in the same order: string, 32-bit signed
        // integer, 32-bit signed integer, variant, and a string-to-variant dictionary; only the
        // signal names and which arguments have names differ.
        sb.Append(memberIndent).Append("<signal name=\"").Append("PropertyChange").AppendLine("\">");
        // Named arguments carry a name attribute; unnamed ones leave the attribute out entirely
        // instead of writing an empty name.
        sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").Append(" name=\"").Append("property").Append("\"").AppendLine("/>");
        // This integer has no name attribute, as do most integer arguments below.
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").Append(" name=\"").Append("value").Append("\"").AppendLine("/>");
        // The last argument is named "properties" in every signal, always with signature a{sv}.
        sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
        // Each signal tag is closed at the member indent, so its arg lines stay nested two spaces
        // deeper.
        sb.Append(memberIndent).AppendLine("</signal>");
        // Only the variant argument, "bounds", is named here.
        sb.Append(memberIndent).Append("<signal name=\"").Append("BoundsChanged").AppendLine("\">");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").Append(" name=\"").Append("bounds").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).AppendLine("</signal>");
        // None of the first four arguments is named for this signal.
        sb.Append(memberIndent).Append("<signal name=\"").Append("LinkSelected").AppendLine("\">");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).AppendLine("</signal>");
        // Names its string "state" and its first integer "enabled"; the second integer and the
        // variant stay unnamed.
        sb.Append(memberIndent).Append("<signal name=\"").Append("StateChanged").AppendLine("\">");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").Append(" name=\"").Append("state").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("enabled").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).AppendLine("</signal>");
        // Names three arguments before the dictionary: "operation", "index_in_parent" and "child".
        sb.Append(memberIndent).Append("<signal name=\"").Append("ChildrenChanged").AppendLine("\">");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").Append(" name=\"").Append("operation").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("index_in_parent").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").Append(" name=\"").Append("child").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).AppendLine("</signal>");
        // Same argument order and types as the signals above, with every argument before the
        // dictionary unnamed.
        sb.Append(memberIndent).Append("<signal name=\"").Append("VisibleDataChanged").AppendLine("\">");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).AppendLine("</signal>");
        sb.Append(memberIndent).Append("<signal name=\"").Append("SelectionChanged").AppendLine("\">");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).AppendLine("</signal>");
        sb.Append(memberIndent).Append("<signal name=\"").Append("ModelChanged").AppendLine("\">");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).AppendLine("</signal>");
        // Only the variant argument, "child", is named here.
        sb.Append(memberIndent).Append("<signal name=\"").Append("ActiveDescendantChanged").AppendLine("\">");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").Append(" name=\"").Append("child").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).AppendLine("</signal>");
        // Only the first integer, "politeness", is named.
        sb.Append(memberIndent).Append("<signal name=\"").Append("Announcement").AppendLine("\">");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("politeness").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).AppendLine("</signal>");
        // Only the string argument, "name", is named.
        sb.Append(memberIndent).Append("<signal name=\"").Append("AttributesChanged").AppendLine("\">");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").Append(" name=\"").Append("name").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).AppendLine("</signal>");
        // The row and column signals that follow all share the unnamed layout, differing only in
        // signal name.
        sb.Append(memberIndent).Append("<signal name=\"").Append("RowInserted").AppendLine("\">");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).AppendLine("</signal>");
        sb.Append(memberIndent).Append("<signal name=\"").Append("RowReordered").AppendLine("\">");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).AppendLine("</signal>");
        sb.Append(memberIndent).Append("<signal name=\"").Append("RowDeleted").AppendLine("\">");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).AppendLine("</signal>");
        sb.Append(memberIndent).Append("<signal name=\"").Append("ColumnInserted").AppendLine("\">");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).AppendLine("</signal>");
        sb.Append(memberIndent).Append("<signal name=\"").Append("ColumnReordered").AppendLine("\">");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).AppendLine("</signal>");
        sb.Append(memberIndent).Append("<signal name=\"").Append("ColumnDeleted").AppendLine("\">");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).AppendLine("</signal>");
        // The text signals keep the same five-argument layout; only TextChanged and TextCaretMoved
        // name any of their first four arguments.
        sb.Append(memberIndent).Append("<signal name=\"").Append("TextBoundsChanged").AppendLine("\">");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).AppendLine("</signal>");
        sb.Append(memberIndent).Append("<signal name=\"").Append("TextSelectionChanged").AppendLine("\">");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).AppendLine("</signal>");
        // The one signal with all five arguments named: "detail", "start_pos", "length", "text"
        // and "properties".
        sb.Append(memberIndent).Append("<signal name=\"").Append("TextChanged").AppendLine("\">");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").Append(" name=\"").Append("detail").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("start_pos").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("length").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").Append(" name=\"").Append("text").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).AppendLine("</signal>");
        sb.Append(memberIndent).Append("<signal name=\"").Append("TextAttributesChanged").AppendLine("\">");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).AppendLine("</signal>");
        sb.Append(memberIndent).Append("<signal name=\"").Append("TextCaretMoved").AppendLine("\">");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
        // Only the first integer, "position", is named.
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("position").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
        sb.Append(memberIndent).AppendLine("</signal>");
        // Closes the interface element at the caller's indent, so the appended block is well
        // formed as long as the StringBuilder is not written to between calls.
        sb.Append(indent).AppendLine("</interface>");
    }
}
