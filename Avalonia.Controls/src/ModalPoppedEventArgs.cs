using System;

namespace Avalonia.Controls
{
    /// <summary>
    /// Provides information about a Page that's been popped from a MultiPage.
    /// </summary>
    public sealed class ModalPoppedEventArgs : EventArgs
    {
        /// <summary>
        /// Creates a new instance of ModalPoppedEventArgs.
        /// </summary>
        /// <param name="page">The Page which was popped.</param>
        public ModalPoppedEventArgs(Page page)
        {
        }
    }
}
