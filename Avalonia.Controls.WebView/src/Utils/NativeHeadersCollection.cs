using System;
using System.Collections;
using System.Collections.Generic;

namespace Avalonia.Controls.Utils;

/// <summary>
/// The headers of a web resource request, read and changed in place on the native request. It is
/// disposed when the event handler returns; using it later throws.
/// </summary>
internal sealed class NativeHeadersCollection(INativeHttpRequestHeaders headers) : IEnumerable<KeyValuePair<string, string?>>, IDisposable
{
    private INativeHttpRequestHeaders? _headers = headers;

    private INativeHttpRequestHeaders Headers => _headers ?? throw new ObjectDisposedException(nameof(NativeHeadersCollection));

    /// <summary>
    /// Null when the header is absent. Setting throws when the native request refuses the change.
    /// </summary>
    public string? this[string name]
    {
        get => Headers.GetHeader(name);
        set
        {
            var ok = value is null ? Headers.TryRemoveHeader(name) : Headers.TrySetHeader(name, value);
            if (!ok)
                throw new InvalidOperationException($"The request header '{name}' cannot be changed.");
        }
    }

    public bool Contains(string name) => Headers.Contains(name);

    public bool Remove(string name) => Headers.Contains(name) && Headers.TryRemoveHeader(name);

    public IEnumerator<KeyValuePair<string, string?>> GetEnumerator()
    {
        var iterator = Headers.GetIterator();
        for (var more = iterator.GetHasCurrentHeader(); more; more = iterator.MoveNext())
        {
            iterator.GetCurrentHeader(out var name, out var value);
            if (name is not null)
                yield return new KeyValuePair<string, string?>(name, value);
        }
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public void Dispose() => _headers = null;
}
