/*
 * Keeps a cache, for up to two seconds, of which DXGI adapter LUID drives each monitor handle and
 * of each adapter's description string. Both lookups call Refresh first, which rebuilds both
 * dictionaries from a fresh DXGI factory once the cache is stale; a missing key yields 0 or null.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Avalonia.Win32.DirectX;

namespace Avalonia.Win32
{
    /// <summary>
    /// Enumerates DXGI adapters and the mapping between their LUIDs and monitor handles.
    /// </summary>
    internal static class Win32GraphicsAdapters
    {
        private const int CacheMilliseconds = 2000;
        
        private static readonly Dictionary<nint, long> s_monitorAdapters = new();
        private static readonly Dictionary<long, string> s_adapterNames = new();
        private static long s_enumeratedAt;

        public static long GetMonitorAdapter(nint monitor)
        {
            Refresh();
            return s_monitorAdapters.TryGetValue(monitor, out var adapter) ? adapter : 0;
        }

        public static string? GetAdapterName(long adapter)
        {
            Refresh();
            return s_adapterNames.TryGetValue(adapter, out var name) ? name : null;
        }

        private static unsafe void Refresh()
        {
            var now = Stopwatch.GetTimestamp();
            // A zero timestamp means nothing has been enumerated yet. Otherwise, a call 1500 ms
            // after the last rebuild reuses the cache, while one at 2100 ms rebuilds it.
            if (s_enumeratedAt != 0 && Stopwatch.GetElapsedTime(s_enumeratedAt, now).TotalMilliseconds < CacheMilliseconds)
                return;
            
            // The timestamp is stored before the factory is created, so if creation fails the
            // empty maps stay in place for two seconds.
            s_enumeratedAt = now;
            s_monitorAdapters.Clear();
            s_adapterNames.Clear();
            
            var factoryGuid = MicroCom.Runtime.MicroComRuntime.GetGuidFor(typeof(IDXGIFactory1));
            DirectXUnmanagedMethods.CreateDXGIFactory1(ref factoryGuid, out var ptr);

            if (ptr == null)
                return;

            using var factory = MicroCom.Runtime.MicroComRuntime.CreateProxyFor<IDXGIFactory1>(ptr, true);
            
            void* pAdapter = null;
            ushort iAdapter = 0;
            // Each index is tried in turn until the call returns non-zero.
            while (factory.EnumAdapters1(iAdapter++, &pAdapter) == 0)
            {
                using var adapter = MicroCom.Runtime.MicroComRuntime.CreateProxyFor<IDXGIAdapter1>(pAdapter, true);
                var desc = adapter.Desc1;
                var luid = (long)desc.AdapterLuid;
                // Description is a fixed char buffer, so the string is read up to its first null
                // character.
                s_adapterNames[luid] = new string((char*)&desc.Description.FixedElementField);
                void* pOutput = null;
                ushort iOutput = 0;
                while (adapter.EnumOutputs(iOutput++, &pOutput) == 0)
                {
                    using var output = MicroCom.Runtime.MicroComRuntime.CreateProxyFor<IDXGIOutput>(pOutput, true);
                    // If several adapters report an output on the same monitor, the adapter
                    // enumerated last wins.
                    s_monitorAdapters[output.Desc.Monitor.Value] = luid;
                }
            }
        }
    }
}
