/*
 * Lets native code drive a managed IAvnStoreKit object. Every static entry point takes the native
 * object pointer, resolves the managed object through MicroComRuntime and forwards the call.
 * String arguments arrive as zero-terminated byte pointers and become managed strings, with a zero
 * pointer becoming null. Int-returning methods pass the managed result straight back, and only the
 * receipt URL getter uses an out pointer with an HRESULT-style return. Exceptions are caught at
 * every entry point and yield a default value or a status code instead of propagating.
 */
#pragma warning disable CS0465, CS0169, CS0618
namespace Avalonia.Native.Interop.Impl
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Runtime.CompilerServices;
    using global::System.Runtime.InteropServices;
    using global::System.Text;
    using global::MicroCom.Runtime;

    internal unsafe partial class __MicroComIAvnStoreKitVTable : MicroComVtblBase
    {
        /// <summary>
        /// Void entry point. The native caller gets no result and no indication of failure.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static void RequestPurchase(void* @this, byte* utf8String)
        {
            // Starts as null so the catch can report even when resolving the managed object
            // throws.
            IAvnStoreKit __managedThis = null;

            try
            {
                // The argument is checked for zero twice before conversion; for example, a pointer
                // of 0 makes the first test true and passes null. A nonzero pointer is read up to
                // its first zero byte by Marshal.PtrToStringAnsi.
                __managedThis = (IAvnStoreKit)global::MicroCom.Runtime.MicroComRuntime.GetObjectFromCcw(new global::System.IntPtr(@this)); __managedThis.RequestPurchase((((nuint)(nint)(utf8String)) == 0) ? null : ((global::System.IntPtr)utf8String == global::System.IntPtr.Zero ? null : global::System.Runtime.InteropServices.Marshal.PtrToStringAnsi(new global::System.IntPtr(utf8String))));
            }
            catch (Exception __exception__)
            {
                // The exception is handed to the runtime hook and the call then returns normally
                // to native code.
                global::MicroCom.Runtime.MicroComRuntime.UnhandledException(__managedThis, __exception__);
            }
        }

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate void RequestPurchaseDelegate(void* @this, byte* utf8String);

        /// <summary>
        /// Forwards a no-argument call. Exceptions are handled as in RequestPurchase.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static void RestoreCompletedTransactions(void* @this)
        {
            IAvnStoreKit __managedThis = null;

            try
            {
                __managedThis = (IAvnStoreKit)global::MicroCom.Runtime.MicroComRuntime.GetObjectFromCcw(new global::System.IntPtr(@this));
                __managedThis.RestoreCompletedTransactions();
            }
            catch (Exception __exception__)
            {
                global::MicroCom.Runtime.MicroComRuntime.UnhandledException(__managedThis, __exception__);
            }
        }

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate void RestoreCompletedTransactionsDelegate(void* @this);

        /// <summary>
        /// The int from the managed method is returned unchanged; its meaning is set by the
        /// IAvnStoreKit implementation.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static int IsAuthorizedForPayments(void* @this)
        {
            IAvnStoreKit __managedThis = null;

            try
            {
                __managedThis = (IAvnStoreKit)global::MicroCom.Runtime.MicroComRuntime.GetObjectFromCcw(new global::System.IntPtr(@this));
                var __result = __managedThis.IsAuthorizedForPayments();
                return __result;
            }
            catch (Exception __exception__)
            {
                // After the exception is reported, control falls through to the default return
                // below.
                global::MicroCom.Runtime.MicroComRuntime.UnhandledException(__managedThis, __exception__);
            }

            // Reached only after an exception, so native code receives 0, the same value a managed
            // result of 0 would give.
            return default;
        }

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int IsAuthorizedForPaymentsDelegate(void* @this);

        /// <summary>
        /// Same int pass-through pattern as IsAuthorizedForPayments; an exception likewise yields
        /// 0.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static int RequestMicrophoneAccess(void* @this)
        {
            IAvnStoreKit __managedThis = null;

            try
            {
                __managedThis = (IAvnStoreKit)global::MicroCom.Runtime.MicroComRuntime.GetObjectFromCcw(new global::System.IntPtr(@this));
                var __result = __managedThis.RequestMicrophoneAccess();
                return __result;
            }
            catch (Exception __exception__)
            {
                global::MicroCom.Runtime.MicroComRuntime.UnhandledException(__managedThis, __exception__);
            }

            return default;
        }

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int RequestMicrophoneAccessDelegate(void* @this);

        /// <summary>
        /// Same int pass-through pattern; an exception yields 0.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static int RequestCameraAccess(void* @this)
        {
            IAvnStoreKit __managedThis = null;

            try
            {
                __managedThis = (IAvnStoreKit)global::MicroCom.Runtime.MicroComRuntime.GetObjectFromCcw(new global::System.IntPtr(@this));
                var __result = __managedThis.RequestCameraAccess();
                return __result;
            }
            catch (Exception __exception__)
            {
                global::MicroCom.Runtime.MicroComRuntime.UnhandledException(__managedThis, __exception__);
            }

            return default;
        }

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int RequestCameraAccessDelegate(void* @this);

        /// <summary>
        /// The only entry point here that returns a status and delivers its value through an out
        /// pointer, in the same way as the purchase transaction string getters.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static int GetAppStoreReceiptURL(void* @this, void** ppv)
        {
            IAvnStoreKit __managedThis = null;

            try
            {
                __managedThis = (IAvnStoreKit)global::MicroCom.Runtime.MicroComRuntime.GetObjectFromCcw(new global::System.IntPtr(@this));
                // The property value is wrapped as an IAvnString native pointer and written to
                // *ppv before success is returned.
                var __result = __managedThis.AppStoreReceiptURL;
                *ppv = (void*)global::MicroCom.Runtime.MicroComRuntime.GetNativePointer<IAvnString>(__result, owned: true);
            }
            catch (global::System.Runtime.InteropServices.COMException __exception__)
            {
                // A COMException's own error code becomes the return value, and UnhandledException
                // is not called.
                return __exception__.ErrorCode;
            }
            catch (Exception __exception__)
            {
                global::MicroCom.Runtime.MicroComRuntime.UnhandledException(__managedThis, __exception__);
                // All other exceptions are reported and turned into a fixed negative code, so
                // native code can test for failure.
                return unchecked((int)0x80004005);
            }

            // Returns 0 only when *ppv was written without an exception.
            return default;
        }

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetAppStoreReceiptURLDelegate(void* @this, void** ppv);

        /// <summary>
        /// Void forwarder with no arguments; failures are reported only through UnhandledException.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static void SignInWithAppleID(void* @this)
        {
            IAvnStoreKit __managedThis = null;

            try
            {
                __managedThis = (IAvnStoreKit)global::MicroCom.Runtime.MicroComRuntime.GetObjectFromCcw(new global::System.IntPtr(@this));
                __managedThis.SignInWithAppleID();
            }
            catch (Exception __exception__)
            {
                global::MicroCom.Runtime.MicroComRuntime.UnhandledException(__managedThis, __exception__);
            }
        }

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate void SignInWithAppleIDDelegate(void* @this);

        /// <summary>
        /// Takes two independent string pointers, either of which may be zero, and returns the
        /// managed method's int result.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static int SignInWithBrowser(void* @this, byte* url, byte* callbackScheme)
        {
            IAvnStoreKit __managedThis = null;

            try
            {
                __managedThis = (IAvnStoreKit)global::MicroCom.Runtime.MicroComRuntime.GetObjectFromCcw(new global::System.IntPtr(@this));
                // Each pointer is converted separately. For example, a nonzero url with a zero
                // callbackScheme calls the managed method with a string and null.
                var __result = __managedThis.SignInWithBrowser((((nuint)(nint)(url)) == 0) ? null : ((global::System.IntPtr)url == global::System.IntPtr.Zero ? null : global::System.Runtime.InteropServices.Marshal.PtrToStringAnsi(new global::System.IntPtr(url))), (((nuint)(nint)(callbackScheme)) == 0) ? null : ((global::System.IntPtr)callbackScheme == global::System.IntPtr.Zero ? null : global::System.Runtime.InteropServices.Marshal.PtrToStringAnsi(new global::System.IntPtr(callbackScheme))));
                return __result;
            }
            catch (Exception __exception__)
            {
                global::MicroCom.Runtime.MicroComRuntime.UnhandledException(__managedThis, __exception__);
            }

            // Reached only after an exception is reported; native code then receives 0.
            return default;
        }

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int SignInWithBrowserDelegate(void* @this, byte* url, byte* callbackScheme);

        [ModuleInitializer]
        internal static void __MicroComModuleInit()
        {
            // Runs at module load and registers the table from CreateVTable under IAvnStoreKit, so
            // managed objects of that interface can be called from native code.
            MicroComRuntime.RegisterVTable(typeof(IAvnStoreKit), new __MicroComIAvnStoreKitVTable().CreateVTable());
        }
    }
}
