/*
 * A message box window that configures its view model and binds to it. When the view model raises
 * Accept, the window stores the result and pressed button in MessageBoxResult for the caller, then
 * closes. The close handler unsubscribes and disposes the view model.
 */
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Brarovo.Front.Api.UINotificationPlugin.UI;
using Brarovo.Front.Api.UINotificationPlugin.ViewModels;
using System;

namespace Brarovo.Front.Api.UINotificationPlugin.Views;

internal class MessageBoxWindow : Window
{
	internal Button ButtonLeft;
	internal Button ButtonMiddle;
	internal Button ButtonRight;
	
	public MessageBoxViewModel ViewModel { get; }
	public MessageBoxResult MessageBoxResult { get; } = new MessageBoxResult();

	public MessageBoxWindow()
	{
		InitializeComponent();
	}

	public MessageBoxWindow(MessageBoxViewModel viewModel) : this()
	{
		viewModel.Configure();
		
		viewModel.Accept += ViewModel_Accept;

		ViewModel = viewModel;
		DataContext = ViewModel;
	}

	private void ViewModel_Accept(UI.DialogResult dialogResult, CustomButton pressedCustomButton)
	{
		MessageBoxResult.DialogResult = dialogResult;
		MessageBoxResult.PressedButton = pressedCustomButton;

		Close();
	}

	private void TopLevel_OnClosed(object sender, EventArgs e)
	{
		ViewModel.Accept -= ViewModel_Accept;

		ViewModel.Dispose();
	}

	/// <summary>
	/// Buttons are looked up by name after the XAML loads; if loadXaml is false or no name scope
	/// exists, they stay null.
	/// </summary>
	public void InitializeComponent(bool loadXaml = true)
	{
		if (loadXaml)
			AvaloniaXamlLoader.Load(this);
		ButtonLeft = this.FindNameScope()?.Find<Button>("ButtonLeft");
		ButtonMiddle = this.FindNameScope()?.Find<Button>("ButtonMiddle");
		ButtonRight = this.FindNameScope()?.Find<Button>("ButtonRight");
	}
}
