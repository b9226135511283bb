/*
 * Passes managed stubs of the macOS side to the part as COM pointers through MicroComRuntime, then
 * calls them back through the part's proxies. The tests check returned values, callbacks into
 * managed code, and HRESULTs. Cross turns a stub into a native pointer and wraps it in a proxy,
 * and using releases that proxy at the end of each test. BeginDrawingFromNative skips the proxy
 * layer and calls a vtable slot directly, as native code would.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Avalonia.Native.Interop;
using MacOS.Stubs;
using MicroCom.Runtime;
using Xunit;

namespace Avalonia.Native.Tests;

/// <summary>
/// Interlocked keeps the count exact when Run is called from a thread other than the test's.
/// </summary>
internal sealed class Callback : NativeObject, IAvnActionCallback
{
    public int Runs;
    public void Run() => Interlocked.Increment(ref Runs);
}

/// <summary>The framework's Metal render target, as the native side asks it for a frame.</summary>
internal sealed class RenderTarget(Func<IAvnMetalRenderingSession> beginDrawing) : NativeObject, IAvnMetalRenderTarget
{
    /// <summary>
    /// Returns whatever the factory gives, or lets its exception escape, so tests can feed failures
    /// to the native caller.
    /// </summary>
    public IAvnMetalRenderingSession BeginDrawing() => beginDrawing();
}

public unsafe class NativeInteropTests
{
    /// <summary>Hands an object of the macOS side to the part as a COM pointer and wraps it in the part's proxy.</summary>
    private static T Cross<T>(T native) where T : class, IUnknown =>
        MicroComRuntime.CreateProxyFor<T>(MicroComRuntime.GetNativePointer(native, true), true);

    [Fact]
    public void Top_level_handle_is_the_NSWindow_or_the_NSView()
    {
        // The first argument is the NSView and the second the NSWindow; for a window, Handle is
        // the NSWindow (0x2000).
        var window = new MacOSTopLevelHandle(new MacWindow(0x1000, 0x2000));
        Assert.Equal(((nint)0x2000, "NSWindow", (nint)0x1000), (window.Handle, window.HandleDescriptor, window.NSView));

        // A bare view has no window, so Handle is the view and NSWindow is 0.
        var view = new MacOSTopLevelHandle(new MacView(0x3000));
        Assert.Equal(((nint)0x3000, "NSView", (nint)0), (view.Handle, view.HandleDescriptor, view.NSWindow));
    }

    [Fact]
    public void StoreKit_answers_unpaid_through_the_native_interface()
    {
        var store = new MacStoreKit();
        using var native = Cross<IAvnStoreKit>(store);
        // The result is a proxy, so every call below goes through the native vtable rather than
        // straight to the stub.
        Assert.IsAssignableFrom<MicroComProxyBase>(native);
        var storeKit = new StoreKit(native);

        Assert.False(storeKit.IsAuthorizedForPayments());
        // The request is recorded on the stub as one transaction carrying the product id.
        storeKit.RequestPurchase("com.example.pro");
        Assert.Equal("com.example.pro", Assert.Single(store.Transactions).ProductId);
        Assert.Equal("", storeKit.GetAppStoreReceiptUrl());
    }

    [Fact]
    public void Purchase_transaction_crosses_with_product_state_and_error()
    {
        var store = new MacStoreKit();
        // Payments are not authorized, so the stub's transaction ends Failed with an error text
        // and a null TransactionID.
        store.RequestPurchase("com.example.pro");
        using var transaction = Cross<IAvnPurchaseTransaction>(store.Transactions[0]);

        Assert.Equal("com.example.pro", transaction.ProductID.String);
        Assert.Equal(AvnPaymentTransactionState.Failed, transaction.State);
        Assert.Equal("Payments are not authorized on this device.", transaction.Error.String);
        Assert.Null(transaction.TransactionID.String);
    }

    [Fact]
    public void Platform_settings_give_theme_and_accent_and_report_colour_changes()
    {
        var settings = new MacPlatformSettings(AvnPlatformThemeVariant.Dark, 0xFF0A84FF);
        using var native = Cross<IAvnPlatformSettings>(settings);
        Assert.Equal((AvnPlatformThemeVariant.Dark, 0xFF0A84FFu), (native.PlatformTheme, native.AccentColor));

        var changed = new Callback();
        // ChangeColors runs the registered callback synchronously, so Runs is already 1 by the
        // next line, and the proxy then reads the new theme and accent.
        native.RegisterColorsChange(changed);
        settings.ChangeColors(AvnPlatformThemeVariant.Light, 0xFFFF9500);
        Assert.Equal(1, changed.Runs);
        Assert.Equal((AvnPlatformThemeVariant.Light, 0xFFFF9500u), (native.PlatformTheme, native.AccentColor));
    }

    [Fact]
    public void Render_timer_ticks_between_start_and_stop()
    {
        using var timer = Cross<IAvnPlatformRenderTimer>(new MacRenderTimer());
        var tick = new Callback();
        // Registering returns 0, and no tick arrives before Start.
        Assert.Equal(0, timer.RegisterTick(tick));
        Thread.Sleep(50);
        Assert.Equal(0, tick.Runs);

        timer.Start();
        // Waits up to two seconds for at least three ticks.
        Assert.True(SpinWait.SpinUntil(() => tick.Runs >= 3, 2000));
        timer.Stop();
        // After Stop, 50 ms lets any tick already in flight finish; the count must then hold still
        // for another 100 ms.
        Thread.Sleep(50);
        var runs = tick.Runs;
        Thread.Sleep(100);
        Assert.Equal(runs, tick.Runs);
    }

    [Fact]
    public void App_sleep_inhibition_carries_flag_and_reason()
    {
        var inhibition = new MacBehaviorInhibition();
        using var native = Cross<IAvnPlatformBehaviorInhibition>(inhibition);

        // The flag crosses as an int, 1 or 0, and a null reason comes back as null.
        native.SetInhibitAppSleep(1, "Playing video");
        Assert.Equal((true, "Playing video"), (inhibition.AppSleepInhibited, inhibition.Reason));
        native.SetInhibitAppSleep(0, null);
        Assert.Equal((false, null), (inhibition.AppSleepInhibited, inhibition.Reason));
    }

    /// <summary>What the native side does: call BeginDrawing, slot 3 of the render target.</summary>
    private static (int hr, IntPtr session) BeginDrawingFromNative(IAvnMetalRenderTarget target)
    {
        var ptr = MicroComRuntime.GetNativePointer(target, true);
        void* session = null;
        // The first word of the COM object points to its vtable; slot 3 comes right after the
        // three IUnknown slots. The session is returned through the out pointer.
        var hr = ((delegate* unmanaged[Stdcall]<void*, void**, int>)(*(void***)ptr)[3])(ptr, &session);
        return (hr, (IntPtr)session);
    }

    [Fact]
    public void Metal_BeginDrawing_from_the_native_side_returns_the_session()
    {
        var session = new MacMetalRenderingSession();
        var (hr, ptr) = BeginDrawingFromNative(new RenderTarget(() => session));
        Assert.Equal(0, hr);
        // The returned pointer maps back to the very same managed session object.
        Assert.Same(session, MicroComRuntime.GetObjectFromCcw(ptr));
    }

    [Fact]
    public void Failures_in_managed_code_reach_the_native_side_as_HRESULTs()
    {
        // A COMException keeps its own HResult across the boundary; an exception without one, such
        // as InvalidOperationException, comes back as 0x80004005.
        Assert.Equal(unchecked((int)0x8000FFFF), BeginDrawingFromNative(new RenderTarget(() => throw new COMException("lost", unchecked((int)0x8000FFFF)))).hr);
        Assert.Equal(unchecked((int)0x80004005), BeginDrawingFromNative(new RenderTarget(() => throw new InvalidOperationException())).hr);
    }
}
