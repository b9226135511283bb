/*
 * Checks that MeasuringRenderTimer, wrapped around a fake background timer, forwards each tick to
 * its own handler and adds up the CPU time that handler uses; TakeCpuTicks returns that total and
 * resets it. Ticks are fired by calling the inner timer's Tick directly, so they run on the test
 * thread.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Avalonia.Controls.Platform;
using Avalonia.Rendering;
using Xunit;

// CompositorPool keeps its state in static fields, so no two tests of this assembly run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Avalonia.Controls.Tests;

internal sealed class FakeRenderTimer : IRenderTimer
{
    public bool RunsInBackground => true;

    public Action<TimeSpan>? Tick { get; set; }
}

public class MeasuringRenderTimerTests
{
    /// <summary>
    /// Busy-waits instead of sleeping, so the thread uses CPU time for the whole span.
    /// </summary>
    internal static void Spin(int milliseconds)
    {
        var watch = Stopwatch.StartNew();
        while (watch.ElapsedMilliseconds < milliseconds)
        {
        }
    }

    [Fact]
    public void Ticks_count_their_cpu_time_until_taken()
    {
        var inner = new FakeRenderTimer();
        var timer = new MeasuringRenderTimer(inner);
        var received = TimeSpan.Zero;
        var busy = true;
        timer.Tick = time =>
        {
            received = time;
            if (busy) Spin(200); else Thread.Sleep(200);
        };

        var watch = Stopwatch.StartNew();
        inner.Tick!(TimeSpan.FromSeconds(3));
        // The busy tick's wall time is an upper bound for its CPU time, because the tick ran on
        // one thread.
        var wall = watch.Elapsed.Ticks;
        var busyTicks = timer.TakeCpuTicks();
        busy = false;
        inner.Tick!(TimeSpan.FromSeconds(4));
        var sleepTicks = timer.TakeCpuTicks();

        Assert.Equal(TimeSpan.FromSeconds(4), received);
        // Other processes may share the CPU, so only a part of the busy wall time is required.
        Assert.InRange(busyTicks, TimeSpan.FromMilliseconds(5).Ticks, wall);
        // A sleeping tick uses almost no CPU, so its total must stay under a fifth of the busy
        // figure.
        Assert.InRange(sleepTicks, 0, busyTicks / 5);
        Assert.Equal(0, timer.TakeCpuTicks());

        // Clearing the outer handler also clears the inner timer's handler.
        timer.Tick = null;
        Assert.Null(inner.Tick);
    }

    [Fact]
    public void A_throwing_tick_is_still_counted()
    {
        var inner = new FakeRenderTimer();
        var timer = new MeasuringRenderTimer(inner) { Tick = _ => { Spin(100); throw new InvalidOperationException(); } };

        Assert.Throws<InvalidOperationException>(() => inner.Tick!(TimeSpan.Zero));

        Assert.True(timer.TakeCpuTicks() > 0);
    }
}
