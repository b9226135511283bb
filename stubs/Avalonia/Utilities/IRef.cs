// Stand-in for the framework's IRef<T>: a counted reference to a disposable object.
using System;

namespace Avalonia.Utilities
{
    public interface IRef<out T> : IDisposable where T : class
    {
        /// <summary>The referenced object; throws once the last reference is disposed.</summary>
        T Item { get; }

        bool IsAlive { get; }
    }
}
