// Stand-in for the framework's ClickMode: when a button reacts to the pointer.
namespace Avalonia.Controls
{
    public enum ClickMode
    {
        Release,
        Press,
    }
}
