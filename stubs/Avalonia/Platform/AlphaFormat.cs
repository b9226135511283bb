// Stand-in for the framework's AlphaFormat: how a bitmap's alpha channel is stored.
namespace Avalonia.Platform
{
    public enum AlphaFormat
    {
        Premul,
        Unpremul,
        Opaque,
    }
}
