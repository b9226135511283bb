/*
 * Fake DXGI factory, adapters and outputs cross to the part as COM pointers. The test checks that
 * Win32GraphicsAdapters maps monitors to adapter LUIDs and names, and that it lists adapters at
 * most once every two seconds. Cached results, including an empty cache left by a failed listing,
 * serve every lookup inside that window.
 */
using System.Threading;
using Avalonia.Win32;
using Avalonia.Win32.DirectX;
using MicroCom.Runtime;
using Xunit;

namespace Avalonia.Win32.Tests;

/// <summary>Fake DXGI objects: each crosses to the part as a COM pointer and is called back through its vtable.</summary>
public abstract class FakeComObject : IMicroComShadowContainer, IUnknown
{
    public MicroComShadow? Shadow { get; set; }
    public void OnReferencedFromNative() { }
    public void OnUnreferencedFromNative() { }
    public void Dispose() { }
}

internal sealed unsafe class FakeFactory(params FakeAdapter[] adapters) : FakeComObject, IDXGIFactory1
{
    /// <summary>
    /// Each index asks Hand for the adapter at that position.
    /// </summary>
    public int EnumAdapters1(uint adapter, void** ppAdapter) => FakeAdapter.Hand<IDXGIAdapter1>(adapters, adapter, ppAdapter);
}

internal sealed unsafe class FakeAdapter(string name, long luid, params nint[] monitors) : FakeComObject, IDXGIAdapter1
{
    internal static int Hand<T>(T[] items, uint index, void** pp) where T : IUnknown
    {
        // An index past the end ends the caller's enumeration.
        if (index >= items.Length)
            return unchecked((int)0x887A0002); // DXGI_ERROR_NOT_FOUND
        *pp = MicroComRuntime.GetNativePointer(items[index], true);
        return 0;
    }

    /// <summary>
    /// New FakeOutput objects are built on every call, one per monitor handle.
    /// </summary>
    public int EnumOutputs(uint output, void** ppOutput) =>
        Hand<IDXGIOutput>(System.Array.ConvertAll(monitors, m => new FakeOutput(m)), output, ppOutput);

    public DXGI_ADAPTER_DESC1 Desc1
    {
        get
        {
            // The 64-bit luid is split into halves: 0x1_0000_0005 gives LowPart 5 and HighPart 1.
            var desc = new DXGI_ADAPTER_DESC1 { AdapterLuid = new LUID { LowPart = (uint)luid, HighPart = (int)(luid >> 32) } };
            name.CopyTo(desc.Description);
            return desc;
        }
    }
}

internal sealed class FakeOutput(nint monitor) : FakeComObject, IDXGIOutput
{
    public DXGI_OUTPUT_DESC Desc => new() { Monitor = new HMONITOR { Value = monitor } };
}

public class GraphicsAdaptersTests
{
    [Fact]
    public void Monitors_map_to_the_last_listing_adapter_and_are_listed_at_most_every_two_seconds()
    {
        // No factory: the lookup fails and the empty cache stands even once a factory appears.
        DirectXUnmanagedMethods.Factory = null;
        // With no factory, the listing fails and an unknown monitor maps to 0.
        Assert.Equal(0, Win32GraphicsAdapters.GetMonitorAdapter(10));
        DirectXUnmanagedMethods.Factory = new FakeFactory(
            new FakeAdapter("Integrated GPU", 0x1_0000_0005, 10, 11),
            new FakeAdapter("Discrete GPU", 0x2_0000_0007, 11));
        // Still within two seconds, the empty cache answers and no new listing happens, so the
        // counter stays at 1.
        Assert.Null(Win32GraphicsAdapters.GetAdapterName(0x1_0000_0005));
        Assert.Equal(1, DirectXUnmanagedMethods.Calls);

        // Past two seconds, the next lookup lists adapters again.
        Thread.Sleep(2100);
        Assert.Equal(0x1_0000_0005, Win32GraphicsAdapters.GetMonitorAdapter(10));
        // Monitor 11 is listed by both adapters; the later one, the discrete GPU, wins.
        Assert.Equal(0x2_0000_0007, Win32GraphicsAdapters.GetMonitorAdapter(11));
        Assert.Equal("Discrete GPU", Win32GraphicsAdapters.GetAdapterName(0x2_0000_0007));
        // Unknown monitors and LUIDs give 0 and null.
        Assert.Equal(0, Win32GraphicsAdapters.GetMonitorAdapter(99));
        Assert.Null(Win32GraphicsAdapters.GetAdapterName(42));
        Assert.Equal(2, DirectXUnmanagedMethods.Calls);
    }
}
