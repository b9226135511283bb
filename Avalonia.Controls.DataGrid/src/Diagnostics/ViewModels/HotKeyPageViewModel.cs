using System.Collections.ObjectModel;

namespace Avalonia.Diagnostics.ViewModels
{
    /// <summary>
    /// The list of hot keys that HotKeyPageView shows.
    /// </summary>
    internal class HotKeyPageViewModel
    {
        public ObservableCollection<HotKeyDescription> HotKeys { get; } = new ObservableCollection<HotKeyDescription>();
    }
}
