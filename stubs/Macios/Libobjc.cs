// Stand-in for the Objective-C runtime calls (libobjc: sel_getUid, objc_msgSend) on a machine without one:
// objects are entries in a managed handle table, and sending a getter selector returns the value stored under its name.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Avalonia.Controls.Macios.Interop;

internal static class Libobjc
{
    private static readonly ConcurrentDictionary<string, nint> s_selectors = new();
    private static readonly ConcurrentDictionary<nint, string> s_selectorNames = new();
    private static readonly ConcurrentDictionary<nint, object> s_objects = new();
    private static long s_nextHandle = 0x1000;

    public static nint sel_getUid(string name) => s_selectors.GetOrAdd(name, n =>
    {
        var selector = (nint)Interlocked.Increment(ref s_nextHandle);
        s_selectorNames[selector] = n;
        return selector;
    });

    public static nint intptr_objc_msgSend(nint receiver, nint selector) => nint_objc_msgSend(receiver, selector);

    public static nint nint_objc_msgSend(nint receiver, nint selector)
    {
        // Messages to nil return nil, as in Objective-C.
        if (GetObject(receiver) is not IReadOnlyDictionary<string, nint> properties)
            return 0;
        return properties.TryGetValue(s_selectorNames[selector], out var value) ? value : 0;
    }

    /// <summary>Stores an object (a string, a dictionary, or a property map read by message sends) and returns its handle.</summary>
    internal static nint Register(object value)
    {
        var handle = (nint)Interlocked.Increment(ref s_nextHandle);
        s_objects[handle] = value;
        return handle;
    }

    internal static object? GetObject(nint handle) => s_objects.TryGetValue(handle, out var value) ? value : null;

    internal static void Release(nint handle) => s_objects.TryRemove(handle, out _);
}
