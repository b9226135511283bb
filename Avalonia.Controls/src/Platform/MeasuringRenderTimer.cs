/*
 * Wraps another render timer and measures the CPU time that the thread spends in each tick's
 * callback, adding it to a total that TakeCpuTicks drains. Setting Tick hands the inner timer a
 * fixed delegate that calls OnTick. OnTick reads the thread's CPU time before and after running
 * the stored callback and adds the difference atomically. CPU time comes from a per-thread native
 * buffer filled by a platform call.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Avalonia.Rendering;

namespace Avalonia.Controls.Platform;

internal sealed class MeasuringRenderTimer : IRenderTimer
{
    private const int LinuxClockThreadCpuTimeId = 3;
    private const int MacClockThreadCpuTimeId = 16;

    private readonly Action<TimeSpan> _onTick;
    private Action<TimeSpan>? _tick;
    private long _cpuTicks;

    public MeasuringRenderTimer(IRenderTimer inner)
    {
        Inner = inner;
        // Created once so the inner timer is given the same delegate instance every time Tick is
        // set.
        _onTick = OnTick;
    }

    public IRenderTimer Inner { get; }
    
    public bool RunsInBackground => Inner.RunsInBackground;

    public Action<TimeSpan>? Tick
    {
        get => _tick;
        set
        {
            _tick = value;
            // A null value detaches from the inner timer.
            Inner.Tick = value is null ? null : _onTick;
        }
    }

    /// <summary>
    /// Returns the total since the previous call and resets it atomically.
    /// </summary>
    public long TakeCpuTicks() => Interlocked.Exchange(ref _cpuTicks, 0);

    private void OnTick(TimeSpan time)
    {
        var before = GetThreadCpuTicks();

        try
        {
            _tick?.Invoke(time);
        }
        finally
        {
            // Counted even when the callback throws; before 1,000,000 and after 1,250,000 adds
            // 250,000 ticks, which is 25 ms.
            Interlocked.Add(ref _cpuTicks, GetThreadCpuTicks() - before);
        }
    }

    // CPU time of the current thread in 100ns units, or 0 if unavailable
    private static long GetThreadCpuTicks()
    {
        var buffer = t_buffer;

        // Allocated once per thread and kept; 32 bytes hold four 64-bit values.
        if (buffer == 0)
            t_buffer = buffer = Marshal.AllocHGlobal(32);

        if (OperatingSystem.IsWindows())
        {
            [DllImport("kernel32.dll")]
            static extern nint GetCurrentThread();

            [DllImport("kernel32.dll")]
            static extern int GetThreadTimes(nint thread, nint creation, nint exit, nint kernel, nint user);

            // kernel + user times in 100ns, which is the tick unit already
            if (GetThreadTimes(GetCurrentThread(), buffer, buffer + 8, buffer + 16, buffer + 24) == 0)
                return 0;

            return Marshal.ReadInt64(buffer, 16) + Marshal.ReadInt64(buffer, 24);
        }
        else
        {
            [DllImport("libc")]
            static extern int clock_gettime(int clockId, nint time);

            // tv_sec (long) + tv_nsec (long) is layout-identical on Linux and macOS
            if (clock_gettime(OperatingSystem.IsMacOS() ? MacClockThreadCpuTimeId : LinuxClockThreadCpuTimeId, buffer) != 0)
                return 0;

            // 2 s and 500,000,000 ns give 20,000,000 + 5,000,000 = 25,000,000 ticks.
            return Marshal.ReadInt64(buffer) * TimeSpan.TicksPerSecond + Marshal.ReadInt64(buffer, 8) / TimeSpan.NanosecondsPerTick;
        }
    }

    [ThreadStatic]
    private static nint t_buffer;
}
