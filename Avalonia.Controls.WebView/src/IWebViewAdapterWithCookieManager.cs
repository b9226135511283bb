using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Threading.Tasks;

namespace Avalonia.Controls
{
    /// <summary>
    /// Extends IWebViewAdapter, so cookie support is found by testing the adapter itself. Cookies
    /// cross this boundary only as System.Net.Cookie values, and native records are converted to
    /// and from that type.
    /// </summary>
    internal interface IWebViewAdapterWithCookieManager: IWebViewAdapter
    {
        /// <summary>
        /// Add a cookie to the default instance of the cookie manager.
        /// If the cookie does not include the domain name on which it is valid, the domain from the webview's current url will be used.
        /// If the expires field is left blank in the cookie, the cookie is treated as a session cookie that is cleared when the application closes, or after a timeout.
        /// </summary>
        /// <param name="cookie"> The cookie to add.</param>
        void AddOrUpdateCookie(Cookie cookie);

        /// <summary>
        /// Delete all cookies with the specified name.
        /// </summary>
        void DeleteCookie(string name, string domain, string path);

        /// <summary>
        /// Delete a cookie from the default instance of the cookie manager.
        /// </summary>
        /// <param name="cookie"> The cookie to delete.</param>
        void DeleteCookie(Cookie cookie);

        /// <summary>
        /// Gets the current collection of cookies.
        /// </summary>
        Task<IReadOnlyList<Cookie>> GetCookiesAsync();
    }
}
