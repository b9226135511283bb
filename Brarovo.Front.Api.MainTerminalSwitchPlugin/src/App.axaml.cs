/*
 * Avalonia application that loads its XAML and, once framework initialization completes, signals a
 * shared wait handle so waiting code may proceed.
 */
using Avalonia;
using Avalonia.Markup.Xaml;
using Brarovo.Front.Api.MainTerminalSwitchPlugin.Helpers;

namespace Brarovo.Front.Api.MainTerminalSwitchPlugin;

internal class App : Application
{
    public override void Initialize()
    {
        AvaloniaXamlLoader.Load(this);
    }

    public override void OnFrameworkInitializationCompleted()
    {
        InitHelper.AvaloniaAppWaitHandle.Set();
        base.OnFrameworkInitializationCompleted();
    }
}
