/*
 * Looks up Objective-C runtime classes and protocols by name through the Foundation framework,
 * with names marshalled as UTF-8. The runtime returns zero for a name it does not know.
 */
using System.Runtime.InteropServices;

namespace Avalonia.Controls.Macios.Interop;

internal static partial class Foundation
{
    private const string Framework = "/System/Library/Frameworks/Foundation.framework/Foundation";

    [LibraryImport(Framework, StringMarshalling = StringMarshalling.Utf8)]
    public static partial nint objc_getClass(string className);

    [LibraryImport(Framework, StringMarshalling = StringMarshalling.Utf8)]
    public static partial nint objc_getProtocol(string name);
}
