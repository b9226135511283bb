namespace Brarovo.Front.Api.UINotificationPlugin.UI
{
    /// <summary>
    /// Each member names the set of buttons shown together; Custom shows only the custom buttons.
    /// </summary>
    internal enum MessageBoxButtonsMode
    {
        OK,
        OKCancel,
        AbortRetryIgnore,
        YesNoCancel,
        YesNo,
        RetryCancel,
        Custom,
    }
}
