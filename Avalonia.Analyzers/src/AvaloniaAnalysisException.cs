/*
 * Exception type holding a message and an optional inner exception, with a protected constructor
 * so the serializable type can be rebuilt from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace Avalonia.Analyzers
{
    [Serializable]
    public class AvaloniaAnalysisException : Exception
    {
        public AvaloniaAnalysisException (string message, Exception? innerException = null)
            : base (message, innerException)
        {
        }

        protected AvaloniaAnalysisException (SerializationInfo info, StreamingContext context) : base (info, context)
        {
        }
    }
}
