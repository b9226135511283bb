/*
 * Code-behind for a dialog page: loads its markup, exposes its data context as a typed view model,
 * and navigates back when closed.
 */
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using PostIt.ViewModels;

namespace PostIt.Views;

public partial class AddCircleMemberDialog : ContentPage
{
    public AddCircleMemberDialog()
    {
        InitializeComponent();
    }

    private void InitializeComponent()
    {
        AvaloniaXamlLoader.Load(this);
    }

    /// <summary>
    /// Yields null whenever DataContext is unset or another type.
    /// </summary>
    public AddCircleMemberDialogViewModel? ViewModel
        => DataContext as AddCircleMemberDialogViewModel;

    async Task OnCloseClicked(object sender, RoutedEventArgs e)
    {
        await (App.Current as App)!.GoBackAsync();
    }
}
