/*
 * Diagnostics user control whose content is built from its paired XAML during construction.
 */
using Avalonia.Controls;
using Avalonia.Diagnostics.ViewModels;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Controls.Templates;

namespace Avalonia.Diagnostics.Views
{
    internal class HotKeyPageView : UserControl
    {
        public HotKeyPageView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loads the matching XAML markup into this existing instance; the constructor calls it
        /// once.
        /// </summary>
        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
