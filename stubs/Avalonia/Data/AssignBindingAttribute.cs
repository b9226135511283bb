// Stand-in for the framework's AssignBindingAttribute: marks a property that takes a binding object
// itself as its value instead of being bound.
using System;

namespace Avalonia.Data
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class AssignBindingAttribute : Attribute
    {
    }
}
