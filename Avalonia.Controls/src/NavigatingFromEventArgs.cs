using System;

namespace Avalonia.Controls
{
    /// <summary>
    /// Provides information before the Avalonia.Controls.Page.NavigatingFrom event occurs.
    /// </summary>
    public sealed class NavigatingFromEventArgs : EventArgs
    {
        /// <summary>
        /// Creates a new instance of NavigatingFromEventArgs.
        /// </summary>
        /// <param name="page">The page we're navigating from.</param>
        /// <param name="navigationType">The type of navigation provoking these events.</param>
        public NavigatingFromEventArgs(Page page, NavigationType navigationType)
        {
        }
    }
}
