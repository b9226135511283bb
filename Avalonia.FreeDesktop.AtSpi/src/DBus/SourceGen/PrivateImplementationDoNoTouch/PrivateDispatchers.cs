/*
 * Connects two AT-SPI D-Bus interfaces to C# objects. For org.a11y.atspi.Text, a static metadata
 * class hands out a dispatcher, writes the introspection XML clients use to discover methods and
 * properties, and reads the interface's three read-only properties as signature-tagged variants.
 * For org.a11y.atspi.EditableText, a stateless dispatcher checks that the target implements the
 * interface and picks the method by the message's member name. It casts body elements by position
 * into typed arguments, awaits the target's async method and wraps the result in a reply. Bad
 * input comes back as a D-Bus error message; only a null message or connection throws.
 */
using System;
using System.Buffers;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
namespace Avalonia.DBus.SourceGen.PrivateImplementationDoNoTouch;

/// <summary>
/// Static and stateless: every member works only on its arguments, so callers may use it from any
/// thread without setup or call order.
/// </summary>
internal static class OrgA11yAtspiTextHandlerMetadata
{
    /// <summary>
    /// This name is written into the interface element of the introspection XML, so it must match
    /// the interface name clients call.
    /// </summary>
    internal const string InterfaceName = "org.a11y.atspi.Text";

    /// <summary>
    /// Builds no new object; it returns the Instance property of the Text dispatcher type, so
    /// repeated calls all get that same instance.
    /// </summary>
    internal static IDBusInterfaceCallDispatcher CreateHandler()
    {
        return OrgA11yAtspiTextDispatcher.Instance;
    }

