using System.Runtime.Versioning;

namespace Avalonia.Controls;

public enum WebAuthenticatorMode
{
    /// <summary>
    /// This is the default enum value. Which is to let Avalonia select the native WebView adapter for the currently targeted platform.
    /// </summary>
    Auto,
    /// <summary>
    /// The platform attributes make analyzers warn when System is used on targets other than macOS,
    /// iOS, Android and browser.
    /// </summary>
    [SupportedOSPlatform("macos")]
    [SupportedOSPlatform("ios")]
    [SupportedOSPlatform("android")]
    [SupportedOSPlatform("browser")]
    System,
    /// <summary>
    /// Instructs Avalonia to use Native Windows WebviewDialog to spawn native window. Available in Windows, MacOS, Linux, Android.
    /// </summary>
    [SupportedOSPlatform("windows")]
    [SupportedOSPlatform("macos")]
    [SupportedOSPlatform("android")]
    [SupportedOSPlatform("linux")]
    NativeWebDialog,
    /// <summary>
    /// Browser is marked unsupported only on the browser platform itself.
    /// </summary>
    [UnsupportedOSPlatform("browser")]
    Browser
}
