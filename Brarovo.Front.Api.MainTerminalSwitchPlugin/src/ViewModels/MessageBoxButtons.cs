/*
 * Lists the button combinations that callers pass to ShowMessageBox.
 */
namespace Brarovo.Front.Api.MainTerminalSwitchPlugin.ViewModels;

public enum MessageBoxButtons
{
    OK,
    OKCancel,
    YesNo,
    YesNoCancel,
    AbortRetryIgnore,
    RetryCancel
}
