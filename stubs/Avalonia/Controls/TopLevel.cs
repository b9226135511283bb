// Stand-in for the framework's TopLevel: a window root with its platform window and the compositor it renders with.
using System;
using Avalonia.Platform;
using Avalonia.Rendering.Composition;

namespace Avalonia.Controls
{
    public class TopLevel(ITopLevelImpl? impl)
    {
        public ITopLevelImpl? PlatformImpl { get; } = impl;

        public Compositor? Compositor { get; private set; }

        public IPlatformHandle? TryGetPlatformHandle() => PlatformImpl?.Handle;

        public void ReplaceCompositor(Compositor compositor, Action<TopLevel>? beforeFirstFrame)
        {
            Compositor = compositor;
            beforeFirstFrame?.Invoke(this);
        }
    }
}
