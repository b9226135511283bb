// Stand-in for the framework's BindingBase: the base of the bindings an AvaloniaObject can be
// bound with; it reads a value for a target property and writes one back.
namespace Avalonia.Data
{
    public abstract class BindingBase
    {
        internal abstract bool IsRead(AvaloniaProperty target);

        internal abstract bool TryRead(object? source, AvaloniaProperty target, out object? value);

        internal abstract void WriteBack(object? source, AvaloniaProperty target, object? value);
    }
}
