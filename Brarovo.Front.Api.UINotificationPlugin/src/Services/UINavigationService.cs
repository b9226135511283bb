/*
 * Finds a window to own the plugin's dialogs. It looks for the first running process whose name
 * matches a configured name, then uses that process's visible main window. Failing that, it uses
 * what GetTopWindow returns for the first visible window of the process, or that window itself. A
 * missing configuration, no match, no visible window or any exception all give a zero handle
 * instead of an error.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Brarovo.Front.Api.UINotificationPlugin.Configuration;
using Brarovo.Front.Api.UINotificationPlugin.Helpers;

namespace Brarovo.Front.Api.UINotificationPlugin.Services
{
    public class UINavigationService
    {
        private readonly ILog _logger;
        private readonly IConfigurationService _configurationService;

        public UINavigationService(ILog logger, IConfigurationService configurationService)
        {
            _logger = logger;
            _configurationService = configurationService;
        }

        public nint GetParentWindowHandle()
        {
            Process? process = null;

            try
            {
                var processNames = _configurationService.Model.ProcessNames;
                
                // A null or empty name list turns the lookup off entirely.
                if (processNames is null || processNames.Length == 0)
                {
                    _logger.Info("No process names specified in config");

                    return IntPtr.Zero;
                }
                
                var processes = Process.GetProcesses();

                foreach (var processToMatch in processes)
                {
                    // Names are compared whole and case-insensitively with the process name,
                    // without any extension handling.
                    var match = processNames.Any(n => n.Equals(processToMatch.ProcessName, StringComparison.OrdinalIgnoreCase));

                    // Keeps only the first match in enumeration order. Every other Process object,
                    // including later matches, is disposed at once to release its handle.
                    if (match && process is null)
                    {
                        process = processToMatch;
                    }
                    else
                    {
                        processToMatch.Dispose();
                    }
                }
                
                if (process is null)
                {
                    _logger.Info("Can't find specified process. Candidates are: " + string.Join(", ", processNames));

                    return IntPtr.Zero;
                }

                _logger.Info($"The process on top of which the window will be shown: \"{process.ProcessName}\"");

                // Process.MainWindowHandle is zero when the process has no main window, which
                // sends the lookup on to enumerating its windows.
                var mainWindowHandle = process.MainWindowHandle;

                if (mainWindowHandle != IntPtr.Zero && WindowsNativeMethods.IsWindowVisible(mainWindowHandle))
                    return mainWindowHandle;

                var firstWindowHandle = WindowsNativeMethods.EnumerateProcessWindowHandles(process)
                    .FirstOrDefault(WindowsNativeMethods.IsWindowVisible);

                // With no visible window there is no owner; a zero handle would make GetTopWindow
                // answer the desktop's topmost window.
                if (firstWindowHandle == IntPtr.Zero)
                    return IntPtr.Zero;

                var topWindow = WindowsNativeMethods.GetTopWindow(firstWindowHandle);

                // When GetTopWindow finds nothing, the visible window itself becomes the owner.
                return topWindow == IntPtr.Zero ? firstWindowHandle : topWindow;
            }
            catch (Exception e)
            {
                _logger.Error(string.Empty, e);
            }
            finally
            {
                // Disposes the one kept Process on every path, including the successful returns
                // above.
                process?.Dispose();
            }

            // Reached only after an exception has been logged.
            return IntPtr.Zero;
        }
    }
}
