/*
 * Diagnostics user control with no logic of its own, whose content comes from its paired XAML,
 * loaded during construction.
 */
using Avalonia.Controls;
using Avalonia.Diagnostics.Controls;
using Avalonia.Diagnostics.ViewModels;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using Avalonia.Platform;

namespace Avalonia.Diagnostics.Views
{
    internal partial class ResourceDetailsView : UserControl
    {
        public ResourceDetailsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills this instance from its XAML; without this call the control would stay empty.
        /// </summary>
        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
