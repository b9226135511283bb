// Stand-in for the framework's PngBitmapEncoderOptions: selects PNG encoding.
namespace Avalonia.Media
{
    public sealed class PngBitmapEncoderOptions : BitmapEncoderOptions
    {
        public static PngBitmapEncoderOptions Default { get; } = new();
    }
}
