/*
 * Avalonia window showing a MessageBoxViewModel: when the view model raises Accept, the window
 * stores the result and closes, and TopLevel_OnClosed detaches that handler.
 */
using System;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Brarovo.Front.Api.MainTerminalSwitchPlugin.ViewModels;

namespace Brarovo.Front.Api.MainTerminalSwitchPlugin.Views;

internal class MessageBoxWindow : Window
{
    /// <summary>
    /// Looked up by name after the XAML loads; null if the name scope or element is missing.
    /// </summary>
    internal Button ButtonLeft;
    internal Button ButtonMiddle;
    internal Button ButtonRight;

    public MessageBoxViewModel ViewModel { get; }

    public MessageBoxWindow()
    {
        InitializeComponent();
    }

    public MessageBoxWindow(MessageBoxViewModel viewModel) : this()
    {
        viewModel.Accept += ViewModel_Accept;
        ViewModel = viewModel;
        DataContext = ViewModel;
    }

    /// <summary>
    /// Stays null until a button command raises Accept.
    /// </summary>
    public DialogResult? Result { get; private set; }

    private void ViewModel_Accept(DialogResult? result)
    {
        Result = result;
        Close();
    }

    private void TopLevel_OnClosed(object sender, EventArgs e)
    {
        ViewModel.Accept -= ViewModel_Accept;
    }

    public void InitializeComponent(bool loadXaml = true, bool attachDevTools = true)
    {
        if (loadXaml)
        {
            AvaloniaXamlLoader.Load(this);
        }

        ButtonLeft = this.FindNameScope()?.Find<Button>("ButtonLeft");
        ButtonMiddle = this.FindNameScope()?.Find<Button>("ButtonMiddle");
        ButtonRight = this.FindNameScope()?.Find<Button>("ButtonRight");
    }
}
