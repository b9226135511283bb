/*
 * Wraps a native set of request headers. The Try-prefixed methods return a success flag, and
 * Immutable marks a set that cannot be changed.
 */
namespace Avalonia.Controls.Utils;

internal interface INativeHttpRequestHeaders
{
    bool Immutable { get; }

    bool TryClear();

    bool TryGetCount(out int count);

    string? GetHeader(string name);

    bool Contains(string name);

    bool TrySetHeader(string name, string value);

    bool TryRemoveHeader(string name);

    INativeHttpHeadersCollectionIterator GetIterator();
}
