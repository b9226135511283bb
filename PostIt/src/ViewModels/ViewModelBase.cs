using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Avalonia.Controls;

namespace PostIt.ViewModels;

/// <summary>
/// Property change notification for the view models, and the page stack of the running App.
/// </summary>
public abstract class ViewModelBase : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;

    protected bool Set<T>(ref T field, T value, [CallerMemberName] string? name = null)
    {
        if (EqualityComparer<T>.Default.Equals(field, value))
        {
            return false;
        }

        field = value;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        return true;
    }

    // Throws unless the running application is an App.
    protected static Task PushAsync(Page page) => (App.Current as App)!.PushAsync(page);

    protected static Task GoBackAsync() => (App.Current as App)!.GoBackAsync();
}
