/*
 * Builds the plugin's dependency-injection container and keeps one scope open for the plugin's
 * lifetime. Run creates the provider, opens the scope and resolves the notifications handler from
 * it, which binds its dependencies to the shared handler instance and signals a wait handle.
 * Services is only set by Run; Dispose closes the scope and does nothing if Run never ran.
 */
using Microsoft.Extensions.DependencyInjection;
using Brarovo.Front.Api.MainTerminalSwitchPlugin.Services;
using Brarovo.Front.Api.MainTerminalSwitchPlugin.ViewModels;
using Brarovo.Front.Api.MainTerminalSwitchPlugin.Views;
using System;
using Brarovo.Front.Api.MainTerminalSwitchPlugin.Helpers;

namespace Brarovo.Front.Api.MainTerminalSwitchPlugin;

internal class Startup : IDisposable
{
    public IServiceProvider Services { get; private set; } = null!;

    private IServiceScope _serviceScope = null!;

    public void Run()
    {
        Services = ConfigureServiceProvider();
        _serviceScope = Services.CreateScope();
        ResolveScopedServices(_serviceScope);
    }



    private static IServiceProvider ConfigureServiceProvider()
    {
        var services = ConfigureServices();

        return services.BuildServiceProvider();
    }

    private static IServiceCollection ConfigureServices()
    {
        var services = new ServiceCollection();

        services.AddSingleton(_ => PluginContext.Log);
        services.AddSingleton(_ => PluginContext.Notifications);
        services.AddSingleton(_ => PluginContext.Operations);

        services.AddSingleton<IConfigurationService, ConfigurationService>();
        // The Lazy wrapper lets consumers defer resolving the configuration service until first
        // use; its factory resolves the same singleton through the root provider.
        services.AddSingleton(s => new Lazy<IConfigurationService>(() => s.GetService<IConfigurationService>()));

        services.AddTransient<NotificationsHandlerServicesContainer>();
        services.AddScoped<IViewerService, ViewerService>();

        // Returns the static handler instance rather than a new object, so every scope gets the
        // same one. It maps the services container onto that instance before setting the wait
        // handle, so code waiting on the handle sees a fully wired handler.
        services.AddScoped<INotificationsHandlerService>(s =>
        {
            var servicesContainer = s.GetService<NotificationsHandlerServicesContainer>();
            var service = NotificationsHandlerService.InstanceWithSubscription;
            service.MapServices(servicesContainer);
            InitHelper.NotificationsHandlerWaitHandle.Set();
            return service;
        });

        services.AddTransient<MessageBoxWindow>();
        services.AddTransient<MessageBoxViewModel>();

        return services;
    }

    private static void ResolveScopedServices(IServiceScope serviceScope)
    {
        var serviceProvider = serviceScope.ServiceProvider;

        var _ = serviceProvider.GetService<INotificationsHandlerService>();
    }

    public void Dispose()
    {
        _serviceScope?.Dispose();
    }
}
