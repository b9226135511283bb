namespace Brarovo.Front.Api.UINotificationPlugin.UI
{
    /// <summary>
    /// None is the default, so a dialog closed without a button (or by its token) reports None.
    /// </summary>
    internal enum DialogResult
    {
        None,
        OK,
        Cancel,
        Abort,
        Retry,
        Ignore,
        Yes,
        No,
        Custom,
    }
}
