// Stand-in for the framework's WriteableBitmap: 32-bit pixels in native memory, written through Lock().
using System;
using System.Runtime.InteropServices;
using Avalonia.Platform;

namespace Avalonia.Media.Imaging
{
    public class WriteableBitmap : IDisposable
    {
        private nint _pixels;

        public WriteableBitmap(PixelSize size, Vector dpi, PixelFormat? format = null, AlphaFormat? alphaFormat = null)
        {
            PixelSize = size;
            Dpi = dpi;
            Format = format;
            AlphaFormat = alphaFormat;
            _pixels = Marshal.AllocHGlobal(Math.Max(1, size.Width * size.Height * 4));
        }

        public PixelSize PixelSize { get; }

        public Vector Dpi { get; }

        public PixelFormat? Format { get; }

        public AlphaFormat? AlphaFormat { get; }

        public bool IsDisposed => _pixels == 0;

        public ILockedFramebuffer Lock()
        {
            ObjectDisposedException.ThrowIf(_pixels == 0, this);
            return new LockedFramebuffer(_pixels, PixelSize, PixelSize.Width * 4);
        }

        public void Dispose()
        {
            if (_pixels != 0)
                Marshal.FreeHGlobal(_pixels);
            _pixels = 0;
        }

        private sealed class LockedFramebuffer(nint address, PixelSize size, int rowBytes) : ILockedFramebuffer
        {
            public nint Address { get; } = address;

            public PixelSize Size { get; } = size;

            public int RowBytes { get; } = rowBytes;

            /// <summary>
            /// This does nothing here, so nothing is unlocked or marked changed. Avalonia's locked
            /// framebuffer ends the lock when disposed.
            /// </summary>
            public void Dispose()
            {
            }
        }
    }
}
