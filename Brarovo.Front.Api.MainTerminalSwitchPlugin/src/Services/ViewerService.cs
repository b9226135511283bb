#nullable enable
using System;
using System.Threading;
using Avalonia;
using Avalonia.Threading;
using Microsoft.Extensions.DependencyInjection;
using Brarovo.Front.Api.MainTerminalSwitchPlugin.Helpers;
using Brarovo.Front.Api.MainTerminalSwitchPlugin.ViewModels;
using Brarovo.Front.Api.MainTerminalSwitchPlugin.Views;

namespace Brarovo.Front.Api.MainTerminalSwitchPlugin.Services;

internal class ViewerService : IViewerService
{
    private static readonly object StartSyncObject = new();

    private readonly IServiceProvider _serviceProvider;

    /// <summary>
    /// Cancelled on Dispose, which closes a dialog still open.
    /// </summary>
    private readonly CancellationTokenSource _disposeCts = new();

    /// <summary>
    /// Brings the framework up once per process on its own UI thread, then waits until App signals
    /// that windows may be created.
    /// </summary>
    public ViewerService(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;

        lock (StartSyncObject)
        {
            if (Application.Current is null && !InitHelper.AvaloniaAppWaitHandle.WaitOne(0))
            {
                var uiThread = new Thread(() =>
                {
                    AppBuilder.Configure<App>().UsePlatformDetect().SetupWithoutStarting();
                    Dispatcher.UIThread.MainLoop(CancellationToken.None);
                })
                {
                    IsBackground = true,
                    Name = "MainTerminalSwitchPlugin UI",
                };

                if (OperatingSystem.IsWindows())
                    uiThread.SetApartmentState(ApartmentState.STA);

                uiThread.Start();
            }

            InitHelper.AvaloniaAppWaitHandle.WaitOne();
        }
    }

    public DialogResult? ShowMessageBox(
        nint parentHandle,
        string header,
        string content,
        MessageBoxButtons messageBoxButtons,
        CancellationToken token,
        string? customButtonLeftText = null,
        string? customButtonMiddleText = null,
        string? customButtonRightText = null)
    {
        using var closed = new ManualResetEventSlim();
        using var closeCts = CancellationTokenSource.CreateLinkedTokenSource(token, _disposeCts.Token);
        MessageBoxWindow? window = null;

        // Resolved and filled on the calling thread, as the plug-in's scope may be disposed before the
        // posted step runs. The view model raises no change for the buttons and texts, so it is
        // filled before it becomes the window's data context.
        var viewModel = _serviceProvider.GetRequiredService<MessageBoxViewModel>();
        viewModel.Header = header;
        viewModel.Content = content;
        viewModel.MessageBoxButtons = messageBoxButtons;
        viewModel.CustomButtonLeftText = customButtonLeftText;
        viewModel.CustomButtonMiddleText = customButtonMiddleText;
        viewModel.CustomButtonRightText = customButtonRightText;

        Dispatcher.UIThread.Post(() =>
        {
            // A dialog cancelled before it opens releases the waiter instead.
            if (closeCts.IsCancellationRequested)
            {
                closed.Set();
                return;
            }

            window = new MessageBoxWindow(viewModel);
            window.Closed += (_, _) => closed.Set();

            if (parentHandle != IntPtr.Zero && OperatingSystem.IsWindows() && window.TryGetPlatformHandle() is { } handle)
                WindowsNativeMethods.SetOwner(handle.Handle, parentHandle);

            window.Show();
        });

        // Posted after the window is shown, so an early cancellation still closes it.
        using (closeCts.Token.Register(() => Dispatcher.UIThread.Post(() => window?.Close())))
            closed.Wait();

        return window?.Result;
    }

    public void Dispose()
    {
        _disposeCts.Cancel();
    }
}
