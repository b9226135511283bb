using System;
using Microsoft.Extensions.DependencyInjection;
using Brarovo.Front.Api.UINotificationPlugin.Services;

namespace Brarovo.Front.Api.UINotificationPlugin.Extensions
{
    internal static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Registers a service that Startup runs; GetServices returns them in registration order.
        /// </summary>
        public static IServiceCollection AddRunnableService<T>(this IServiceCollection services, Func<IServiceProvider, T> factory)
            where T : class, IRunnableService =>
            services.AddSingleton<IRunnableService>(factory);

        /// <summary>
        /// As AddRunnableService, but the startup scope disposes what the factory returns.
        /// </summary>
        public static IServiceCollection AddScopedRunnableService<T>(this IServiceCollection services, Func<IServiceProvider, T> factory)
            where T : class, IRunnableService =>
            services.AddScoped<IRunnableService>(factory);
    }
}
