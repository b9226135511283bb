namespace Avalonia.Controls.Win;

/// <summary>
/// Win32 BOOL values as COM passes them.
/// </summary>
internal enum Win32Bool
{
    False = 0,
    True = 1
}
