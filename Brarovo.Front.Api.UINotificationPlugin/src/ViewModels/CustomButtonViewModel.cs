/*
 * Wraps a custom button for display and exposes its text. On click, it broadcasts a
 * CustomButtonMessage carrying this view model through the default weak-reference messenger, so
 * listeners can tell which button was pressed.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Brarovo.Front.Api.UINotificationPlugin.UI.Messages;

namespace Brarovo.Front.Api.UINotificationPlugin.ViewModels;

internal partial class CustomButtonViewModel : ObservableObject
{
	public UI.CustomButton BaseCustomButton { get; }
	public string Content
	{
		get => BaseCustomButton.Content;
	}

	public CustomButtonViewModel()
	{
		
	}

	public CustomButtonViewModel(UI.CustomButton baseCustomButton)
	{
		BaseCustomButton = baseCustomButton;
	}

	/// <summary>
	/// The toolkit generates a ClickCommand property from this method for views to bind to.
	/// </summary>
	[RelayCommand]
	private void Click()
	{
		WeakReferenceMessenger.Default.Send(new CustomButtonMessage(this));
	}
}
