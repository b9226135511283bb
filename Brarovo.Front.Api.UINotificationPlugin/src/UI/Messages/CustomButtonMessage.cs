/*
 * Messenger payload for a pressed custom button; MessageBoxViewModel accepts it when its
 * CustomButtons contains this view model.
 */
using Brarovo.Front.Api.UINotificationPlugin.ViewModels;

namespace Brarovo.Front.Api.UINotificationPlugin.UI.Messages
{
    internal class CustomButtonMessage
    {
        public CustomButtonMessage(CustomButtonViewModel customButtonViewModel)
        {
            CustomButtonViewModel = customButtonViewModel;
        }

        public CustomButtonViewModel CustomButtonViewModel { get; }
    }
}
