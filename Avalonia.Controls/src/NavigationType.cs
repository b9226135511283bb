namespace Avalonia.Controls
{
    /// <summary>
    /// The type of navigation that moves between pages.
    /// </summary>
    public enum NavigationType
    {
        Push,
        Pop
    }
}
