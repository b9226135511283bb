/*
 * Live settings ordered from off to assertive; the default zero is LiveSettingOff.
 */
using MicroCom.Runtime;
using Avalonia.Native.Interop;

namespace Avalonia.Native.Interop
{
    internal enum AvnLiveSetting
    {
        LiveSettingOff = 0,
        LiveSettingPolite = 1,
        LiveSettingAssertive = 2,
    }
}
