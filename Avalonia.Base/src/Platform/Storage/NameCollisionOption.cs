/*
 * Declares a public class with only a parameterless constructor, holding no state.
 */
using System.Runtime.CompilerServices;

namespace Avalonia.Platform.Storage
{
    public class NameCollisionOption
    {
        public NameCollisionOption()
        {
        }
    }
}
