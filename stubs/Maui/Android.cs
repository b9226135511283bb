// Stand-in for the Android SDK bindings the Android handlers name: a context, colours, and the
// Util and Runtime namespaces they import (each with one type, so that the namespace exists).
namespace Android.Content
{
    public class Context
    {
    }
}

namespace Android.Graphics
{
    public readonly record struct Color(byte A, byte R, byte G, byte B)
    {
        public static Color Transparent => new(0, 0, 0, 0);
    }
}

namespace Android.Util
{
    public interface IAttributeSet
    {
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
    }
}

namespace _Microsoft.Android.Resource.Designer
{
    /// <summary>The generated resource ids of an Android library; this one has none.</summary>
    public class Resource
    {
    }
}
