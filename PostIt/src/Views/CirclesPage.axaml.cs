using Avalonia.Controls;
using PostIt.ViewModels;

namespace PostIt.Views;

/// <summary>
/// "Mes cercles": the user's circles, fetched again each time the page comes back on top.
/// </summary>
public partial class CirclesPage : ContentPage
{
    public CirclesPage()
    {
        InitializeComponent();
    }

    protected override async void OnNavigatedTo(NavigatedToEventArgs e)
    {
        base.OnNavigatedTo(e);
        if (DataContext is CirclesViewModel vm)
        {
            await vm.LoadAsync();
        }
    }
}
