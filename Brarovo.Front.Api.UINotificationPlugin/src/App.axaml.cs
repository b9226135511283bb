/*
 * An Avalonia application that loads its XAML and, once framework initialization completes, sets a
 * shared wait handle so code waiting for the UI can proceed.
 */
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using Avalonia.Themes.Fluent;
using Brarovo.Front.Api.UINotificationPlugin.Helpers;

namespace Brarovo.Front.Api.UINotificationPlugin
{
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
}
