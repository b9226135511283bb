// Stand-in for the framework's Avalonia.Media.DrawingContext: hands drawing calls to the platform renderer.
using Avalonia.Platform;
using Avalonia.Utilities;

namespace Avalonia.Media
{
    public class DrawingContext(IDrawingContextImpl impl)
    {
        public void DrawBitmap(IRef<IBitmapImpl> source, double opacity, Rect sourceRect, Rect destRect) =>
            impl.DrawBitmap(source.Item, opacity, sourceRect, destRect);
    }
}
