// Stand-in for the framework's VisualExtensions: finding a control's descendant by type.
using Avalonia.Controls;

namespace Avalonia.VisualTree
{
    public static class VisualExtensions
    {
        /// <summary>The first descendant of type <typeparamref name="T"/>, depth first.</summary>
        public static T? FindDescendantOfType<T>(this Control? visual, bool includeSelf = false) where T : class
        {
            if (visual == null)
                return null;
            if (includeSelf && visual is T self)
                return self;
            foreach (var child in visual.VisualChildren)
            {
                if (child.FindDescendantOfType<T>(true) is { } found)
                    return found;
            }
            return null;
        }
    }
}
