// Stand-in for the framework's PhysicalKey: a key by its position on the keyboard.
namespace Avalonia.Input
{
    public enum PhysicalKey
    {
        None,
        Enter,
        Escape,
        Space,
        A,
    }
}
