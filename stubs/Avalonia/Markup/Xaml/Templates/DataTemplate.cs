// Stand-in for the framework's markup DataTemplate (the <DataTemplate> of the views' .axaml).
using Avalonia.Controls.Templates;

namespace Avalonia.Markup.Xaml.Templates
{
    public class DataTemplate : IDataTemplate
    {
    }
}
