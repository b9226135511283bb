/*
 * Declares read-only settings: a flag for suggesting a main terminal switch, and a collection of
 * process names.
 */
using System.Collections.Generic;

namespace Brarovo.Front.Api.MainTerminalSwitchPlugin.Services;

public interface IConfigurationService
{
    bool SuggestSwitchMainTerminal { get; }

    IReadOnlyCollection<string> ProcessNames { get; }
}
