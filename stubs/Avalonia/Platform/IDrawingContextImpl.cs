// Stand-in for the framework's IDrawingContextImpl: the platform renderer a DrawingContext draws through.
namespace Avalonia.Platform
{
    public interface IDrawingContextImpl
    {
        void DrawBitmap(IBitmapImpl source, double opacity, Rect sourceRect, Rect destRect);
    }
}
