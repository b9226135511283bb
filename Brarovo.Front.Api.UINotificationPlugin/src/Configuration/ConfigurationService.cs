using System;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;
using Brarovo.Front.Api.UINotificationPlugin.Services;

namespace Brarovo.Front.Api.UINotificationPlugin.Configuration
{
    /// <summary>
    /// Reads the settings file beside the plug-in assembly (its name with ".json"); a missing or
    /// broken file leaves the defaults.
    /// </summary>
    internal class ConfigurationService : IConfigurationService, IRunnableService
    {
        private readonly ILog _logger;

        public ConfigurationService(ILog logger)
        {
            _logger = logger;
        }

        public ConfigurationModel Model { get; private set; } = new ConfigurationModel();

        public Task RunAsync()
        {
            var path = Path.ChangeExtension(typeof(ConfigurationService).Assembly.Location, ".json");

            try
            {
                Model = JsonSerializer.Deserialize<ConfigurationModel>(File.ReadAllText(path)) ??
                        throw new JsonException("The file holds no settings");
                _logger.Info("Configuration loaded from " + path);
            }
            catch (Exception e)
            {
                _logger.Warn($"Configuration {path} not read, defaults are used: {e.Message}");
            }

            return Task.CompletedTask;
        }
    }
}
