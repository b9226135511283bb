using System;

namespace Avalonia.Controls
{
    /// <summary>
    /// Provides information after the Avalonia.Controls.Page.NavigatedFrom event occurs.
    /// </summary>
    public sealed class NavigatedFromEventArgs : EventArgs
    {
        /// <summary>
        /// Creates a new instance of NavigatedFromEventArgs.
        /// </summary>
        /// <param name="page">The Page we are navigating from.</param>
        /// <param name="navigationType">The type of navigation provoking these events.</param>
        public NavigatedFromEventArgs(Page page, NavigationType navigationType)
        {
        }
    }
}
