/*
 * Cursor over native headers: check that a current item exists, read it, then advance.
 */
namespace Avalonia.Controls.Utils;

internal interface INativeHttpHeadersCollectionIterator
{
    void GetCurrentHeader(out string? name, out string? value);

    bool GetHasCurrentHeader();

    bool MoveNext();
}
