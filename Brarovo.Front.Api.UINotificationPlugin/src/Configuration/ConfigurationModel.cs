using System;

namespace Brarovo.Front.Api.UINotificationPlugin.Configuration
{
    /// <summary>
    /// The plug-in's settings file; a missing value keeps its default.
    /// </summary>
    public class ConfigurationModel
    {
        /// <summary>
        /// When false, a lost link only informs; moving the main role is not offered.
        /// </summary>
        public bool SuggestSwitchMainTerminal { get; set; } = true;

        /// <summary>
        /// Host process names whose window owns the dialog.
        /// </summary>
        public string[]? ProcessNames { get; set; } = Array.Empty<string>();
    }
}
