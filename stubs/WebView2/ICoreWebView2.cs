// Stand-in for the WebView2 SDK's COM declarations (the core web view, its versions 3-10 and 12-15, its settings): called members only, in the SDK's relative order.
// Slot layout and IIDs are the stand-in's own, so these do not bind to a real WebView2 runtime.
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using Avalonia.Controls.Win;

namespace Avalonia.Controls.Win.WebView2.Interop;

[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper)]
[Guid("EAB732AB-6112-5967-89B9-5FE824CB8F88")]
internal partial interface ICoreWebView2
{
    ICoreWebView2Settings GetSettings();
    [return: MarshalAs(UnmanagedType.LPWStr)]
    string GetSource();
    void Navigate([MarshalAs(UnmanagedType.LPWStr)] string uri);
    void NavigateToString([MarshalAs(UnmanagedType.LPWStr)] string htmlContent);
    void add_NavigationStarting(ICoreWebView2NavigationStartingEventHandler eventHandler, out EventRegistrationToken token);
    void add_NavigationCompleted(ICoreWebView2NavigationCompletedEventHandler eventHandler, out EventRegistrationToken token);
    void add_ProcessFailed(ICoreWebView2ProcessFailedEventHandler eventHandler, out EventRegistrationToken token);
    void ExecuteScript([MarshalAs(UnmanagedType.LPWStr)] string javaScript, ICoreWebView2ExecuteScriptCompletedHandler handler);
    void Reload();
    void add_WebMessageReceived(ICoreWebView2WebMessageReceivedEventHandler handler, out EventRegistrationToken token);
    int CanGoBack();
    int CanGoForward();
    void GoBack();
    void GoForward();
    void Stop();
    void add_NewWindowRequested(ICoreWebView2NewWindowRequestedEventHandler eventHandler, out EventRegistrationToken token);
    void add_WebResourceRequested(ICoreWebView2WebResourceRequestedEventHandler eventHandler, out EventRegistrationToken token);
}

[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper)]
[Guid("06265F72-B187-5FC2-B090-AB255C686B48")]
internal partial interface ICoreWebView2_3 : ICoreWebView2_2
{
}

[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper)]
[Guid("F361B670-ECF6-5F19-9911-D94D84F32AF1")]
internal partial interface ICoreWebView2_4 : ICoreWebView2_3
{
}

[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper)]
[Guid("7FE2710B-8337-5CF7-B1A0-F0D485BD9EA6")]
internal partial interface ICoreWebView2_5 : ICoreWebView2_4
{
}

[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper)]
[Guid("16F7F67C-E42F-57EC-8911-4D8FA6A591C1")]
internal partial interface ICoreWebView2_6 : ICoreWebView2_5
{
}

[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper)]
[Guid("F032D583-018F-599C-B15F-B6BAC0CDDAA5")]
internal partial interface ICoreWebView2_7 : ICoreWebView2_6
{
}

[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper)]
[Guid("282DB173-0D9B-57CF-ABBB-0F5F488BAC9F")]
internal partial interface ICoreWebView2_8 : ICoreWebView2_7
{
}

[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper)]
[Guid("8E8B50DE-52C5-5B41-84E2-704A940AE27A")]
internal partial interface ICoreWebView2_9 : ICoreWebView2_8
{
}

[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper)]
[Guid("5C040DB9-4C45-5E10-BF94-27BC841CC9EB")]
internal partial interface ICoreWebView2_10 : ICoreWebView2_9
{
}

[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper)]
[Guid("B3E90D5F-7A38-5E59-8A9C-21D03AB4EAE1")]
internal partial interface ICoreWebView2_12 : ICoreWebView2_11
{
}

[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper)]
[Guid("5B9E04B7-8403-5C1C-8B6B-88FC7D9E68BF")]
internal partial interface ICoreWebView2_13 : ICoreWebView2_12
{
}

[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper)]
[Guid("7A70C682-5497-522C-B11F-040AE4247420")]
internal partial interface ICoreWebView2_14 : ICoreWebView2_13
{
}

[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper)]
[Guid("E8CBBB2F-1586-58F8-87FD-B934C9C482D9")]
internal partial interface ICoreWebView2_15 : ICoreWebView2_14
{
}

[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper)]
[Guid("0E05DCE3-6E0F-5A45-8240-B363E136558C")]
internal partial interface ICoreWebView2Settings
{
}

[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper)]
[Guid("75E8544B-8151-57E0-A14E-E140190EDA3C")]
internal partial interface ICoreWebView2Settings2 : ICoreWebView2Settings
{
    [return: MarshalAs(UnmanagedType.LPWStr)]
    string GetUserAgent();
    void SetUserAgent([MarshalAs(UnmanagedType.LPWStr)] string userAgent);
}
