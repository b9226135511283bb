using System;

namespace Avalonia.Controls
{
    /// <summary>
    /// Provides information after the Avalonia.Controls.Page.NavigatedTo event occurs.
    /// </summary>
    public sealed class NavigatedToEventArgs : EventArgs
    {
        /// <summary>
        /// Creates a new instance of NavigatedToEventArgs.
        /// </summary>
        /// <param name="page">The Page we are navigating to.</param>
        /// <param name="navigationType">The type of navigation provoking these events.</param>
        public NavigatedToEventArgs(Page page, NavigationType navigationType)
        {
        }
    }
}
