/*
 * Groups a pooled compositor with its measuring timer, graphics and adapter.
 */
using Avalonia.Platform;
using Avalonia.Rendering.Composition;

namespace Avalonia.Controls.Platform;

internal sealed record PooledCompositor(
    Compositor Compositor,
    MeasuringRenderTimer Timer,
    IPlatformGraphics Graphics,
    long Adapter);
