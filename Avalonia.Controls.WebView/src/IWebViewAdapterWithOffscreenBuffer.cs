using System;
using System.Threading.Tasks;
using Avalonia.Controls.Rendering;
using Avalonia.Media.Imaging;
using Avalonia.Platform;

namespace Avalonia.Controls;

/// <summary>
/// This Adapter supports rendering the contents of the WebView into a WriteableBitmap.
/// </summary>
internal interface IWebViewAdapterWithOffscreenBuffer : IWebViewAdapter
{
    event Action? DrawRequested;

    /// <summary>
    /// Together with BufferAlphaFormat, this is the layout of frames written by
    /// UpdateWriteableBitmap. The host sizes and formats its bitmaps to match.
    /// </summary>
    PixelFormat BufferPixelFormat { get; }

    AlphaFormat BufferAlphaFormat { get; }

    Task UpdateWriteableBitmap(
        PixelSize currentSize, FrameChainBase<WriteableBitmap, PixelSize>.IProducer producer);
}
