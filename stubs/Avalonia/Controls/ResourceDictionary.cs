// Stand-in for the framework's ResourceDictionary: resources of a control by key.
using System.Collections.Generic;

namespace Avalonia.Controls
{
    public class ResourceDictionary : Dictionary<object, object?>
    {
    }
}
