/*
 * Tests the static CompositorPool against a FakePlatform that records which adapters it was asked
 * to create compositors for. The platform also records whether it assigned a window's compositor
 * before or after the top level switched to it. Each test calls Register first, which replaces the
 * pool state left by other tests. The tests check pool growth on prepare and move, per-index
 * adapters, graphics and GPU contexts, and load sampling.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Avalonia.Controls.Platform;
using Avalonia.Platform;
using Avalonia.Rendering.Composition;
using Xunit;

namespace Avalonia.Controls.Tests;

internal sealed class FakeWindow : ITopLevelImpl;

internal sealed class FakeContext : IPlatformGraphicsContext;

internal sealed class FakeGraphics : IPlatformGraphics
{
    /// <summary>
    /// A new context is returned on every call.
    /// </summary>
    public IPlatformGraphicsContext CreateContext() => new FakeContext();
}

internal sealed class FakePlatform : ICompositorPoolPlatform
{
    /// <summary>
    /// Windows stands for the platform's own record of each window's compositor. Tests can also
    /// write to it directly to attach a compositor.
    /// </summary>
    public readonly Dictionary<ITopLevelImpl, Compositor> Windows = new();
    public readonly List<long> CreatedAdapters = new();
    public readonly List<string> Log = new();
    public readonly FakeGraphics Graphics = new();
    public TopLevel? Watched;

    /// <summary>
    /// Create is not logged, so the compositor passed to Register never appears in CreatedAdapters.
    /// </summary>
    public PooledCompositor Create(long adapter) =>
        new(new Compositor(Graphics), new MeasuringRenderTimer(new FakeRenderTimer()), Graphics, adapter);

    public PooledCompositor CreateCompositor(long adapter)
    {
        CreatedAdapters.Add(adapter);
        return Create(adapter);
    }

    public Compositor? GetCompositor(ITopLevelImpl impl) => Windows.GetValueOrDefault(impl);

    public void SetCompositor(ITopLevelImpl impl, Compositor compositor)
    {
        // If the watched top level already uses the new compositor, the top level switched before
        // the platform.
        Log.Add(Watched?.Compositor == compositor ? "platform after top level" : "platform first");
        Windows[impl] = compositor;
    }

    /// <summary>
    /// Every window reports adapter 42, so GetWindowAdapter's result can be told apart from the
    /// default 0.
    /// </summary>
    public long GetWindowAdapter(ITopLevelImpl impl) => 42;

    public string? GetAdapterName(long adapter) => $"GPU {adapter}";
}

public class CompositorPoolTests
{
    private static FakePlatform Register(long sharedAdapter, bool sharesGpu)
    {
        var platform = new FakePlatform();
        // The compositor created here becomes pool index 0.
        CompositorPool.Register(platform, platform.Create(sharedAdapter), sharesGpu);
        return platform;
    }

    [Fact]
    public async Task Register_sets_the_shared_compositor_and_discards_older_ones()
    {
        Register(5, true);
        Assert.True(CompositorPool.IsSupported);
        Assert.True(CompositorPool.SharesGpuResources);
        Assert.True(CompositorPool.SupportsAdapters);
        // Preparing index 2 grows the pool to 3. The second Register brings it back to 1, and both
        // flags follow the latest registration.
        await CompositorPool.PrepareCompositorAsync(2);

        Register(0, false);

        Assert.Equal(1, CompositorPool.Count);
        Assert.False(CompositorPool.SharesGpuResources);
        Assert.False(CompositorPool.SupportsAdapters);
    }

    [Fact]
    public async Task Prepare_creates_missing_compositors_with_the_adapter_for_the_last()
    {
        var platform = Register(0, false);

        // Indexes 1 and 2 are created: 1 gets adapter 0 and 2 gets adapter 7. The later call finds
        // index 1 present and creates nothing, so adapter 9 is never used.
        await CompositorPool.PrepareCompositorAsync(2, 7);
        await CompositorPool.PrepareCompositorAsync(1, 9);

        Assert.Equal(3, CompositorPool.Count);
        Assert.Equal(new long[] { 0, 7 }, platform.CreatedAdapters);
        Assert.Equal(7, CompositorPool.GetCompositorAdapter(2));
        Assert.Equal(0, CompositorPool.GetCompositorAdapter(1));
        // Index 3 lies past the pool, so its adapter reads as 0 and its GPU context as null. Index
        // -1 has no graphics.
        Assert.Equal(0, CompositorPool.GetCompositorAdapter(3));
        Assert.Same(platform.Graphics, CompositorPool.GetCompositorGraphics(2));
        Assert.Null(CompositorPool.GetCompositorGraphics(-1));
        Assert.IsType<FakeContext>(await CompositorPool.GetCompositorGpuContextAsync(2));
        Assert.Null(await CompositorPool.GetCompositorGpuContextAsync(3));
    }

    [Fact]
    public async Task MoveToCompositor_switches_the_platform_then_the_top_level()
    {
        var platform = Register(0, false);
        var impl = new FakeWindow();
        var window = new TopLevel(impl);
        platform.Watched = window;
        TopLevel? called = null;

        // The platform has no compositor for this window yet, so the move fails and the window has
        // no index.
        Assert.False(CompositorPool.MoveToCompositor(window, 1, null));
        Assert.Equal(-1, CompositorPool.GetCompositorIndex(window));
        platform.Windows[impl] = platform.Create(0).Compositor;

        // Moving to index 4 creates indexes 1 to 4. The platform is set before the top level, and
        // the callback receives the window.
        Assert.True(CompositorPool.MoveToCompositor(window, 4, w => called = w));

        Assert.Equal(new[] { "platform first" }, platform.Log);
        Assert.Same(window, called);
        Assert.Equal(5, CompositorPool.Count);
        Assert.Equal(4, CompositorPool.GetCompositorIndex(window));
        Assert.Same(platform.Windows[impl], window.Compositor);
        Assert.Equal(42, CompositorPool.GetWindowAdapter(window));
        // A top level with no impl reports adapter 0.
        Assert.Equal(0, CompositorPool.GetWindowAdapter(new TopLevel(null)));
        Assert.Equal("GPU 3", CompositorPool.GetAdapterName(3));
        // Created by the move but never prepared, so its render interface is not ready yet.
        Assert.Null(await CompositorPool.GetCompositorGpuContextAsync(4));
    }

    [Fact]
    public async Task TakeLoads_gives_zero_first_then_cpu_over_wall_time()
    {
        var timer = new FakeRenderTimer();
        // Each tick spins for a fixed busy period, so the measured CPU time is above zero.
        var measuring = new MeasuringRenderTimer(timer) { Tick = _ => MeasuringRenderTimerTests.Spin(100) };
        var platform = new FakePlatform();
        // This Register call passes no GPU-sharing flag, and the shared compositor carries the
        // measuring timer.
        CompositorPool.Register(platform, platform.Create(0) with { Timer = measuring });
        await CompositorPool.PrepareCompositorAsync(1);

        // The first call reports 0 for both compositors, because nothing has been measured yet.
        Assert.Equal(new double[] { 0, 0 }, CompositorPool.TakeLoads());
        timer.Tick!(default);
        var loads = CompositorPool.TakeLoads();

        // After one tick, index 0's load lies between 0 (exclusive) and 1. Index 1 never ticked
        // and stays 0.
        Assert.InRange(loads[0], double.Epsilon, 1.0);
        Assert.Equal(0, loads[1]);
    }
}
