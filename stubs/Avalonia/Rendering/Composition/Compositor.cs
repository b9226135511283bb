// Stand-in for the framework's Compositor: server jobs run on the thread pool, and the render interface
// is created by the first feature lookup, with a GPU context from the given graphics.
using System;
using System.Threading.Tasks;
using Avalonia.Platform;

namespace Avalonia.Rendering.Composition
{
    public class Compositor(IPlatformGraphics? graphics)
    {
        public ServerCompositor Server { get; } = new(graphics);

        public Task<T> InvokeServerJobAsync<T>(Func<T> job) => Task.Run(job);

        public Task<object?> TryGetRenderInterfaceFeature(Type featureType) =>
            InvokeServerJobAsync(() => Server.RenderInterface.GetFeature(featureType));
    }

    public sealed class ServerCompositor(IPlatformGraphics? graphics)
    {
        public CompositorRenderInterface RenderInterface { get; } = new(graphics);
    }

    public sealed class CompositorRenderInterface(IPlatformGraphics? graphics)
    {
        public bool IsReady { get; private set; }

        public IPlatformGraphicsContext? GpuContext { get; private set; }

        /// <summary>Creates the render interface on first use; this stand-in offers no features.</summary>
        internal object? GetFeature(Type featureType)
        {
            IsReady = true;
            return null;
        }

        /// <summary>Creates the GPU context if there is none yet; without graphics there is none.</summary>
        public void EnsureValidBackendContext() => GpuContext ??= graphics?.CreateContext();
    }
}
