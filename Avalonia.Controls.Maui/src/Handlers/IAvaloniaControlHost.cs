using Avalonia.Controls;
using Avalonia.Media;

namespace Avalonia.Controls.Maui.Handlers;

/// <summary>
/// A platform host view that shows one standalone Avalonia control over a background brush.
/// </summary>
public interface IAvaloniaControlHost
{
    void SetControl(Control control);

    void UpdateBackground(IBrush? brush);
}
