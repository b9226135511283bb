// Stand-in for the framework's Avalonia.Media.Imaging.IBitmap: a disposable image.
using System;

namespace Avalonia.Media.Imaging
{
    public interface IBitmap : IImage, IDisposable
    {
    }
}