    /// <summary>
    /// Appends one complete interface element to a builder the caller owns; nothing is cleared
    /// first, so several interfaces can be written into one node in sequence. The outer tags use
    /// indent, member tags use innerIndent and argument tags two more spaces; for example, indent "
    /// " puts property and method tags at four spaces and arg tags at six. Type attributes are
    /// D-Bus signature codes: u is uint32, i int32, s string, b boolean, a{ss} a string-to-string
    /// dictionary, a(iisv) an array of structs.
    /// </summary>
    internal static void WriteIntrospectionXml(System.Text.StringBuilder sb, string indent)
{
    // Adding two spaces nests every member one level inside the interface tag; the arg lines below
    // add two more literally.
    string innerIndent = indent + "  ";

    // Only this line and the closing tag use the bare indent, so the two stay aligned.
    sb.Append(indent).Append("<interface name=\"").Append(InterfaceName).AppendLine("\">");
    // The three properties all declare read access, which agrees with TrySetProperty refusing
    // every write. "version" is lowercase while the others are PascalCase; the case labels and
    // dictionary keys further down must match these names exactly, because the lookups are
    // ordinal.
    sb.Append(innerIndent).Append("<property name=\"").Append("version").Append("\" type=\"").Append("u").Append("\" access=\"").Append("read").AppendLine("\"/>");
    sb.Append(innerIndent).Append("<property name=\"").Append("CharacterCount").Append("\" type=\"").Append("i").Append("\" access=\"").Append("read").AppendLine("\"/>");
    sb.Append(innerIndent).Append("<property name=\"").Append("CaretOffset").Append("\" type=\"").Append("i").Append("\" access=\"").Append("read").AppendLine("\"/>");
    // Methods with several out args reply with that many values in the order listed here, so
    // reordering these lines changes the reply a client expects to unpack.
    sb.Append(innerIndent).Append("<method name=\"").Append("GetStringAtOffset").AppendLine("\">");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("offset").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("u").Append("\"").Append(" name=\"").Append("granularity").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("s").Append("\"").Append(" name=\"").Append("text").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("startOffset").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("endOffset").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).AppendLine("</method>");
    sb.Append(innerIndent).Append("<method name=\"").Append("GetText").AppendLine("\">");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("startOffset").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("endOffset").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    // Out args may carry no name attribute; the XML then gives the type and direction alone.
    sb.Append(innerIndent).Append("  <arg type=\"").Append("s").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).AppendLine("</method>");
    sb.Append(innerIndent).Append("<method name=\"").Append("SetCaretOffset").AppendLine("\">");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("offset").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    // A single boolean out arg is the reply shape that methods returning a success flag use.
    sb.Append(innerIndent).Append("  <arg type=\"").Append("b").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).AppendLine("</method>");
    sb.Append(innerIndent).Append("<method name=\"").Append("GetTextBeforeOffset").AppendLine("\">");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("offset").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("u").Append("\"").Append(" name=\"").Append("type").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("s").Append("\"").Append(" name=\"").Append("text").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("startOffset").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("endOffset").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).AppendLine("</method>");
    sb.Append(innerIndent).Append("<method name=\"").Append("GetTextAtOffset").AppendLine("\">");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("offset").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("u").Append("\"").Append(" name=\"").Append("type").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("s").Append("\"").Append(" name=\"").Append("text").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("startOffset").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("endOffset").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).AppendLine("</method>");
    sb.Append(innerIndent).Append("<method name=\"").Append("GetTextAfterOffset").AppendLine("\">");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("offset").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("u").Append("\"").Append(" name=\"").Append("type").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("s").Append("\"").Append(" name=\"").Append("text").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("startOffset").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("endOffset").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).AppendLine("</method>");
    sb.Append(innerIndent).Append("<method name=\"").Append("GetCharacterAtOffset").AppendLine("\">");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("offset").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).AppendLine("</method>");
    sb.Append(innerIndent).Append("<method name=\"").Append("GetAttributeValue").AppendLine("\">");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("offset").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("s").Append("\"").Append(" name=\"").Append("attributeName").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("s").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).AppendLine("</method>");
    sb.Append(innerIndent).Append("<method name=\"").Append("GetAttributes").AppendLine("\">");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("offset").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    // a{ss} tells clients this value is a dictionary of string keys to string values.
    sb.Append(innerIndent).Append("  <arg type=\"").Append("a{ss}").Append("\"").Append(" name=\"").Append("attributes").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("startOffset").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("endOffset").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).AppendLine("</method>");
    sb.Append(innerIndent).Append("<method name=\"").Append("GetDefaultAttributes").AppendLine("\">");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("a{ss}").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).AppendLine("</method>");
    sb.Append(innerIndent).Append("<method name=\"").Append("GetCharacterExtents").AppendLine("\">");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("offset").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("u").Append("\"").Append(" name=\"").Append("coordType").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("x").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("y").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("width").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("height").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).AppendLine("</method>");
    sb.Append(innerIndent).Append("<method name=\"").Append("GetOffsetAtPoint").AppendLine("\">");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("x").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("y").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("u").Append("\"").Append(" name=\"").Append("coordType").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).AppendLine("</method>");
    sb.Append(innerIndent).Append("<method name=\"").Append("GetNSelections").AppendLine("\">");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).AppendLine("</method>");
    sb.Append(innerIndent).Append("<method name=\"").Append("GetSelection").AppendLine("\">");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("selectionNum").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("startOffset").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("endOffset").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).AppendLine("</method>");
    sb.Append(innerIndent).Append("<method name=\"").Append("AddSelection").AppendLine("\">");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("startOffset").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("endOffset").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("b").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).AppendLine("</method>");
    sb.Append(innerIndent).Append("<method name=\"").Append("RemoveSelection").AppendLine("\">");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("selectionNum").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("b").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).AppendLine("</method>");
    sb.Append(innerIndent).Append("<method name=\"").Append("SetSelection").AppendLine("\">");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("selectionNum").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("startOffset").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("endOffset").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("b").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).AppendLine("</method>");
    sb.Append(innerIndent).Append("<method name=\"").Append("GetRangeExtents").AppendLine("\">");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("startOffset").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("endOffset").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("u").Append("\"").Append(" name=\"").Append("coordType").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("x").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("y").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("width").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("height").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).AppendLine("</method>");
    sb.Append(innerIndent).Append("<method name=\"").Append("GetBoundedRanges").AppendLine("\">");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("x").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("y").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("width").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("height").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("u").Append("\"").Append(" name=\"").Append("coordType").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("u").Append("\"").Append(" name=\"").Append("xClipType").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("u").Append("\"").Append(" name=\"").Append("yClipType").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    // Each element of this array is a struct of two int32s, a string and a variant, in that order.
    sb.Append(innerIndent).Append("  <arg type=\"").Append("a(iisv)").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).AppendLine("</method>");
    sb.Append(innerIndent).Append("<method name=\"").Append("GetAttributeRun").AppendLine("\">");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("offset").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    // A boolean in-arg: clients send a D-Bus boolean here, not an integer.
    sb.Append(innerIndent).Append("  <arg type=\"").Append("b").Append("\"").Append(" name=\"").Append("includeDefaults").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("a{ss}").Append("\"").Append(" name=\"").Append("attributes").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("startOffset").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("endOffset").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).AppendLine("</method>");
    sb.Append(innerIndent).Append("<method name=\"").Append("GetDefaultAttributeSet").AppendLine("\">");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("a{ss}").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).AppendLine("</method>");
    sb.Append(innerIndent).Append("<method name=\"").Append("ScrollSubstringTo").AppendLine("\">");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("startOffset").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("endOffset").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("u").Append("\"").Append(" name=\"").Append("type").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("b").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).AppendLine("</method>");
    sb.Append(innerIndent).Append("<method name=\"").Append("ScrollSubstringToPoint").AppendLine("\">");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("startOffset").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("endOffset").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("u").Append("\"").Append(" name=\"").Append("coordType").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("x").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("y").Append("\"").Append(" direction=\"").Append("in").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).Append("  <arg type=\"").Append("b").Append("\"").Append(" direction=\"").Append("out").Append("\"").AppendLine("/>");
    sb.Append(innerIndent).AppendLine("</method>");

    // Closes the element opened at the top at the same indent; leaving it out would leave the
    // builder's XML unbalanced for everything the caller appends after it.
    sb.Append(indent).AppendLine("</interface>");
}
/// <summary>
/// Returns null in two cases, an unknown property name or a target that does not implement the Text
/// interface, so the caller cannot tell them apart from the result. The name is null-checked before
/// the type test, so a null name throws even for a target of the wrong type.
/// </summary>
private static DBusVariant? TryGetProperty(object target, string propertyName)
    {
        ArgumentNullException.ThrowIfNull(propertyName);
        // Null-checking the target is not needed: a null target fails this pattern match and falls
        // through to the final null.
        if (target is Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiText typed)
        {
            switch (propertyName)
            {
            // The signature given to each variant repeats the type declared for that property in
            // the XML, so changing a property's type means changing it here, in GetAllProperties
            // and in the XML.
            case "version": return new DBusVariant(typed.Version, "u");
            case "CharacterCount": return new DBusVariant(typed.CharacterCount, "i");
            case "CaretOffset": return new DBusVariant(typed.CaretOffset, "i");
            // The names are compared ordinally and with case, so "Version" or "characterCount"
            // fall to this default and give null.
            default: return null;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns false for every target and name, which agrees with the read-only access in the XML;
    /// the only way this method throws is a null propertyName.
    /// </summary>
    internal static bool TrySetProperty(object target, string propertyName, object? propertyValue)
    {
        ArgumentNullException.ThrowIfNull(propertyName);
        if (target is Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiText typed)
        {
            return false;
        }

        return false;
    }

    /// <summary>
    /// Builds a new dictionary on each call, reading each property getter once. A target that does
    /// not implement the interface, including null, yields an empty dictionary rather than null or
    /// an exception.
    /// </summary>
    internal static IReadOnlyDictionary<string, DBusVariant> GetAllProperties(object target)
    {
        // Ordinal comparison keeps lookups exact and case-sensitive, the same way the switch in
        // TryGetProperty matches names.
        var result = new Dictionary<string, DBusVariant>(StringComparer.Ordinal);
        if (target is Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiText typed)
        {
            // These keys and signatures must stay identical to the case labels in TryGetProperty
            // so that a single property read and a read of all properties agree.
            result["version"] = new DBusVariant(typed.Version, "u");
            result["CharacterCount"] = new DBusVariant(typed.CharacterCount, "i");
            result["CaretOffset"] = new DBusVariant(typed.CaretOffset, "i");
        }
        return result;
    }
}


/// <summary>
/// Stateless handler for org.a11y.atspi.EditableText calls; it keeps no fields, so the one shared
/// Instance can serve concurrent messages for any number of targets.
/// </summary>
internal sealed class OrgA11yAtspiEditableTextDispatcher : IDBusInterfaceCallDispatcher
{
    /// <summary>
    /// The private constructor leaves Instance as the only way to get a dispatcher.
    /// </summary>
    private OrgA11yAtspiEditableTextDispatcher()
    {
    }

    /// <summary>
    /// Turns one method-call message into one reply or error message. Order: argument guards, then
    /// the interface check on target, then a switch on the member name; in each case the body is
    /// decoded, the target method is awaited and a reply is built from its result. connection is
    /// only null-checked here.
    /// </summary>
    public async Task<DBusMessage?> Handle(IDBusConnection connection, object target, DBusMessage message)
    {
        // Null arguments throw instead of producing a D-Bus error, because without a message there
        // is nothing to build an error reply from.
        ArgumentNullException.ThrowIfNull(message);
        ArgumentNullException.ThrowIfNull(connection);

        // This check runs before the member switch, so a call to any member, known or not, on a
        // target of the wrong type gets UnknownInterface rather than UnknownMethod.
        if (target is not Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiEditableText t)
        {
            return message.CreateError("org.freedesktop.DBus.Error.UnknownInterface", "Target does not implement interface org.a11y.atspi.EditableText.");
        }

        // Member names are matched exactly and with case, so "settextcontents" reaches the default
        // UnknownMethod branch.
        switch (message.Member)
        {
        case "SetTextContents":
        {
            string text;
            try
            {
                // The explicit cast requires the element to be a string; a body element of another
                // type throws InvalidCastException inside the try and becomes an InvalidArgs error
                // carrying the exception text.
                text = (string)message.Body[0];
            }
            catch (Exception ex)
            {
                return message.CreateError("org.freedesktop.DBus.Error.InvalidArgs", ex.Message);
            }

            // The await sits outside the try, so an exception thrown by the target method is not
            // turned into InvalidArgs; it leaves Handle for the caller to deal with.
            // ConfigureAwait(false) lets the continuation run on any thread.
            var result = await t.SetTextContentsAsync(text).ConfigureAwait(false);
            // The reply is tagged "b" so the boolean result is sent as a D-Bus boolean, matching a
            // single boolean out arg.
            return message.CreateReplyWithSignature("b", result);
        }
        case "InsertText":
        {
            int position;
            string text;
            int length;
            try
            {
                // Casting to int unboxes, and unboxing needs a boxed int exactly: a body holding
                // int 5 passes, while uint 5 or long 5 throws InvalidCastException and the caller
                // gets InvalidArgs.
                position = (int)message.Body[0];
                text = (string)message.Body[1];
                // Arguments are taken strictly by position 0, 1 and 2; the body has to list
                // position, text and length in that order, since no names are checked.
                length = (int)message.Body[2];
            }
            catch (Exception ex)
            {
                return message.CreateError("org.freedesktop.DBus.Error.InvalidArgs", ex.Message);
            }

            // All three decoded values go to the target unchanged; any range checking of position
            // or length is left to the target.
            var result = await t.InsertTextAsync(position, text, length).ConfigureAwait(false);
            return message.CreateReplyWithSignature("b", result);
        }
        case "CopyText":
        {
            int startPos;
            int endPos;
            try
            {
                // Same positional decoding as InsertText: start at index 0, end at index 1, both
                // boxed ints; no check here that start is below end.
                startPos = (int)message.Body[0];
                endPos = (int)message.Body[1];
            }
            catch (Exception ex)
            {
                return message.CreateError("org.freedesktop.DBus.Error.InvalidArgs", ex.Message);
            }

            // CopyText returns no value, so after it completes the reply below has no body.
            await t.CopyTextAsync(startPos, endPos).ConfigureAwait(false);
            // A plain reply with no signature, unlike the boolean replies of the other members.
            return message.CreateReply();
        }
        case "CutText":
        {
            int startPos;
            int endPos;
            try
            {
                // Decoded the same way as CopyText, but the target returns a success flag that
                // goes back to the client.
                startPos = (int)message.Body[0];
                endPos = (int)message.Body[1];
            }
            catch (Exception ex)
            {
                return message.CreateError("org.freedesktop.DBus.Error.InvalidArgs", ex.Message);
            }

            // Any exception from the target propagates out of Handle, the same as for
            // SetTextContents.
            var result = await t.CutTextAsync(startPos, endPos).ConfigureAwait(false);
            return message.CreateReplyWithSignature("b", result);
        }
        case "DeleteText":
        {
            int startPos;
            int endPos;
            try
            {
                // Start and end are passed through as sent; an empty or reversed range is the
                // target's to handle.
                startPos = (int)message.Body[0];
                endPos = (int)message.Body[1];
            }
            catch (Exception ex)
            {
                return message.CreateError("org.freedesktop.DBus.Error.InvalidArgs", ex.Message);
            }

            // The boolean result from the target becomes the single value of the reply.
            var result = await t.DeleteTextAsync(startPos, endPos).ConfigureAwait(false);
            return message.CreateReplyWithSignature("b", result);
        }
        case "PasteText":
        {
            int position;
            try
            {
                // A single int argument; any other boxed type here turns into InvalidArgs.
                position = (int)message.Body[0];
            }
            catch (Exception ex)
            {
                return message.CreateError("org.freedesktop.DBus.Error.InvalidArgs", ex.Message);
            }

            // The await and reply follow the same pattern as the other boolean-returning members.
            var result = await t.PasteTextAsync(position).ConfigureAwait(false);
            return message.CreateReplyWithSignature("b", result);
        }
            // A member with no case here, including a null member name, gets UnknownMethod after
            // the interface check has already passed.
            default:
                return message.CreateError("org.freedesktop.DBus.Error.UnknownMethod", "Unknown method");
        }
    }

    /// <summary>
    /// Built once by the static initializer and exposed read-only, so every caller shares this
    /// single stateless dispatcher.
    /// </summary>
    internal static OrgA11yAtspiEditableTextDispatcher Instance { get; } = new();
}
