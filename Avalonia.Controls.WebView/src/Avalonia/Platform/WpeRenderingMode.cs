namespace Avalonia.Platform;

/// <summary>
/// How WPE WebKit hands rendered frames over: through shared memory, or as DMA-BUF buffers.
/// </summary>
public enum WpeRenderingMode
{
    SharedMemory,
    DmaBuf
}
