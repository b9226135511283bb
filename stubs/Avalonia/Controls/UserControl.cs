// Stand-in for the framework's UserControl: a content control whose content a view's markup gives.
namespace Avalonia.Controls
{
    public class UserControl : ContentControl
    {
    }
}
