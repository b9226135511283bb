namespace Brarovo.Front.Api.MainTerminalSwitchPlugin.ViewModels;

/// <summary>
/// The button a message box was answered with; a window closed without a button gives null instead.
/// </summary>
public enum DialogResult
{
    None,
    OK,
    Cancel,
    Abort,
    Retry,
    Ignore,
    Yes,
    No
}
