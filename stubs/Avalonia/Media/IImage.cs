// Stand-in for the framework's Avalonia.Media.IImage: something that can be drawn, with its size.
namespace Avalonia.Media
{
    public interface IImage
    {
        /// <summary>The size in device-independent units.</summary>
        Size Size { get; }
    }
}
