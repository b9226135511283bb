/*
 * Source-generated COM interface adding two events, request-based navigation, and cookie manager
 * and environment access to ICoreWebView2.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

namespace Avalonia.Controls.Win.WebView2.Interop
{
    [GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper), Guid("9E8F0CF8-E670-4B5E-B2BC-73E061E3184C")]
    internal partial interface ICoreWebView2_2 : ICoreWebView2
    {
        /// <summary>
        /// Declaration order fixes vtable slots after the base interface, so don't reorder; each
        /// add yields the token its remove needs.
        /// </summary>
        void add_WebResourceResponseReceived(nint eventHandler, out EventRegistrationToken token);
        void remove_WebResourceResponseReceived(EventRegistrationToken token);
        void NavigateWithWebResourceRequest(nint Request);
        void add_DOMContentLoaded(nint eventHandler, out EventRegistrationToken token);
        void remove_DOMContentLoaded(EventRegistrationToken token);
        ICoreWebView2CookieManager GetCookieManager();
        ICoreWebView2Environment Environment();
    }
}
