namespace Avalonia.Controls;

/// <summary>
/// Cookies of a native web view. No adapter in this build provides one.
/// </summary>
internal sealed class NativeWebViewCookieManager
{
}
