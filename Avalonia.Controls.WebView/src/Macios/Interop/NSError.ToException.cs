/*
 * Builds a managed NSErrorException from a native NSError pointer, sending Objective-C messages to
 * read its localized description as the message, plus its domain, code and userInfo.
 */
using System;

namespace Avalonia.Controls.Macios.Interop
{
    internal partial class NSError : NSObject
    {
        public static NSErrorException ToException(IntPtr nsError)
        {
            // A null pointer is rejected up front, before any message is sent to it.
            if (nsError == IntPtr.Zero)
            {
                throw new ArgumentNullException(nameof(nsError));
            }
            NSErrorException exception = new(NSString.GetString(Libobjc.intptr_objc_msgSend(nsError, s_localizedDescription)))
            {
                Domain = NSString.GetString(Libobjc.intptr_objc_msgSend(nsError, s_domain)),
                Code = Libobjc.nint_objc_msgSend(nsError, s_code)
            };

            // The userInfo entries are added to the exception's Data dictionary as string pairs.
            foreach (var kvp in NSDictionary.AsStringDictionary(Libobjc.intptr_objc_msgSend(nsError, s_userInfo)))
            {
                exception.Data.Add(kvp.Key, kvp.Value);
            }

            return exception;
        }
    }
}
