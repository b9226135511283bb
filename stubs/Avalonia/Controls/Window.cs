// Stand-in for the framework's Window: a top-level window.
using Avalonia.Platform;

namespace Avalonia.Controls
{
    public class Window(ITopLevelImpl? impl = null) : TopLevel(impl)
    {
    }
}
