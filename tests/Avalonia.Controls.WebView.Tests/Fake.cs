using System.Reflection;

namespace Avalonia.Controls.WebView.Tests;

/// <summary>
/// A recording fake of a COM interface: every call is logged, and the given function answers it.
/// </summary>
public class Fake : DispatchProxy
{
    private Func<string, object?[], object?> _answer = (_, _) => null;

    public List<(string Name, object?[] Args)> Calls { get; } = new();

    internal static T Create<T>(Func<string, object?[], object?>? answer = null) where T : class
    {
        var proxy = Create<T, Fake>();
        if (answer is not null)
            Of(proxy)._answer = answer;
        return proxy;
    }

    internal static Fake Of(object proxy) => (Fake)proxy;

    public object?[] Call(string name) => Calls.Last(c => c.Name == name).Args;

    protected override object? Invoke(MethodInfo? method, object?[]? args)
    {
        Calls.Add((method!.Name, args!));
        // Out values (event tokens) must come back boxed, never null.
        foreach (var p in method.GetParameters())
        {
            if (p.ParameterType.IsByRef && p.ParameterType.GetElementType()!.IsValueType && args![p.Position] is null)
                args[p.Position] = Activator.CreateInstance(p.ParameterType.GetElementType()!);
        }
        var result = _answer(method.Name, args!);
        var type = method.ReturnType;
        return result ?? (type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null);
    }
}
