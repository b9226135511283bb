// Stand-in for the framework's IRenderTimer: the timer whose Tick drives a compositor's frames.
using System;

namespace Avalonia.Rendering
{
    public interface IRenderTimer
    {
        bool RunsInBackground { get; }

        Action<TimeSpan>? Tick { get; set; }
    }
}
