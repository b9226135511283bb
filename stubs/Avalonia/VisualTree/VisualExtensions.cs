// Stand-in for the framework's VisualExtensions: finding a control's descendant by type, listing its descendants.
using System.Collections.Generic;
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

        /// <summary>All descendants of the control, depth first.</summary>
        public static IEnumerable<Control> GetVisualDescendants(this Control visual)
        {
            foreach (var child in visual.VisualChildren)
            {
                yield return child;
                foreach (var descendant in child.GetVisualDescendants())
                    yield return descendant;
            }
        }
    }
}
