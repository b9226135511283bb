// Stand-in for the framework's RefCountable: a reference count that disposes the item when it drops to zero.
using System;
using System.Threading;

namespace Avalonia.Utilities
{
    public static class RefCountable
    {
        public static IRef<T> Create<T>(T item) where T : class, IDisposable => new Ref<T>(item);

        private sealed class Ref<T>(T item) : IRef<T> where T : class, IDisposable
        {
            private int _count = 1;

            public T Item => Volatile.Read(ref _count) > 0 ? item : throw new ObjectDisposedException(typeof(T).Name);

            public bool IsAlive => Volatile.Read(ref _count) > 0;

            public void Dispose()
            {
                if (Interlocked.Decrement(ref _count) == 0)
                    item.Dispose();
            }
        }
    }
}
