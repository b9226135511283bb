using System;
using System.Threading;
using System.Threading.Tasks;

namespace Avalonia.Controls;

/// <summary>
/// Counts the deferrals taken by event handlers; WaitForDeferralsAsync completes once all are disposed.
/// </summary>
internal sealed class DeferralManager
{
    private readonly TaskCompletionSource _completion = new(TaskCreationOptions.RunContinuationsAsynchronously);
    private int _count = 1;

    public IDisposable GetDeferral()
    {
        Interlocked.Increment(ref _count);
        return new Deferral(this);
    }

    /// <summary>
    /// Call once, after the event has been raised.
    /// </summary>
    public Task WaitForDeferralsAsync()
    {
        Release();
        return _completion.Task;
    }

    private void Release()
    {
        if (Interlocked.Decrement(ref _count) == 0)
            _completion.TrySetResult();
    }

    private sealed class Deferral(DeferralManager manager) : IDisposable
    {
        private DeferralManager? _manager = manager;

        public void Dispose() => Interlocked.Exchange(ref _manager, null)?.Release();
    }
}
