/*
 * Shows modal-style message boxes on a dedicated Avalonia UI thread for callers on other threads.
 * RunAsync must run first: it starts the framework once per process and blocks until App sets
 * InitHelper's wait handle. ShowMessageBox then posts window creation to that dispatcher and
 * blocks its caller until the window's Closed event fires. A cancelled token posts a Close to the
 * window. The static lock and the process-wide handle are shared by every instance, so the
 * framework starts only once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Threading;
using Microsoft.Extensions.DependencyInjection;
using Brarovo.Front.Api.UINotificationPlugin.Helpers;
using Brarovo.Front.Api.UINotificationPlugin.UI;
using Brarovo.Front.Api.UINotificationPlugin.ViewModels;
using Brarovo.Front.Api.UINotificationPlugin.Views;

namespace Brarovo.Front.Api.UINotificationPlugin.Services
{
    internal class ViewerService : IViewerService, IRunnableService
    {
        /// <summary>
        /// Static, so every instance serializes on one lock; a concurrent caller waits until the
        /// first start has finished.
        /// </summary>
        private static readonly object _startSyncObject = new object();

        private readonly IServiceProvider _serviceProvider;

        public ViewerService(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Brings the framework up once per process on its own UI thread, then waits until App
        /// signals that windows may be created.
        /// </summary>
        public Task RunAsync()
        {
            lock (_startSyncObject)
            {
                // WaitOne(0) only tests the handle without blocking; an existing Application or an
                // already set handle skips the start.
                if (Application.Current is null && !InitHelper.AvaloniaAppWaitHandle.WaitOne(0))
                {
                    var uiThread = new Thread(() =>
                    {
                        // SetupWithoutStarting runs App's setup with no lifetime; MainLoop then
                        // pumps the dispatcher on this thread, never stopping, because its token
                        // is None.
                        AppBuilder.Configure<App>().UsePlatformDetect().SetupWithoutStarting();
                        Dispatcher.UIThread.MainLoop(CancellationToken.None);
                    })
                    {
                        // A background thread does not keep the host process alive.
                        IsBackground = true,
                        Name = "UINotificationPlugin UI",
                    };

                    // Windows UI threads need a single-threaded apartment; other systems do not
                    // support setting one.
                    if (OperatingSystem.IsWindows())
                        uiThread.SetApartmentState(ApartmentState.STA);

                    uiThread.Start();
                }

                // Waits with no timeout. Because the handle is manual-reset and stays set, later
                // calls return at once.
                InitHelper.AvaloniaAppWaitHandle.WaitOne();
            }

            return Task.CompletedTask;
        }

        public MessageBoxResult ShowMessageBox(
            nint parentHandle,
            string header,
            string content,
            MessageBoxButtonsMode messageBoxButtonsMode,
            CancellationToken token,
            IEnumerable<CustomButton>? customButtons = null,
            string? leftButtonCustomText = null,
            string? middleButtonCustomText = null,
            string? rightButtonCustomText = null)
        {
            using var closed = new ManualResetEventSlim();
            // Assigned on the UI thread and read only after closed.Wait, whose Set follows the
            // assignment.
            MessageBoxWindow? window = null;

            // Post queues the work and returns at once, so the caller goes on to block on closed.
            Dispatcher.UIThread.Post(() =>
            {
                // The view model raises no change for the mode, texts and buttons, so it is filled
                // before it becomes the window's data context.
                var viewModel = _serviceProvider.GetRequiredService<MessageBoxViewModel>();
                viewModel.Header = header;
                viewModel.Content = content;
                viewModel.MessageBoxButtonsMode = messageBoxButtonsMode;
                viewModel.LeftButtonCustomText = leftButtonCustomText;
                viewModel.MiddleButtonCustomText = middleButtonCustomText;
                viewModel.RightButtonCustomText = rightButtonCustomText;
                // A null customButtons gives an empty collection; each button gets its own view
                // model.
                viewModel.CustomButtons = new ObservableCollection<CustomButtonViewModel>(
                    (customButtons ?? Enumerable.Empty<CustomButton>()).Select(b => new CustomButtonViewModel(b)));

                // The provider supplies the window's other constructor arguments, and viewModel
                // fills the parameter that matches its type.
                window = ActivatorUtilities.CreateInstance<MessageBoxWindow>(_serviceProvider, viewModel);
                // Subscribed before Show, so no close can be missed.
                window.Closed += (_, _) => closed.Set();

                if (parentHandle != IntPtr.Zero && OperatingSystem.IsWindows() && window.TryGetPlatformHandle() is { } handle)
                    WindowsNativeMethods.SetOwner(handle.Handle, parentHandle);

                window.Show();
            });

            // Posted after the window is shown, so an early cancellation still closes it.
            using (token.Register(() => Dispatcher.UIThread.Post(() => window?.Close())))
                closed.Wait();

            // Reached only after Closed fired, so window is set; a token close reports the default
            // result.
            return window!.MessageBoxResult;
        }
    }
}
