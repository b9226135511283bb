namespace Avalonia.Diagnostics.ViewModels
{
    /// <summary>
    /// One hot key: its action's name, a description of the action and the key gesture.
    /// </summary>
    internal record HotKeyDescription(string Name, string Description, string Gesture);
}
