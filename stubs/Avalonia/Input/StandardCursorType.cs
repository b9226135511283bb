// Stand-in for the framework's StandardCursorType: the built-in pointer cursors.
namespace Avalonia.Input
{
    public enum StandardCursorType
    {
        Arrow,
        Ibeam,
        Hand,
        Wait,
    }
}
