/*
 * Windows Runtime base interface. It returns the ids of the implemented interfaces, the runtime
 * class name as a native string handle, and the trust level.
 */
using System.Runtime.InteropServices.Marshalling;

namespace Avalonia.Controls.Win.Interop
{
    [GeneratedComInterface]
    [global::System.Runtime.InteropServices.Guid("AF86E2E0-B12D-4c6a-9C5A-D7AA65101E90")]
    internal unsafe partial interface IInspectable
    {
        void GetIids(out uint iidCount, out nint iids);

        void GetRuntimeClassName(out nint className);

        int GetTrustLevel();
    }
}
