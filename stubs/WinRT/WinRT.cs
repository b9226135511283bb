// Stand-in for the WinRT interfaces this part's WebView1 and composition declarations name: no member of them is called.
// IIDs are the stand-in's own.
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

namespace Avalonia.Controls.Win.Interop
{
    [GeneratedComInterface]
    [Guid("33E4E059-D77E-510C-9F8F-AEDD3CC0B8A5")]
    internal partial interface IAsyncAction
    {
    }

    [GeneratedComInterface]
    [Guid("E111BFC0-A402-59E2-A50A-D72D1F5D82C2")]
    internal partial interface ICompositionVisual
    {
    }
}

namespace Avalonia.Controls.Win.WebView1.Interop
{
    [GeneratedComInterface]
    [Guid("478AAB96-6524-55A2-9EE9-51DAA529CFF1")]
    internal partial interface IAsyncOperation_HString
    {
    }

    [GeneratedComInterface]
    [Guid("0A44476E-01DE-5E8F-9981-5F570411FE41")]
    internal partial interface IAsyncOperation_WebViewControl
    {
    }

    [GeneratedComInterface]
    [Guid("BA1EB9AC-E8AC-5E65-9457-6794C1FC55A5")]
    internal partial interface IWebViewControlNavigationCompletedEventArgs
    {
    }

    [GeneratedComInterface]
    [Guid("ADE13C20-66CE-5ABB-8E4B-277B86CC697A")]
    internal partial interface IWebViewControlNavigationStartingEventArgs
    {
    }

    [GeneratedComInterface]
    [Guid("D2FE7285-E2CC-584C-A388-AFDBE8536025")]
    internal partial interface IWebViewControlNewWindowRequestedEventArgs
    {
    }

    [GeneratedComInterface]
    [Guid("35BC01E1-B7CC-518E-AE26-55CD9D65125B")]
    internal partial interface IWebViewControlScriptNotifyEventArgs
    {
    }
}
