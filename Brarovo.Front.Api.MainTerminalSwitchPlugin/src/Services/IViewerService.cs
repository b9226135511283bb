/*
 * Declares a disposable service whose single call shows a message box over a native parent handle,
 * taking a button set, cancellation token and optional button texts, and returning a nullable
 * DialogResult.
 */
#nullable enable
using System;
using System.Threading;
using Brarovo.Front.Api.MainTerminalSwitchPlugin.ViewModels;

namespace Brarovo.Front.Api.MainTerminalSwitchPlugin.Services;

public interface IViewerService : IDisposable
{
    DialogResult? ShowMessageBox(
        nint parentHandle,
        string header,
        string content,
        MessageBoxButtons messageBoxButtons,
        CancellationToken token,
        string? customButtonLeftText = null,
        string? customButtonMiddleText = null,
        string? customButtonRightText = null);
}
