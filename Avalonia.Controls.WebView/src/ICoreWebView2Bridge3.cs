/*
 * Gathers the WebView2 core interface versions, from the base one through the fifteenth, into one
 * internal interface whose member bodies all throw UnreachableException, and adds a small type
 * that describes IUnknown-level marshalling metadata. The bridge carries
 * DynamicInterfaceCastableImplementation, so the runtime may use it as the implementation type for
 * an object that answers IDynamicInterfaceCastable casts. Entering any body here means a call took
 * a path the code treats as impossible. The Add/Remove members follow one pattern: Add hands back
 * an EventRegistrationToken through an out parameter, and the matching Remove takes that token.
 * ComUnknownMarshaller supplies the static Iid and table pointer that the IIUnknownInterfaceType
 * contract asks for, and it has no instance state.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using Avalonia.Controls.Win;
using Avalonia.Controls.Win.WebView2.Interop;

/// <summary>
/// Lists fifteen interfaces, ICoreWebView2_15 down to ICoreWebView2, so a single cast to this type
/// exposes every version's surface at once. The attribute lets the runtime use this interface when
/// an object resolves casts dynamically. Each body throws UnreachableException, which reports a
/// path the program considers impossible rather than returning a default value.
/// </summary>
[DynamicInterfaceCastableImplementation]
internal interface ICoreWebView2Bridge3 : ICoreWebView2_15, ICoreWebView2_14, ICoreWebView2_13, ICoreWebView2_12, ICoreWebView2_11, ICoreWebView2_10, ICoreWebView2_9, ICoreWebView2_8, ICoreWebView2_7, ICoreWebView2_6, ICoreWebView2_5, ICoreWebView2_4, ICoreWebView2_3, ICoreWebView2_2, ICoreWebView2
{
    /// <summary>
    /// Returns a typed settings interface, so the marshaller wraps the result. Many later members
    /// instead return or take nint, which is a bare pointer-sized integer that no marshaller wraps
    /// or tracks.
    /// </summary>
    ICoreWebView2Settings GetSettings()
    {
        throw new UnreachableException();
    }

    string GetSource13()
    {
        throw new UnreachableException();
    }

    /// <summary>
    /// Takes the target as a plain string; no URI parsing or validation happens at this layer.
    /// </summary>
    void Navigate13(string uri)
    {
        throw new UnreachableException();
    }

    /// <summary>
    /// The HTML is passed as a string value rather than a URI, so this is the member for content
    /// that has no address of its own.
    /// </summary>
    void NavigateToString(string htmlContent)
    {
        throw new UnreachableException();
    }

    /// <summary>
    /// The typed handler parameter means the marshaller converts the managed handler; the token
    /// written to the out parameter is the only value RemoveNavigationStarting accepts to undo this
    /// registration.
    /// </summary>
    void AddNavigationStarting(ICoreWebView2NavigationStartingEventHandler eventHandler, out EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void RemoveNavigationStarting(EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    /// <summary>
    /// The handler arrives as nint, so its lifetime is left to whoever produced the pointer;
    /// nothing here adds or releases a reference.
    /// </summary>
    void AddContentLoading(nint eventHandler, out EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void RemoveContentLoading(EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void AddSourceChanged(nint eventHandler, out EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void RemoveSourceChanged(EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void AddHistoryChanged(nint eventHandler, out EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void RemoveHistoryChanged(EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void AddNavigationCompleted(ICoreWebView2NavigationCompletedEventHandler eventHandler, out EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void RemoveNavigationCompleted(EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void AddFrameNavigationStarting(nint eventHandler, out EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void RemoveFrameNavigationStarting(EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void AddFrameNavigationCompleted(nint eventHandler, out EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void RemoveFrameNavigationCompleted(EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void AddScriptDialogOpening(nint eventHandler, out EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void RemoveScriptDialogOpening(EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void AddPermissionRequested(nint eventHandler, out EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void RemovePermissionRequested(EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void AddProcessFailed(ICoreWebView2ProcessFailedEventHandler eventHandler, out EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void RemoveProcessFailed(EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    /// <summary>
    /// Unlike the event pairs, the remove counterpart below takes a string id rather than an
    /// EventRegistrationToken, and this add reports through a completion handler instead of an out
    /// token.
    /// </summary>
    void AddScriptToExecuteOnDocumentCreated11(string javaScript, ICoreWebView2AddScriptToExecuteOnDocumentCreatedCompletedHandler handler)
    {
        throw new UnreachableException();
    }

    void RemoveScriptToExecuteOnDocumentCreated11(string id)
    {
        throw new UnreachableException();
    }

    void ExecuteScript13(string javaScript, ICoreWebView2ExecuteScriptCompletedHandler handler)
    {
        throw new UnreachableException();
    }

    /// <summary>
    /// imageFormat is a plain int and the handler a raw nint, so no enum range check or handler
    /// marshalling happens here; only the stream parameter is a typed COM interface.
    /// </summary>
    void CapturePreview13(int imageFormat, System.Runtime.InteropServices.ComTypes.IStream imageStream, nint handler)
    {
        throw new UnreachableException();
    }

    void Reload13()
    {
        throw new UnreachableException();
    }

    void PostWebMessageAsJson13(string webMessageAsJson)
    {
        throw new UnreachableException();
    }

    void PostWebMessageAsString13(string webMessageAsString)
    {
        throw new UnreachableException();
    }

    void AddWebMessageReceived(ICoreWebView2WebMessageReceivedEventHandler handler, out EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void RemoveWebMessageReceived(EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void CallDevToolsProtocolMethod13(string methodName, string parametersAsJson, nint handler)
    {
        throw new UnreachableException();
    }

    /// <summary>
    /// Returns an unsigned 32-bit id, so a caller storing it in int must allow for values above
    /// int.MaxValue.
    /// </summary>
    uint BrowserProcessId()
    {
        throw new UnreachableException();
    }

    /// <summary>
    /// Returns int rather than bool, as do CanGoForward, BrowserStatus, IsSuspended, IsMuted,
    /// IsDocumentPlayingAudio and IsDefaultDownloadDialogOpen; no bool conversion happens at this
    /// layer.
    /// </summary>
    int CanGoBack()
    {
        throw new UnreachableException();
    }

    int CanGoForward()
    {
        throw new UnreachableException();
    }

    void GoBack13()
    {
        throw new UnreachableException();
    }

    void GoForward13()
    {
        throw new UnreachableException();
    }

    /// <summary>
    /// Takes the event name as a string and returns a bare nint, so no typed receiver object is
    /// created here.
    /// </summary>
    nint GetDevToolsProtocolEventReceiver13(string eventName)
    {
        throw new UnreachableException();
    }

    void Stop13()
    {
        throw new UnreachableException();
    }

    void AddNewWindowRequested(ICoreWebView2NewWindowRequestedEventHandler eventHandler, out EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void RemoveNewWindowRequested(EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void AddDocumentTitleChanged(nint eventHandler, out EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void RemoveDocumentTitleChanged(EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    string DocumentTitle()
    {
        throw new UnreachableException();
    }

    /// <summary>
    /// The object to expose is a raw nint, so no managed-to-COM conversion is applied to it by this
    /// signature.
    /// </summary>
    void AddHostObjectToScript12(string name, nint @object)
    {
        throw new UnreachableException();
    }

    void RemoveHostObjectFromScript12(string name)
    {
        throw new UnreachableException();
    }

    void OpenDevToolsWindow13()
    {
        throw new UnreachableException();
    }

    void AddContextMenuRequested(nint eventHandler, out EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void RemoveContextMenuRequested(EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    int BrowserStatus()
    {
        throw new UnreachableException();
    }

    void AddWebResourceRequested(ICoreWebView2WebResourceRequestedEventHandler eventHandler, out EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void RemoveWebResourceRequested(EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    /// <summary>
    /// Returns int rather than void, unlike most other members that register something here.
    /// </summary>
    int AddWebResourceRequestedFilter(string uri, int resourceContext)
    {
        throw new UnreachableException();
    }

    int IsResourceRequestAllowed(string uri, int resourceContext)
    {
        throw new UnreachableException();
    }

    void AddDownloadStarting(nint eventHandler, out EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void RemoveDownloadStarting(EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void AddServerCertificateRequested(nint eventHandler, out EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void RemoveServerCertificateRequested(EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void RequestHandled(nint Request)
    {
        throw new UnreachableException();
    }

    /// <summary>
    /// This pair is separate from AddBrowserProcessExited and RemoveBrowserProcessExited further
    /// down; each Remove must receive the token from its own Add, not from the other pair.
    /// </summary>
    void AddBrowserProcessExitedHandler(nint eventHandler, out EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void RemoveBrowserProcessExitedHandler(EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    /// <summary>
    /// CookieManager and Environment2 return typed interfaces, so their results are wrapped by the
    /// marshaller rather than handed back as raw pointers.
    /// </summary>
    ICoreWebView2CookieManager CookieManager()
    {
        throw new UnreachableException();
    }

    ICoreWebView2Environment Environment2()
    {
        throw new UnreachableException();
    }

    /// <summary>
    /// TrySuspend, Resume6 and IsSuspended form a group; TrySuspend reports through a raw nint
    /// handler rather than a typed one.
    /// </summary>
    void TrySuspend(nint handler)
    {
        throw new UnreachableException();
    }

    void Resume6()
    {
        throw new UnreachableException();
    }

    int IsSuspended()
    {
        throw new UnreachableException();
    }

    /// <summary>
    /// accessKind is an int, so any value reaches this member unchecked;
    /// ClearVirtualHostNameToFolderMapping11 takes only the host name.
    /// </summary>
    void SetVirtualHostNameToFolderMapping11(string hostName, string folderPath, int accessKind)
    {
        throw new UnreachableException();
    }

    void ClearVirtualHostNameToFolderMapping11(string hostName)
    {
        throw new UnreachableException();
    }

    void AddFrameCreated(nint eventHandler, out EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void RemoveFrameCreated(EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void AddWebResourceResponseReceived(nint eventHandler, out EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void RemoveWebResourceResponseReceived(EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void AddIsDocumentPlayingAudioChanged(nint eventHandler, out EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void RemoveIsDocumentPlayingAudioChanged(EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void OpenTaskManagerWindow()
    {
        throw new UnreachableException();
    }

    /// <summary>
    /// The output file path is a string, while both the print settings and the completion handler
    /// are raw nint values.
    /// </summary>
    void PrintToPdf(string ResultFilePath, nint printSettings, nint handler)
    {
        throw new UnreachableException();
    }

    void AddBrowserProcessExited(nint eventHandler, out EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void RemoveBrowserProcessExited(EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    int IsMuted()
    {
        throw new UnreachableException();
    }

    /// <summary>
    /// Takes int to match IsMuted, which also returns int, so both directions use the same integer
    /// form.
    /// </summary>
    void SetIsMuted(int value)
    {
        throw new UnreachableException();
    }

    void AddIsMutedChanged(nint eventHandler, out EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void RemoveIsMutedChanged(EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    int IsDocumentPlayingAudio()
    {
        throw new UnreachableException();
    }

    void AddFaviconChanged(nint handler, out EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void RemoveFaviconChanged(EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    /// <summary>
    /// Returns int, not a floating-point factor, and no setter for it appears among these members.
    /// </summary>
    int ZoomFactor()
    {
        throw new UnreachableException();
    }

    void OpenDefaultDownloadDialog3()
    {
        throw new UnreachableException();
    }

    void CloseDefaultDownloadDialog3()
    {
        throw new UnreachableException();
    }

    int IsDefaultDownloadDialogOpen()
    {
        throw new UnreachableException();
    }

    /// <summary>
    /// Only a setter appears here; no matching getter for the memory usage target is declared.
    /// </summary>
    void SetMemoryUsageTarget(int value)
    {
        throw new UnreachableException();
    }

    /// <summary>
    /// tagPOINT is returned and, in SetContextMenuPosition, passed by value, so callers get and
    /// give a copy of the struct.
    /// </summary>
    tagPOINT ContextMenuPosition()
    {
        throw new UnreachableException();
    }

    void SetContextMenuPosition(tagPOINT value)
    {
        throw new UnreachableException();
    }

    void AddMoveFocusRequested(nint eventHandler, out EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void RemoveMoveFocusRequested(EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    /// <summary>
    /// The session id comes first, before the method name and JSON parameters, unlike
    /// CallDevToolsProtocolMethod13, which has no session argument.
    /// </summary>
    void CallDevToolsProtocolMethodForSession5(string sessionId, string methodName, string parametersAsJson, nint handler)
    {
        throw new UnreachableException();
    }

    void AddServiceWorkerRegistered(nint eventHandler, out EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void RemoveServiceWorkerRegistered(EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void AddProcessInfoChanged(nint eventHandler, out EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void RemoveProcessInfoChanged(EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    string ProfileName()
    {
        throw new UnreachableException();
    }

    /// <summary>
    /// Returns the window handle as nint, the platform's pointer-sized integer, with no wrapper
    /// type.
    /// </summary>
    nint ParentWindowHandle()
    {
        throw new UnreachableException();
    }

    void AddBrowserWindowOpened(nint eventHandler, out EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    void RemoveBrowserWindowOpened(EventRegistrationToken token)
    {
        throw new UnreachableException();
    }

    /// <summary>
    /// Takes only a raw nint handler; unlike PrintToPdf it receives neither a path nor settings.
    /// </summary>
    void Print(nint handler)
    {
        throw new UnreachableException();
    }
}

/// <summary>
/// Implements IIUnknownInterfaceType with static members only, so the contract's static
/// requirements are met without any instance. Iid is built from 16 bytes through Guid's byte-array
/// constructor, which reads the first three GUID fields in little-endian order. Because of that,
/// the byte order here need not match the GUID's usual text form for those fields.
/// </summary>
internal class ComUnknownMarshaller: IIUnknownInterfaceType
{
    /// <inheritdoc/>
    public static unsafe void** ManagedVirtualMethodTable 
    {
        // The property is unsafe because its type is void**; reading it needs an unsafe context,
        // though it performs no pointer arithmetic.
        get
        {
            
            // Returning null means this type supplies no managed virtual method table. Any
            // consumer of the contract must handle that case and not dereference the pointer.
            return null;
        }
    }
    /// <inheritdoc/>
    public static Guid Iid { get; } = new Guid([0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46]);
}
