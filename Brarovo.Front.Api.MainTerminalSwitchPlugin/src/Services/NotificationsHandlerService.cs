#nullable enable
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Brarovo.Front.Api.Data.Organization;
using Brarovo.Front.Api.MainTerminalSwitchPlugin.Helpers;
using Brarovo.Front.Api.MainTerminalSwitchPlugin.ViewModels;

namespace Brarovo.Front.Api.MainTerminalSwitchPlugin.Services;

/// <summary>
/// Offers to make the first standby terminal the main one when the link to the main terminal is lost.
/// One instance subscribes as soon as the plug-in is created; the events wait on a worker, in order,
/// until Startup has mapped the services. At most one dialog is open; reconnection closes it.
/// </summary>
internal class NotificationsHandlerService : INotificationsHandlerService, IDisposable
{
    private const string Diagnostic = "Диагностика";
    private const string MainTerminalNotAccessible = "Нет связи с главной кассой {0}.";
    private const string StandbyNotConfigured = "Резервная касса не настроена.";
    private const string QuestionToAssign = "Назначить главной кассой {0}?";
    private const string Close = "Закрыть";

    private static readonly object InstanceSyncObject = new();
    private static NotificationsHandlerService? _instance;

    private readonly object _syncObject = new();
    private readonly IDisposable _subscription;
    private NotificationsHandlerServicesContainer _services = null!;
    private Task _events;
    private Task? _dialogTask;
    private CancellationTokenSource _dialogCts = new();
    private bool _disposed;

    private NotificationsHandlerService()
    {
        _events = Task.Run(() => InitHelper.NotificationsHandlerWaitHandle.WaitOne());
        _subscription = PluginContext.Notifications.ConnectionToMainTerminalChanged.Subscribe(OnConnectionToMainTerminalChanged);
    }

    /// <summary>
    /// Created and subscribed on first access; a disposed instance is replaced on the next one.
    /// </summary>
    public static NotificationsHandlerService InstanceWithSubscription
    {
        get
        {
            lock (InstanceSyncObject)
                return _instance ??= new NotificationsHandlerService();
        }
    }

    public void MapServices(NotificationsHandlerServicesContainer servicesContainer)
    {
        _services = servicesContainer;
    }

    private void OnConnectionToMainTerminalChanged(bool isConnected)
    {
        // Never blocks the raising thread: the host may raise before Startup has run.
        lock (_syncObject)
            _events = _events.ContinueWith(_ => Handle(isConnected), TaskScheduler.Default);
    }

    private void Handle(bool isConnected)
    {
        lock (_syncObject)
        {
            if (_disposed)
                return;

            try
            {
                if (isConnected)
                {
                    _services.Log.Info("Connection to main terminal is OK");

                    if (_dialogTask?.IsCompleted == false)
                    {
                        _dialogCts.Cancel();
                        _dialogCts = new CancellationTokenSource();
                    }

                    return;
                }

                _services.Log.Warn("Connection to main terminal is NOT established");

                if (_services.OperationService.GetHostTerminalSettings().IsMainTerminal)
                {
                    _services.Log.Info("Host terminal is main, there is nothing to switch");
                    return;
                }

                // Repeated disconnect events while the dialog is open show no second dialog.
                if (_dialogTask?.IsCompleted == false)
                    return;

                var token = _dialogCts.Token;
                _dialogTask = Task.Run(() => ShowDialog(token));
            }
            catch (Exception e)
            {
                _services.Log.Error(string.Empty, e);
            }
        }
    }

    private void ShowDialog(CancellationToken token)
    {
        try
        {
            var viewer = _services.ViewerService;
            var parentHandle = GetParentWindowHandle();
            var group = _services.OperationService.GetHostTerminalsGroup();
            var message = string.Format(MainTerminalNotAccessible, NameAndAddress(group.MainTerminal));

            if (!_services.ConfigurationService.Value.SuggestSwitchMainTerminal)
            {
                viewer.ShowMessageBox(parentHandle, Diagnostic, message, MessageBoxButtons.OK, token, Close);
                return;
            }

            var standbyTerminal = group.StandbyTerminals.FirstOrDefault();

            if (standbyTerminal is null)
            {
                _services.Log.Info("Standby terminals are not configured");
                viewer.ShowMessageBox(parentHandle, Diagnostic, message + Environment.NewLine + StandbyNotConfigured, MessageBoxButtons.OK, token, Close);
                return;
            }

            var question = message + Environment.NewLine + string.Format(QuestionToAssign, NameAndAddress(standbyTerminal));

            switch (viewer.ShowMessageBox(parentHandle, Diagnostic, question, MessageBoxButtons.YesNo, token))
            {
                case DialogResult.Yes:
                    _services.Log.Info("Changing group main terminal...");
                    _services.OperationService.ChangeGroupMainTerminal(standbyTerminal, _services.OperationService.GetDefaultCredentials());
                    break;
                case DialogResult.No:
                    _services.Log.Info("User selected to not change main terminal, will wait...");
                    break;
                default:
                    _services.Log.Info("Dialog was closed");
                    break;
            }
        }
        catch (Exception e)
        {
            _services.Log.Error(string.Empty, e);
        }
    }

    private static string NameAndAddress(Terminal? terminal) =>
        terminal is null ? string.Empty : $"{terminal.Name} ({terminal.Address})";

    /// <summary>
    /// The window of the first running process named in the settings, or zero.
    /// </summary>
    private nint GetParentWindowHandle()
    {
        var processNames = _services.ConfigurationService.Value.ProcessNames;

        if (processNames.Count == 0)
        {
            _services.Log.Info("No process names specified in config");
            return IntPtr.Zero;
        }

        Process? process = null;

        try
        {
            var processes = Process.GetProcesses();
            process = processes.FirstOrDefault(p => processNames.Contains(p.ProcessName, StringComparer.OrdinalIgnoreCase));

            foreach (var other in processes.Where(p => p != process))
                other.Dispose();

            if (process is null)
            {
                _services.Log.Info("Can't find specified process. Candidates are: " + string.Join(", ", processNames));
                return IntPtr.Zero;
            }

            _services.Log.Info($"The process on top of which the window will be shown: \"{process.ProcessName}\"");

            return process.MainWindowHandle != IntPtr.Zero && WindowsNativeMethods.IsWindowVisible(process.MainWindowHandle)
                ? process.MainWindowHandle
                : WindowsNativeMethods.EnumerateProcessWindowHandles(process).FirstOrDefault(WindowsNativeMethods.IsWindowVisible);
        }
        catch (Exception e)
        {
            _services.Log.Error(string.Empty, e);
            return IntPtr.Zero;
        }
        finally
        {
            process?.Dispose();
        }
    }

    /// <summary>
    /// Unsubscribes and closes an open dialog; returns once it is closed.
    /// </summary>
    public void Dispose()
    {
        Task? dialogTask;

        lock (InstanceSyncObject)
        {
            if (_instance == this)
                _instance = null;
        }

        lock (_syncObject)
        {
            if (_disposed)
                return;

            _disposed = true;
            _subscription.Dispose();
            _dialogCts.Cancel();
            dialogTask = _dialogTask;
        }

        InitHelper.NotificationsHandlerWaitHandle.Reset();
        dialogTask?.Wait();
    }
}
