using System;
using System.Threading.Tasks;
using Avalonia.Platform;

namespace Avalonia.Controls;

/// <summary>
/// Adapter factory plumbing shared by the native adapters.
/// </summary>
internal static class WebViewAdapter
{
    /// <summary>
    /// Creates one adapter under <paramref name="parent"/>; <paramref name="createChild"/> makes the
    /// native child the adapter lives in.
    /// </summary>
    public delegate AdapterWrapper NativeWebViewAdapterBuilder(IPlatformHandle parent, Func<IPlatformHandle, IPlatformHandle> createChild);

    /// <summary>
    /// The native child, available at once, and the adapter, which completes when the native web
    /// view is ready.
    /// </summary>
    public sealed class AdapterWrapper(IPlatformHandle handle, Task<IWebViewAdapter> adapter)
    {
        public IPlatformHandle Handle { get; } = handle;

        public Task<IWebViewAdapter> Adapter { get; } = adapter;
    }
}
