/*
 * Adds a query for the environment's user data folder path.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

namespace Avalonia.Controls.Win.WebView2.Interop;

[Guid("43C22296-3BBD-43A4-9C00-5C0DF6DD29A2")]
[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper)]
internal partial interface ICoreWebView2Environment7 : ICoreWebView2Environment6
{
    /// <summary>
    /// The generated wrapper marshals the native wide string into a managed string.
    /// </summary>
    [return: MarshalAs(UnmanagedType.LPWStr)]
    string GetUserDataFolder();
}
