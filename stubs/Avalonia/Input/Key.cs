// Stand-in for the framework's Key enumeration (the keys the callers name).
namespace Avalonia.Input
{
    public enum Key
    {
        None,
        Enter,
        Escape,
        Space,
    }
}
