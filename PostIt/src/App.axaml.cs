using System.Collections.Generic;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using PostIt.Services;
using PostIt.ViewModels;
using PostIt.Views;

namespace PostIt;

/// <summary>
/// The application: holds the page stack, a NavigationPage whose root is MainPage.
/// </summary>
public partial class App : Application
{
    public NavigationPage Navigation { get; private set; } = null!;

    public override void Initialize()
    {
        AvaloniaXamlLoader.Load(this);
    }

    public override void OnFrameworkInitializationCompleted()
    {
        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            desktop.MainWindow = new Window { Title = "PostIt", Width = 900, Height = 720, Content = CreateRoot(desktop.Args) };
        }

        base.OnFrameworkInitializationCompleted();
    }

    /// <summary>
    /// Makes the page stack on the blog server that args ("--server URL") or POSTIT_SERVER name.
    /// </summary>
    public NavigationPage CreateRoot(IReadOnlyList<string>? args)
    {
        var api = new BlogApi(BlogApi.ServerAddress(args));
        Navigation = new NavigationPage { Content = new MainPage { DataContext = new MainViewModel(api) } };
        return Navigation;
    }

    public Task PushAsync(Page page) => Navigation.PushAsync(page);

    public Task GoBackAsync() => Navigation.PopAsync();
}
