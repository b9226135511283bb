/*
 * Color with four double channels, in the field order of WebKit's color record.
 */
namespace Avalonia.Controls.Linux.Interop;

internal struct WebKitColor
{
    public double Red;
    public double Green;
    public double Blue;
    public double Alpha;
}
