using System;

namespace Avalonia.Controls.Rendering;

/// <summary>
/// Two frames that take turns: the producer fills the back frame while the front one is shown, and
/// disposing the producer's lease publishes the back frame as the new front. A back frame is reused
/// while its argument (its size) stays equal, and is replaced when it changes.
/// </summary>
internal abstract class FrameChainBase<TFrame, TArg> : IDisposable where TFrame : class
{
    private readonly object _lock = new();
    private TFrame? _back;
    private TArg? _backArg;
    private TFrame? _front;
    private TArg? _frontArg;
    private bool _leased;

    protected FrameChainBase()
    {
        Producer = new FrameProducer(this);
    }

    public interface IProducer
    {
        /// <summary>
        /// Hands out the frame to fill. Dispose the returned lease when done to publish it.
        /// </summary>
        IDisposable GetNextFrame(TArg arg, out TFrame frame);
    }

    public IProducer Producer { get; }

    /// <summary>
    /// The last published frame, or null before the first one.
    /// </summary>
    public TFrame? CurrentFrame
    {
        get
        {
            lock (_lock)
                return _front;
        }
    }

    protected abstract TFrame CreateFrame(TArg arg);

    protected abstract void FreeFrame(TFrame frame);

    private IDisposable Lease(TArg arg, out TFrame frame)
    {
        lock (_lock)
        {
            if (_leased)
                throw new InvalidOperationException("The previous frame has not been published yet.");
            if (_back is not null && !Equals(_backArg, arg))
            {
                FreeFrame(_back);
                _back = null;
            }
            _back ??= CreateFrame(arg);
            _backArg = arg;
            _leased = true;
            frame = _back;
            return new FrameLease(this);
        }
    }

    private void Publish()
    {
        lock (_lock)
        {
            (_front, _back) = (_back, _front);
            (_frontArg, _backArg) = (_backArg, _frontArg);
            _leased = false;
        }
    }

    public void Dispose()
    {
        lock (_lock)
        {
            if (_front is not null)
                FreeFrame(_front);
            if (_back is not null)
                FreeFrame(_back);
            _front = _back = null;
        }
    }

    private sealed class FrameProducer(FrameChainBase<TFrame, TArg> chain) : IProducer
    {
        public IDisposable GetNextFrame(TArg arg, out TFrame frame) => chain.Lease(arg, out frame);
    }

    private sealed class FrameLease(FrameChainBase<TFrame, TArg> chain) : IDisposable
    {
        private FrameChainBase<TFrame, TArg>? _chain = chain;

        public void Dispose()
        {
            _chain?.Publish();
            _chain = null;
        }
    }
}
