using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Brarovo.Front.Api.MainTerminalSwitchPlugin.Services;

/// <summary>
/// Reads the settings file beside the plug-in assembly (its name with ".json"); a missing or broken
/// file leaves the defaults.
/// </summary>
internal class ConfigurationService : IConfigurationService
{
    public ConfigurationService(ILog logger)
    {
        var path = Path.ChangeExtension(typeof(ConfigurationService).Assembly.Location, ".json");

        try
        {
            var model = JsonSerializer.Deserialize<Model>(File.ReadAllText(path)) ??
                        throw new JsonException("The file holds no settings");
            SuggestSwitchMainTerminal = model.SuggestSwitchMainTerminal;
            ProcessNames = model.ProcessNames ?? Array.Empty<string>();
            logger.Info("Configuration loaded from " + path);
        }
        catch (Exception e)
        {
            logger.Warn($"Configuration {path} not read, defaults are used: {e.Message}");
        }
    }

    public bool SuggestSwitchMainTerminal { get; } = true;

    public IReadOnlyCollection<string> ProcessNames { get; } = Array.Empty<string>();

    private class Model
    {
        public bool SuggestSwitchMainTerminal { get; set; } = true;

        public string[] ProcessNames { get; set; }
    }
}
