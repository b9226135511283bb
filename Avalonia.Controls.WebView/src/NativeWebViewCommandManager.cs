namespace Avalonia.Controls;

/// <summary>
/// Editing commands of a native web view. No adapter in this build provides one.
/// </summary>
internal sealed class NativeWebViewCommandManager
{
}
