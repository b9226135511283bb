// Calls the public entry points of the library parts and prints what they give.
using Avalonia.Controls;
using Avalonia.Controls.Platform;
using Avalonia.Skia;
using SkiaSharp;

// Avalonia.Skia: wrap a 192 x 96 red SKImage at 192 dpi, then export it as PNG.
using (var surface = SKSurface.Create(new SKImageInfo(192, 96)))
{
    surface.Canvas.Clear(SKColors.Red);
    var image = AvaloniaImageFactory.Create(surface.Snapshot(), 192, 192);
    Console.WriteLine($"AvaloniaImageFactory.Create: {image.GetType().Name}, Size {image.Size}");
    using var png = AvaloniaImageFactory.ToStream(image);
    using var decoded = SKBitmap.Decode(png.ToArray());
    Console.WriteLine($"AvaloniaImageFactory.ToStream: {png.Length} bytes from position {png.Position}, " +
                      $"starts {Convert.ToHexString(png.ToArray()[..4])}, decodes to {decoded.Width}x{decoded.Height} {decoded.GetPixel(0, 0)}");
    Console.WriteLine($"AvaloniaImageFactory.Create(null): {AvaloniaImageFactory.Create(null!, 96, 96) is null}, " +
                      $"ToStream(\"text\"): {AvaloniaImageFactory.ToStream("text") is null}");
    ((IDisposable)image).Dispose();
}

// Avalonia.Controls: the compositor pool as an application sees it before a platform backend registers with it.
var window = new TopLevel(null);
Console.WriteLine($"CompositorPool: IsSupported {CompositorPool.IsSupported}, SharesGpuResources {CompositorPool.SharesGpuResources}, " +
                  $"SupportsAdapters {CompositorPool.SupportsAdapters}, Count {CompositorPool.Count}");
await CompositorPool.PrepareCompositorAsync(1, 7);
Console.WriteLine($"after PrepareCompositorAsync(1, 7): Count {CompositorPool.Count}, adapter {CompositorPool.GetCompositorAdapter(1)}, " +
                  $"graphics {CompositorPool.GetCompositorGraphics(1)?.ToString() ?? "none"}, " +
                  $"GPU context {(await CompositorPool.GetCompositorGpuContextAsync(1))?.ToString() ?? "none"}");
Console.WriteLine($"window: index {CompositorPool.GetCompositorIndex(window)}, adapter {CompositorPool.GetWindowAdapter(window)}, " +
                  $"adapter name {CompositorPool.GetAdapterName(1) ?? "none"}, moved {CompositorPool.MoveToCompositor(window, 1, null)}");
Console.WriteLine($"TakeLoads: [{string.Join(", ", CompositorPool.TakeLoads())}]");
