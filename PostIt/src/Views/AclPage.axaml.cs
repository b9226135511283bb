using Avalonia.Controls;
using PostIt.ViewModels;

namespace PostIt.Views;

/// <summary>
/// The ACL of a post: a check box per circle of the user.
/// </summary>
public partial class AclPage : ContentPage
{
    public AclPage()
    {
        InitializeComponent();
    }

    protected override async void OnNavigatedTo(NavigatedToEventArgs e)
    {
        base.OnNavigatedTo(e);
        if (DataContext is AclViewModel vm)
        {
            await vm.LoadAsync();
        }
    }
}
