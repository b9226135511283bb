// Stand-in for the Foundation wrappers this part calls (NSObject, NSString, NSUrl, NSDictionary, NSErrorException, AppleView) over the stand-in Libobjc handle table.
using System;
using System.Collections.Generic;

namespace Avalonia.Controls.Macios.Interop;

internal class NSObject : IDisposable
{
    protected NSObject()
    {
    }

    protected NSObject(nint handle)
    {
        Handle = handle;
    }

    public nint Handle { get; private set; }

    public void Dispose()
    {
        Libobjc.Release(Handle);
        Handle = 0;
    }
}

internal sealed class NSString : NSObject
{
    private NSString(nint handle) : base(handle)
    {
    }

    public static NSString Create(string value) => new(Libobjc.Register(value));

    /// <summary>
    /// Looks the handle up in Libobjc's table instead of reading a native NSString; a handle that
    /// holds no string gives null.
    /// </summary>
    public static string? GetString(nint handle) => Libobjc.GetObject(handle) as string;
}

internal sealed class NSUrl : NSObject
{
    public NSUrl(NSString url) : base(Libobjc.Register(NSString.GetString(url.Handle)!))
    {
    }
}

internal static class NSDictionary
{
    public static IReadOnlyDictionary<string, string?> AsStringDictionary(nint handle) =>
        Libobjc.GetObject(handle) as IReadOnlyDictionary<string, string?> ?? new Dictionary<string, string?>();
}

internal sealed class NSErrorException(string? message) : Exception(message)
{
    public string? Domain { get; init; }

    public nint Code { get; init; }
}

internal static class AppleView
{
    private static readonly nint s_window = Libobjc.sel_getUid("window");

    public static nint GetWindow(nint view) => Libobjc.intptr_objc_msgSend(view, s_window);
}
