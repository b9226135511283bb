// Stand-in for the framework's BindingMode: the direction a binding moves values in.
namespace Avalonia.Data
{
    public enum BindingMode
    {
        Default,
        OneWay,
        TwoWay,
        OneTime,
        OneWayToSource,
    }
}
