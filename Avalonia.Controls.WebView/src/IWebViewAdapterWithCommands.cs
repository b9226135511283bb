/*
 * Editing commands that an adapter can forward to its native web view.
 */
namespace Avalonia.Controls;

internal interface IWebViewAdapterWithCommands
{
    void Copy();

    void Cut();

    void Paste();

    void SelectAll();

    void Undo();

    void Redo();
}
