// Stand-in for the framework's ControlTheme: a theme resource a control can be given.
namespace Avalonia.Styling
{
    public class ControlTheme
    {
    }
}
