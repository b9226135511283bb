using System.Threading.Tasks;
using Avalonia.Rendering.Composition;

namespace Avalonia.Controls;

/// <summary>
/// The adapter can export frame to the GPU memory, which can be rendered directly as a surface to
/// the composition.
/// </summary>
internal interface IWebViewAdapterWithGpuSurface : IWebViewAdapter
{
    /// <summary>
    /// Check this before PresentGpuFrame. Implementing the interface does not by itself mean export
    /// works at runtime.
    /// </summary>
    public bool IsGpuExportAvailable { get; }

    public Task PresentGpuFrame(
        ICompositionGpuInterop gpuInterop, CompositionDrawingSurface surface);
}
