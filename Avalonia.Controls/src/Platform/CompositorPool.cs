using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using Avalonia.Platform;
using Avalonia.Rendering.Composition;
using Avalonia.Threading;

namespace Avalonia.Controls.Platform;

public static class CompositorPool
{
	/// <summary>
	/// Index 0 always holds the shared compositor passed to Register; entries are only appended
	/// after that, so indices stay stable.
	/// </summary>
	private static readonly List<PooledCompositor> s_compositors = [];
	static ICompositorPoolPlatform? s_platform;
	static long s_lastLoadTimestamp;
	static bool s_sharesGpuResources;

	public static bool IsSupported => s_platform is not null;

	/// <summary>
	/// Whether the pooled compositors share GPU resources
	/// </summary>
	public static bool SharesGpuResources => s_platform is not null && s_sharesGpuResources;

	/// <summary>
	/// Reads index 0 without a bounds check, which relies on Register having added the shared
	/// compositor whenever a platform is set.
	/// </summary>
	public static bool SupportsAdapters => s_platform is not null && s_compositors[0].Adapter != 0;

	public static int Count => s_compositors.Count;

	/// <summary>
	/// Returns the index of the compositor which renders for the given window, or -1 if the window isn't
	/// managed by the pool
	/// </summary>
	public static int GetCompositorIndex(TopLevel topLevel)
	{
		Dispatcher.UIThread.VerifyAccess();

		if (s_platform is null || topLevel.PlatformImpl is not { } impl
		    || s_platform.GetCompositor(impl) is not {} compositor)
			return -1;

		return s_compositors.FindIndex(x => x.Compositor == compositor);
	}

	/// <summary>
	/// Returns the adapter of the compositor at the given index, or 0 for the default adapter or if unknown
	/// </summary>
	public static long GetCompositorAdapter(int index)
	{
		if (index < 0 || index >= s_compositors.Count)
			return 0;

		return s_compositors[index].Adapter;
	}

	public static IPlatformGraphics? GetCompositorGraphics(int index)
	{
		if (index < 0 || index >= s_compositors.Count)
			return null;

		return s_compositors[index].Graphics;
	}

	/// <summary>
	/// Returns the GPU context of the compositor at the given index, or null if it's not ready yet
	/// </summary>
	public static async Task<IPlatformGraphicsContext?> GetCompositorGpuContextAsync(int index)
	{
		Dispatcher.UIThread.VerifyAccess();

		if (s_platform is null || index < 0 || index >= s_compositors.Count)
			return null;

		var compositor = s_compositors[index].Compositor;

		return await compositor.InvokeServerJobAsync(() =>
		{
			var renderInterface = compositor.Server.RenderInterface;
			if (!renderInterface.IsReady)
				return null;

			renderInterface.EnsureValidBackendContext();
			return renderInterface.GpuContext;
		});
	}

	public static long GetWindowAdapter(TopLevel topLevel)
	{
		Dispatcher.UIThread.VerifyAccess();

		if (s_platform is null || topLevel.PlatformImpl is not { } impl)
			return 0;

		return s_platform.GetWindowAdapter(impl);
	}

	public static string? GetAdapterName(long adapter) => s_platform?.GetAdapterName(adapter);

	public static Task PrepareCompositorAsync(int index) => PrepareCompositorAsync(index, 0);

	/// <summary>
	/// Ensures that the compositor at the given index exists and has its render interface created
	/// </summary>
	/// <remarks>
	/// <paramref name="adapter"/> selects the adapter only when the compositor has to be created. A compositor
	/// that already exists is reused.
	/// </remarks>
	public static async Task PrepareCompositorAsync(int index, long adapter)
	{
		Dispatcher.UIThread.VerifyAccess();

		if (s_platform is null || index < 0)
			return;

		EnsureCount(index + 1, adapter);

		// Awaiting any feature lookup forces the render interface to be created on the render
		// thread; the requested type itself does not matter.
		await s_compositors[index].Compositor.TryGetRenderInterfaceFeature(typeof(object)); // arbitrary interface
	}

	public static bool MoveToCompositor(
		TopLevel topLevel, int index, Action<TopLevel>? beforeFirstFrame)
	{
		Dispatcher.UIThread.VerifyAccess();

		if (s_platform is null || index < 0 || topLevel.PlatformImpl is not { } impl
		    || s_platform.GetCompositor(impl) is null)
			return false;

		// Missing compositors below the index are created on the default adapter, since 0 is
		// passed.
		EnsureCount(index + 1, 0);
		var compositor = s_compositors[index].Compositor;

		// The platform is switched before the TopLevel so that the window's platform side already
		// points at the new compositor when the TopLevel replaces it.
		s_platform.SetCompositor(impl, compositor);
		topLevel.ReplaceCompositor(compositor, beforeFirstFrame);
		return true;
	}

	/// <summary>
	/// Returns the CPU load of each compositor thread since the previous call as a value between 0 and 1
	/// </summary>
	/// <remarks>
	/// CPU time that work running on these threads consumes outside of rendering, for example native OpenGL
	/// symbol loading or initialization, cannot be measured and is not included.
	/// </remarks>
	public static double[] TakeLoads()
	{
		Dispatcher.UIThread.VerifyAccess();

		var now = Stopwatch.GetTimestamp();
		// The first call has no previous timestamp, so elapsed is 0 and every load is 0; later
		// calls divide CPU ticks by wall ticks, e.g. 2,500,000 CPU ticks over 10,000,000 elapsed
		// gives 0.25.
		var elapsed = s_lastLoadTimestamp == 0 ? 0 : Stopwatch.GetElapsedTime(s_lastLoadTimestamp, now).Ticks;
		var loads = new double[s_compositors.Count];
		// Stored before the loop so the next call measures from this instant, even though counters
		// are taken slightly later.
		s_lastLoadTimestamp = now;

		for (var i = 0; i < loads.Length; i++)
		{
			// TakeCpuTicks resets the counter, so each call reports only CPU time since the
			// previous call.
			var cpu = s_compositors[i].Timer?.TakeCpuTicks() ?? 0;
			loads[i] = elapsed > 0 ? (double)cpu / elapsed : 0;
		}

		return loads;
	}

	internal static void Register(ICompositorPoolPlatform platform, PooledCompositor shared,
		bool sharesGpuResources = false)
	{
		s_platform = platform;
		s_sharesGpuResources = sharesGpuResources;
		// Re-registering discards all previously created compositors, leaving only the shared one
		// at index 0.
		s_compositors.Clear();
		s_compositors.Add(shared);
	}

	/// <summary>
	/// Creates any compositors missing up to the given count. The compositor at the last index is configured to
	/// render using the given adapter, or the default one if it's 0; any others use the default adapter.
	/// </summary>
	static void EnsureCount(int count, long adapter)
	{
		while (s_compositors.Count < count)
		{
			// Only the compositor at the final index gets the requested adapter; e.g. with one
			// existing entry and count 3, index 1 gets adapter 0 and index 2 gets the requested
			// adapter.
			s_compositors.Add(
				s_platform!.CreateCompositor(s_compositors.Count == count - 1 ? adapter : 0));
		}
	}
}

internal interface ICompositorPoolPlatform
{
	PooledCompositor CreateCompositor(long adapter);
	Compositor? GetCompositor(ITopLevelImpl impl);
	void SetCompositor(ITopLevelImpl impl, Compositor compositor);
	long GetWindowAdapter(ITopLevelImpl impl);
	string? GetAdapterName(long adapter);
}
