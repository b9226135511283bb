using System.Threading.Tasks;

namespace Brarovo.Front.Api.UINotificationPlugin.Services
{
    /// <summary>
    /// A service that Startup runs once, in registration order, while the plug-in is created.
    /// </summary>
    internal interface IRunnableService
    {
        Task RunAsync();
    }
}
