/*
 * Builds the plugin's dependency-injection container, opens one scope, and runs every registered
 * runnable service in that scope, blocking until all have finished. Host objects from
 * PluginContext and the plugin's own services are singletons. The message box window and its view
 * model are transient, so each resolution yields a new pair. The scope lives until Dispose, which
 * releases what was created through it.
 */
using Microsoft.Extensions.DependencyInjection;
using Brarovo.Front.Api.UINotificationPlugin.Configuration;
using Brarovo.Front.Api.UINotificationPlugin.Extensions;
using Brarovo.Front.Api.UINotificationPlugin.Helpers;
using Brarovo.Front.Api.UINotificationPlugin.InterPlugin;
using Brarovo.Front.Api.UINotificationPlugin.Services;
using Brarovo.Front.Api.UINotificationPlugin.ViewModels;
using Brarovo.Front.Api.UINotificationPlugin.Views;
using System;
using System.Threading.Tasks;

namespace Brarovo.Front.Api.UINotificationPlugin;

internal class Startup: IDisposable
{
	private IServiceProvider Services { get; set; } = null!;

	private IServiceScope? _serviceScope;

	public void Run()
	{
		Services = ConfigureServices();
		_serviceScope = Services.CreateScope();

		// Waits synchronously so the plugin's constructor does not return before the startup
		// services have run; a failure in any RunAsync surfaces here wrapped in an
		// AggregateException.
		RunServices(_serviceScope).Wait();
	}

	private static IServiceProvider ConfigureServices()
	{
		ServiceCollection services = new ServiceCollection();

		// The PluginContext.Log instance should be registered this way
		// to resolve interaction issues with Frontapi
		services.AddSingleton<ILog>(_ => PluginContext.Log);
		services.AddSingleton(_ => PluginContext.Notifications);
		services.AddSingleton(_ => PluginContext.Operations);

		services.AddSingleton<IConfigurationService, ConfigurationService>();
		services.AddSingleton<IViewerService, ViewerService>();
		services.AddSingleton<UINavigationService>();
		services.AddSingleton<IMainTerminalSwitchService, MainTerminalSwitchService>();
		services.AddSingleton<IInterPluginInteractionService, InterPluginInteractionService>();

		// Services registered either as scoped or singleton
		// might be run automatically at the startup

		// The ConfigurationService should be done before
		// the InitHelper and ViewerService services
		services.AddRunnableService(s => s.GetRequiredService<IConfigurationService>() as ConfigurationService);
		services.AddScopedRunnableService(s => s.GetRequiredService<IViewerService>() as ViewerService);
		services.AddScopedRunnableService(s => s.GetRequiredService<IMainTerminalSwitchService>() as MainTerminalSwitchService);
		services.AddScopedRunnableService(s => s.GetRequiredService<IInterPluginInteractionService>() as InterPluginInteractionService);

		services.AddTransient<MessageBoxWindow>();
		services.AddTransient<MessageBoxViewModel>();

		return services.BuildServiceProvider();
	}

	private static async Task RunServices(IServiceScope serviceScope)
	{
		// Services run one after another in registration order, so each starts only after the
		// previous RunAsync has completed.
		foreach (IRunnableService service in serviceScope.ServiceProvider.GetServices<IRunnableService>())
			await service.RunAsync();
	}

	public void Dispose()
	{
		_serviceScope?.Dispose();
	}
}
