/*
 * Declares environment-request argument types for Android and Apple web views whose option
 * properties are write-only, and whose setters always throw NotSupportedException, so any
 * assignment fails at run time.
 */
using System;

namespace Avalonia.Platform
{

    public sealed class AndroidWebViewEnvironmentRequestedEventArgs : Avalonia.Controls.WebViewEnvironmentRequestedEventArgs
    {
        /// <summary>
        /// No getter exists, and NoInlining keeps each setter a separate method rather than
        /// inlining its throw into the caller.
        /// </summary>
        public bool DomStorageEnabled { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set => throw new NotSupportedException("Linked away"); }
        public bool DatabaseEnabled { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set => throw new NotSupportedException("Linked away"); }
        public bool DisableCache { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set => throw new NotSupportedException("Linked away"); }
    }


    public sealed class AppleWKWebViewEnvironmentRequestedEventArgs : Avalonia.Controls.WebViewEnvironmentRequestedEventArgs
    {

        /// <summary>
        /// Same pattern: assigning this flag throws whatever the value.
        /// </summary>
        public bool NonPersistentDataStore { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set => throw new NotSupportedException("Linked away"); }
    }
}
