/*
 * The plugin's entry point: the constructor runs startup synchronously and keeps it, so that
 * Dispose can release its service scope.
 */
using Brarovo.Front.Api.Attributes;
using System;

namespace Brarovo.Front.Api.UINotificationPlugin;

[PluginLicenseModuleId(UINotificationPlugin.PluginLicenseModuleId)]
internal class UINotificationPlugin: IFrontPlugin, IDisposable
{
	public const int PluginLicenseModuleId = 21053302;

	private readonly IDisposable _startup;

	public UINotificationPlugin()
    {
		Startup startup = new Startup();
		startup.Run();
		_startup = startup;
    }

	public void Dispose()
	{
		_startup.Dispose();
	}
}
