using System;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.GenericParameter | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        /// <summary>
        /// One flag per type position, read in order; a single-element array applies that flag
        /// throughout.
        /// </summary>
        public readonly byte[] NullableFlags;

        // Builds the attribute with the specified byte flag stored into a
        // single element byte[].
        public NullableAttribute(byte flag) => NullableFlags = new byte[] { flag };

        // Builds the attribute with the specified array of flags
        public NullableAttribute(byte[] flags) => NullableFlags = flags;
    }
}
