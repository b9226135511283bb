/*
 * Gives read-only access to a ConfigurationModel through one property.
 */
namespace Brarovo.Front.Api.UINotificationPlugin.Configuration
{
    public interface IConfigurationService
    {
        ConfigurationModel Model { get; }
    }
}
