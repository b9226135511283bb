/*
 * Defines a disposable OpenGL surface contract that exposes its display and presents frames by
 * swapping buffers.
 */
using System;

namespace Avalonia.OpenGL
{
    public interface IGlSurface : IDisposable
    {
        IGlDisplay Display { get; }
        void SwapBuffers();
    }
}
