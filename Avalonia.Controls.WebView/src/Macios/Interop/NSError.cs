/*
 * Resolves the Objective-C selectors for an error's description, domain, code and user info once,
 * in the static constructor, before any member runs.
 */
namespace Avalonia.Controls.Macios.Interop;

internal partial class NSError : NSObject
{
    private static readonly nint s_localizedDescription;
    private static readonly nint s_domain;
    private static readonly nint s_code;
    private static readonly nint s_userInfo;

    /// <summary>
    /// The selectors are looked up once per process and reused by every conversion.
    /// </summary>
    static NSError()
    {
        s_localizedDescription = Libobjc.sel_getUid("localizedDescription");
        s_domain = Libobjc.sel_getUid("domain");
        s_code = Libobjc.sel_getUid("code");
        s_userInfo = Libobjc.sel_getUid("userInfo");
    }
}
