namespace Avalonia.Platform;

/// <summary>
/// The WPE WebKit embedding API: Auto lets WpeRuntime choose, Legacy is libwpe with WPEBackend-fdo,
/// Platform is WPEPlatform.
/// </summary>
internal enum WpeApi
{
    Auto,
    Legacy,
    Platform
}
