/*
 * Registered as a runnable service; its RunAsync does nothing and returns an already completed
 * task.
 */
using System.Threading.Tasks;
using Brarovo.Front.Api.UINotificationPlugin.Services;

namespace Brarovo.Front.Api.UINotificationPlugin.InterPlugin
{
    internal class InterPluginInteractionService : IInterPluginInteractionService, IRunnableService
    {
        public Task RunAsync() => Task.CompletedTask;
    }
}
