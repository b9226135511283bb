// Stands in for the front host's plug-in SDK: the plug-in contract, the context the host fills before
// it creates a plug-in, and the host services the plug-ins call (members they call only).
using System;
using System.Collections.Generic;
using Brarovo.Front.Api.Data.Organization;
using Brarovo.Front.Api.Data.Security;

namespace Brarovo.Front.Api
{
    /// <summary>Marks the class the host creates when it loads a plug-in assembly.</summary>
    public interface IFrontPlugin
    {
    }

    /// <summary>Host services handed to plug-ins; the host sets them before it creates a plug-in.</summary>
    public static class PluginContext
    {
        public static ILog Log { get; set; } = null!;

        public static INotificationService Notifications { get; set; } = null!;

        public static IOperationService Operations { get; set; } = null!;
    }

    public interface ILog
    {
        void Info(string message);

        void Warn(string message);

        void Error(string message);

        void Error(string message, Exception exception);
    }

    public interface INotificationService
    {
        /// <summary>True when the link to the group's main terminal comes back, false when it is lost.</summary>
        IObservable<bool> ConnectionToMainTerminalChanged { get; }
    }

    public interface IOperationService
    {
        HostTerminalSettings GetHostTerminalSettings();

        bool IsConnectedToMainTerminal();

        TerminalsGroup GetHostTerminalsGroup();

        Credentials GetDefaultCredentials();

        void ChangeGroupMainTerminal(Terminal terminal, Credentials credentials);
    }
}

namespace Brarovo.Front.Api.Attributes
{
    /// <summary>The licence module the host checks before it creates the plug-in class.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class PluginLicenseModuleIdAttribute : Attribute
    {
        public PluginLicenseModuleIdAttribute(int moduleId)
        {
            ModuleId = moduleId;
        }

        public int ModuleId { get; }
    }
}

namespace Brarovo.Front.Api.Data.Organization
{
    public class Terminal
    {
        public string Name { get; init; } = string.Empty;

        public string Address { get; init; } = string.Empty;
    }

    /// <summary>The terminals of one hall: the main one and those that may take its place.</summary>
    public class TerminalsGroup
    {
        public Terminal? MainTerminal { get; init; }

        public IReadOnlyList<Terminal> StandbyTerminals { get; init; } = Array.Empty<Terminal>();
    }

    public class HostTerminalSettings
    {
        public bool IsMainTerminal { get; init; }
    }
}

namespace Brarovo.Front.Api.Data.Security
{
    /// <summary>Opaque to plug-ins: what the host returns from GetDefaultCredentials and takes back.</summary>
    public class Credentials
    {
    }
}
