// Stand-in for the framework's ILockedFramebuffer: a locked bitmap's pixel memory, unlocked by Dispose.
using System;

namespace Avalonia.Platform
{
    public interface ILockedFramebuffer : IDisposable
    {
        nint Address { get; }

        PixelSize Size { get; }

        int RowBytes { get; }
    }
}
