/*
 * Builds the argument exception used when a value is not of the expected type, naming that type
 * and the parameter.
 */
using System;

namespace Avalonia.Controls
{
    internal static class DataGridError
    {
        public static class DataGrid
        {
            public static ArgumentException ValueIsNotAnInstanceOf(string paramName, Type type)
            {
                return new ArgumentException($"The value is not an instance of {type.FullName}.", paramName);
            }
        }
    }
}
