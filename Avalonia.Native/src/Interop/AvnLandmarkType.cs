/*
 * Landmark roles for automation; LandmarkNone is -1, so the default value 0 reads as
 * LandmarkBanner, not as no landmark.
 */
using MicroCom.Runtime;
using Avalonia.Native.Interop;

namespace Avalonia.Native.Interop
{
    internal enum AvnLandmarkType
    {
        LandmarkNone = -1,
        LandmarkBanner = 0,
        LandmarkComplementary = 1,
        LandmarkContentInfo = 2,
        LandmarkRegion= 3,
        LandmarkForm = 4,
        LandmarkMain = 5,
        LandmarkNavigation = 6,
        LandmarkSearch = 7,
    }
}
