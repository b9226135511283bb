using System;

namespace Avalonia.Controls
{
    /// <summary>
    /// Provides information about the navigation of a Page.
    /// </summary>
    public sealed class NavigationEventArgs : EventArgs
    {
        /// <summary>
        /// Creates a new instance of NavigationEventArgs,
        /// </summary>
        /// <param name="page">The node that we are navigating to.</param>
        /// <param name="navigationType">The type of navigation provoking these events.</param>
        public NavigationEventArgs(Page page, NavigationType navigationType)
        {
        }
    }
}
