/*
 * Composition-hosted WebView2 adapter in which the handle, handle descriptor and cursor-changed
 * accessors all throw NotSupportedException, so every use fails on its first call.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;

namespace Avalonia.Controls.Win.WebView2;

[SupportedOSPlatform("windows10.0.17763.0")]
internal class WebView2CompAdapter : WebView2BaseAdapter
{
    public override IntPtr Handle
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            throw new NotSupportedException("Linked away");
        }
    }
    public override string HandleDescriptor
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            throw new NotSupportedException("Linked away");
        }
    }

    /// <summary>
    /// NoInlining keeps each throwing accessor a separate method, so the throw is not folded into
    /// callers.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal EventHandler GetCursorChanged()
    {
        throw new NotSupportedException("Linked away");
    }
}
