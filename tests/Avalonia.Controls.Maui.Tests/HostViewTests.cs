/*
 * Checks the MAUI embedding host views on Android and iOS. A host shows the control it is given in
 * its Border, over the given background. A MAUI AvaloniaView's Content appears in its Border only
 * when that Content is a Control. The iOS host makes its root transparent on the first attach but
 * keeps a background set later.
 */
using System.Linq;
using Avalonia.Controls;
using Avalonia.Controls.Embedding;
using Avalonia.Controls.Maui.Handlers;
using Avalonia.Media;
using Avalonia.VisualTree;
using Xunit;
using Droid = Avalonia.Controls.Maui.Platforms.Android.Handlers;
using IOS = Avalonia.Controls.Maui.Platforms.iOS.Handlers;
using MauiView = Avalonia.Controls.Maui.Controls.AvaloniaView;

namespace Avalonia.Controls.Maui.Tests;

public class HostViewTests
{
    /// <summary>
    /// A memberless brush used only to compare identity.
    /// </summary>
    private sealed class Brush : IBrush;

    /// <summary>The host shows the control over the brush; the MAUI view's Content shows when it is a control.</summary>
    private static void AssertHostsShow(IAvaloniaControlHost host, Border hostBorder, MauiView maui, System.Action updateContent, Border contentBorder)
    {
        var control = new Control();
        var brush = new Brush();
        host.SetControl(control);
        host.UpdateBackground(brush);
        Assert.Same(control, hostBorder.Child);
        Assert.Same(brush, hostBorder.Background);

        // The same control instance is reused for the MAUI content check.
        maui.Content = control;
        updateContent();
        Assert.Same(control, contentBorder.Child);
        // Content that is not a control clears the Border's child rather than keeping the previous
        // control.
        maui.Content = "not a control";
        updateContent();
        Assert.Null(contentBorder.Child);
    }

    [Fact]
    public void Android_host_views_show_control_content_and_background()
    {
        var host = new Droid.AvaloniaControlHostView(new global::Android.Content.Context());
        var maui = new MauiView();
        var view = new Droid.MauiAvaloniaView(new global::Android.Content.Context(), maui);
        // The Android host starts with a transparent background colour.
        Assert.Equal(global::Android.Graphics.Color.Transparent, host.BackgroundColor);
        AssertHostsShow(host, (Border)host.Content!, maui, view.UpdateContent, (Border)view.Content!);
    }

    [Fact]
    public void iOS_host_views_show_control_content_and_background()
    {
        var host = new IOS.AvaloniaControlHostView();
        var maui = new MauiView();
        var view = new IOS.MauiAvaloniaView(maui);
        AssertHostsShow(host, (Border)host.Content!, maui, view.UpdateContent, (Border)view.Content!);
    }

    [Fact]
    public void iOS_host_makes_its_root_transparent_on_the_first_attach_only()
    {
        var view = new IOS.AvaloniaControlHostView();
        var border = (Border)view.Content!;
        var root = (EmbeddableControlRoot)border.Parent!;
        var fallback = (Border)root.GetVisualDescendants().First(c => c.Name == "PART_TransparencyFallback");
        Assert.Same(Brushes.Transparent, root.Background);
        Assert.Same(Brushes.Transparent, root.TransparencyBackgroundFallback);
        // The fallback part is left without a background.
        Assert.Null(fallback.Background);

        root.Background = Brushes.White;
        // Detaching and reattaching the border keeps the White background, so the transparency is
        // applied only on the first attach.
        view.Content = null;
        view.Content = border;
        Assert.Same(Brushes.White, root.Background);
    }
}
