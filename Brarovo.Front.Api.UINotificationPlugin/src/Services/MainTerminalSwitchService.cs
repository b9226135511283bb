/*
 * Watches the link from a non-main terminal to its group's main terminal. When that link is lost,
 * it shows a diagnostic dialog on a worker task and can offer to make the first standby terminal
 * the main one. RunAsync passes the current connection state to OnConnectionToMainTerminalChanged
 * once, then subscribes the same handler to the notification service's connection-change stream.
 * The handler, the subscription setup and Dispose all run under one lock and share the dialog
 * task, its cancellation source and the subscription. A reconnect cancels the open dialog. Dispose
 * unsubscribes, cancels and then waits for the dialog task to end.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Brarovo.Front.Api.Data.Organization;
using Brarovo.Front.Api.UINotificationPlugin.Configuration;
using Brarovo.Front.Api.UINotificationPlugin.Extensions;
using Brarovo.Front.Api.UINotificationPlugin.Localization.Resoures;
using Brarovo.Front.Api.UINotificationPlugin.UI;

namespace Brarovo.Front.Api.UINotificationPlugin.Services
{
    internal class MainTerminalSwitchService : IMainTerminalSwitchService, IRunnableService, IDisposable
    {
        private readonly INotificationService _notificationService;
        private readonly IOperationService _operationService;
        private readonly ILog _logger;
        private readonly IViewerService _viewerService;
        private readonly IConfigurationService _configurationService;
        private readonly UINavigationService _uiNavigationService;

        /// <summary>
        /// Guards the dialog task, the cancellation source and the subscription, which the handler,
        /// RunAsync and Dispose can all touch concurrently.
        /// </summary>
        private readonly object _initSyncObject;

        /// <summary>
        /// Task that shows the current dialog; it is null until the first disconnect. A new task
        /// starts only after the previous one has completed, so at most one dialog task runs at a
        /// time.
        /// </summary>
        [CanBeNull] private Task _notificationsTask;
        /// <summary>
        /// Its token is handed to the dialog. After a reconnect cancels it, the field gets a fresh
        /// source so a later disconnect receives an uncancelled token.
        /// </summary>
        private CancellationTokenSource _connectionToMainTerminalChangedCts;
        /// <summary>
        /// Null until RunAsync subscribes, and it stays null when the host is the main terminal.
        /// </summary>
        [CanBeNull] private IDisposable _connectionToMainTerminalChangedSubscription;

        public MainTerminalSwitchService(
            INotificationService notificationService,
            IOperationService operationService,
            ILog logger,
            IViewerService viewerService,
            IConfigurationService configurationService,
            UINavigationService uiNavigationService)
        {
            _notificationService = notificationService;
            _operationService = operationService;
            _logger = logger;
            _viewerService = viewerService;
            _configurationService = configurationService;
            _uiNavigationService = uiNavigationService;
            _initSyncObject = new object();
            _connectionToMainTerminalChangedCts = new CancellationTokenSource();
        }

        private void OnConnectionToMainTerminalChanged(bool isConnected)
        {
            lock (_initSyncObject)
            {
                try
                {
                    if (isConnected)
                    {
                        _logger.Info("Connection to main terminal is OK");

                        // True only when a dialog task exists and is still running; a null task
                        // gives null, which is not equal to false.
                        if (_notificationsTask?.IsCompleted == false)
                        {
                            // Cancelling ends the dialog that is waiting on this token because the
                            // link is back. The replacement source keeps the next disconnect's
                            // dialog from starting already cancelled.
                            _connectionToMainTerminalChangedCts.Cancel();
                            _connectionToMainTerminalChangedCts = new CancellationTokenSource();
                        }

                        return;
                    }

                    _logger.Warn("Connection to main terminal is NOT established");

                    // A dialog from an earlier disconnect is still open, so repeated disconnect
                    // events do not stack dialogs.
                    if (_notificationsTask?.IsCompleted == false)
                        return;

                    // Read under the lock, so the task keeps the token of the source that was
                    // current when it started, even if a reconnect later replaces the field.
                    var cancellationToken = _connectionToMainTerminalChangedCts.Token;

                    // The token is also passed to Task.Run, so a cancel that arrives before the
                    // task starts means the delegate never runs.
                    _notificationsTask = Task.Run(
                        () =>
                        {
                            try
                            {
                                var parentWindowHandle = _uiNavigationService.GetParentWindowHandle();
                                var terminalsGroup = _operationService.GetHostTerminalsGroup();
                                var mainTerminal = terminalsGroup.MainTerminal;
                                // Falls back to an empty string when the group has no main
                                // terminal or its name and address cannot be read, so the format
                                // still succeeds.
                                var mainTerminalNameAndAddress = mainTerminal?.TryGetTerminalNameAndAddress() ??
                                                                 string.Empty;

                                var message = string.Format(DialogResources.MainTerminalNotAccessible, mainTerminalNameAndAddress);

                                // With the configuration option off, the user only gets the OK
                                // dialog in the else branch and no switch is offered.
                                if (_configurationService.Model.SuggestSwitchMainTerminal)
                                {
                                    // Only the first standby terminal is offered; any others are
                                    // ignored.
                                    var standbyTerminal = terminalsGroup.StandbyTerminals.FirstOrDefault();

                                    if (standbyTerminal is null)
                                    {
                                        _logger.Info("Standby terminals are not configured");

                                        var noStandbyMessage = message + Environment.NewLine + DialogResources.StandbyNotConfigured;

                                        _viewerService.ShowMessageBox(
                                            parentWindowHandle,
                                            DialogResources.Diagnostic,
                                            noStandbyMessage,
                                            MessageBoxButtonsMode.OK,
                                            cancellationToken,
                                            leftButtonCustomText: DialogResources.Close);

                                        return;
                                    }

                                    var standbyTerminalNameAndAddress = standbyTerminal.TryGetTerminalNameAndAddress() ??
                                                                        string.Empty;
                                    var resultMessage = message + Environment.NewLine +
                                                        string.Format(DialogResources.QuestionToAssign, standbyTerminalNameAndAddress);

                                    // ShowMessageBox returns a result synchronously, so the task
                                    // stays incomplete while the dialog is open, which is what the
                                    // IsCompleted checks above rely on.
                                    var dialogResult = _viewerService.ShowMessageBox(
                                        parentWindowHandle,
                                        DialogResources.Diagnostic,
                                        resultMessage,
                                        MessageBoxButtonsMode.YesNo,
                                        cancellationToken);

                                    switch (dialogResult.DialogResult)
                                    {
                                        case DialogResult.Yes:
                                            _logger.Info("Changing group main terminal...");

                                            // Uses the operation service's default credentials;
                                            // any exception thrown here is caught and logged
                                            // below.
                                            _operationService.ChangeGroupMainTerminal(
                                                standbyTerminal,
                                                _operationService.GetDefaultCredentials());
                                            break;
                                        case DialogResult.No:
                                            _logger.Info("User selected to not change main terminal, will wait...");
                                            break;
                                        // Any result other than Yes or No only logs, and no switch
                                        // happens.
                                        default:
                                            _logger.Info("Dialog was closed");
                                            break;
                                    }
                                }
                                else
                                {
                                    _viewerService.ShowMessageBox(
                                        parentWindowHandle,
                                        DialogResources.Diagnostic,
                                        message,
                                        MessageBoxButtonsMode.OK,
                                        cancellationToken,
                                        leftButtonCustomText: DialogResources.Close);
                                }
                            }
                            catch (Exception e)
                            {
                                // Worker errors are logged here because nothing else observes the
                                // task's exception; Dispose waits with exceptions suppressed.
                                _logger.Error(string.Empty, e);
                            }
                        },
                        cancellationToken);
                }
                catch (Exception e)
                {
                    // Catches failures in the synchronous part, such as cancelling or starting the
                    // task, so the event source never sees an exception from the handler.
                    _logger?.Error(string.Empty, e);
                }
            }
        }

        public Task RunAsync()
        {
            // On the main terminal there is no link to watch, so the service stays idle and never
            // subscribes.
            var isMainTerminal = _operationService.GetHostTerminalSettings().IsMainTerminal;

            if (!isMainTerminal)
            {
                var isConnectedToMainTerminal = _operationService.IsConnectedToMainTerminal();

                // Reports the current state once before subscribing, so a terminal that starts
                // disconnected gets its dialog without waiting for a change event.
                OnConnectionToMainTerminalChanged(isConnectedToMainTerminal);

                lock (_initSyncObject)
                {
                    // Assigned under the lock, so Dispose sees either no subscription or the
                    // complete one.
                    _connectionToMainTerminalChangedSubscription = _notificationService.ConnectionToMainTerminalChanged
                        .Subscribe(OnConnectionToMainTerminalChanged);
                }
            }
            else
            {
                _logger.Error("Host terminal is main. MainTerminalSwitchService will be disabled.");
            }

            // All work happens in the handler and its worker task; nothing here is awaited.
            return Task.CompletedTask;
        }

        public void Dispose()
        {
            // Holding the lock stops the handler from replacing the source or starting a task
            // during disposal. The dialog task never takes this lock, so waiting for it inside the
            // lock cannot deadlock on it.
            lock (_initSyncObject)
            {
                // Unsubscribing first stops new connection events from reaching the handler.
                _connectionToMainTerminalChangedSubscription?.Dispose();
                // Cancelling first closes any open dialog so the wait below can finish; a dialog task
                // cancelled before it started ends cancelled, which the wait does not throw for.
                _connectionToMainTerminalChangedCts.Cancel();
                _connectionToMainTerminalChangedCts.Dispose();

                if (_notificationsTask == null)
                    return;

                // Blocks until the dialog task finishes. SuppressThrowing keeps a faulted or
                // cancelled task from throwing out of Dispose.
                _notificationsTask.ConfigureAwait(ConfigureAwaitOptions.SuppressThrowing).GetAwaiter().GetResult();
                _notificationsTask.Dispose();
            }
        }
    }
}
