// Stand-in for the framework's IDataTemplate: a template that builds a control for a data item.
namespace Avalonia.Controls.Templates
{
    public interface IDataTemplate
    {
    }
}
