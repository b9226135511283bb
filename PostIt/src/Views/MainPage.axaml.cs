using Avalonia.Controls;
using Avalonia.Interactivity;
using PostIt.ViewModels;

namespace PostIt.Views;

/// <summary>
/// List/Edit/Actions page with navigation to Circles, ACL, and Signature dev panel.
/// </summary>
public partial class MainPage : ContentPage
{
    public MainPage()
    {
        InitializeComponent();
    }

    protected override void OnApplyTemplate(Avalonia.Controls.Primitives.TemplateAppliedEventArgs e)
    {
        base.OnApplyTemplate(e);

        // Loads only when an unloaded MainViewModel is bound; a null or other DataContext skips
        // the refresh. It is not waited for: the posts show when they arrive.
        if (DataContext is MainViewModel vm && !vm.IsLoaded)
        {
            _ = vm.RefreshAsync();
        }
    }
}
