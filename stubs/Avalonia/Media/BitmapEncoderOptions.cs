// Stand-in for the framework's BitmapEncoderOptions: the base of the per-format encoder settings.
namespace Avalonia.Media
{
    public abstract class BitmapEncoderOptions
    {
    }
}
