/*
 * Lets an offscreen-rendered adapter receive key, text, pointer, leave and wheel input from
 * Avalonia, with each call returning a bool. Pointer calls also carry a dpi value and the active
 * modifiers.
 */
using Avalonia.Input;

namespace Avalonia.Controls;

/// <summary>
/// This Adapter supports registering Keyboard and Input input.
/// </summary>
internal interface IWebViewAdapterWithOffscreenInput : IWebViewAdapter
{
    bool KeyInput(bool press, PhysicalKey physical, string? symbol, KeyModifiers modifiers);
    
    bool TextInput(string text);
    
    bool PointerInput(PointerPoint point, int clickCount, double dpi, KeyModifiers modifiers);
    
    bool PointerLeaveInput(PointerPoint point, double dpi, KeyModifiers modifiers);
    
    bool PointerWheelInput(Vector delta, PointerPoint point, double dpi, KeyModifiers modifiers);
}
