/*
 * Resolves the Objective-C selectors for an error's description, domain, code and user info once,
 * in the static constructor, before any member runs.
 */
namespace Avalonia.Controls.Macios.Interop;

internal partial class NSError : NSObject
{
    static NSError()
    {
        s_localizedDescription = Libobjc.sel_getUid("localizedDescription");
        s_domain = Libobjc.sel_getUid("domain");
        s_code = Libobjc.sel_getUid("code");
        s_userInfo = Libobjc.sel_getUid("userInfo");
    }
}
