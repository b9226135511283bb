using Avalonia.Logging;
using System;
using System.Runtime.Versioning;
using Windows.Win32;

namespace Avalonia.Controls.Win.WebView2
{
    [SupportedOSPlatform("windows10.0.17763.0")]
    internal class WebView2CompAdapter : WebView2BaseAdapter
    {
        /// <summary>
        /// This handle and its descriptor always throw, so callers cannot read a native handle from
        /// this adapter.
        /// </summary>
        public override IntPtr Handle => throw new NotSupportedException("Linked away");

        public override string HandleDescriptor => throw new NotSupportedException("Linked away");

        /// <summary>
        /// Always throws, so no cursor-change handler is available.
        /// </summary>
        internal EventHandler GetCursorChanged() => throw new NotSupportedException("Linked away");
    }
}
