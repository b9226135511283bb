// Stand-in for the framework's IBitmapImpl: the platform side of a bitmap.
using System;
using System.IO;
using Avalonia.Media;

namespace Avalonia.Platform
{
    public interface IBitmapImpl : IDisposable
    {
        int Version { get; }

        void Save(Stream stream, BitmapEncoderOptions options);
    }
}
