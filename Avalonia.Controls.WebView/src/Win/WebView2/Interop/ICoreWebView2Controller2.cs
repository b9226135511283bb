/*
 * Extends the WebView2 controller COM interface with a getter and setter for the default
 * background color, marshalled through source-generated COM wrappers.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

namespace Avalonia.Controls.Win.WebView2.Interop
{
    [GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper)]
    [Guid("C979903E-D4CA-4228-92EB-47EE3FA96EAB")]
    internal partial interface ICoreWebView2Controller2 : ICoreWebView2Controller
    {
        COREWEBVIEW2_COLOR GetDefaultBackgroundColor();
        void SetDefaultBackgroundColor(COREWEBVIEW2_COLOR color);
    }
}
