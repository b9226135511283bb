/*
 * Calls a native object through its function table and exposes the same table for managed
 * callbacks. The proxy wraps a native pointer and calls each method at an offset past the base
 * slots. The module initializer registers the proxy factory under the interface GUID, so the
 * runtime can wrap incoming pointers. String arguments go over as pinned, null-terminated UTF-8
 * bytes. The vtable class adds its function pointers in the same slot order the proxy reads, so
 * the two orders must stay in step.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using MicroCom.Runtime;

namespace Avalonia.Native.Interop.Impl
{
    internal unsafe class __MicroComIAvnStoreKitProxy : MicroComProxyBase, IAvnStoreKit
    {
        [global::System.Runtime.CompilerServices.ModuleInitializer]
        internal static void __MicroComModuleInit()
        {
            // Runs at module load, before any proxy is asked for; the owns flag goes to the base
            // constructor unchanged.
            MicroComRuntime.Register(typeof(IAvnStoreKit), new Guid("79decdf3-7262-4e82-92ad-a6949b4bacf7"),
                (p, owns) => new __MicroComIAvnStoreKitProxy(p, owns));
        }

        protected __MicroComIAvnStoreKitProxy(IntPtr nativePointer, bool ownsHandle) : base(nativePointer, ownsHandle)
        {
        }

        /// <summary>
        /// Eight slots follow the base ones, in the order of the vtable's methods.
        /// </summary>
        protected override int VTableSize => base.VTableSize + 8;

        /// <summary>
        /// The terminator is appended before encoding, so "ab" becomes bytes 61 62 00; a null
        /// string gives a null array, which fixed pins as a null pointer.
        /// </summary>
        private static byte[] Utf8(string s) => s == null ? null : Encoding.UTF8.GetBytes(s + "\0");

        public void RequestPurchase(string purchaseId)
        {
            // Slot 0 after the base slots; the pointer is valid only inside the fixed statement,
            // which lasts exactly the call.
            fixed (byte* p = Utf8(purchaseId))
                ((delegate* unmanaged[Stdcall]<void*, byte*, void>)(*PPV)[base.VTableSize + 0])(PPV, p);
        }

        public void RestoreCompletedTransactions() => ((delegate* unmanaged[Stdcall]<void*, void>)(*PPV)[base.VTableSize + 1])(PPV);

        public int IsAuthorizedForPayments() => ((delegate* unmanaged[Stdcall]<void*, int>)(*PPV)[base.VTableSize + 2])(PPV);

        public int RequestMicrophoneAccess() => ((delegate* unmanaged[Stdcall]<void*, int>)(*PPV)[base.VTableSize + 3])(PPV);

        public int RequestCameraAccess() => ((delegate* unmanaged[Stdcall]<void*, int>)(*PPV)[base.VTableSize + 4])(PPV);

        public IAvnString AppStoreReceiptURL
        {
            get
            {
                void* ppv = null;
                // The native side writes the result into ppv and returns a status code; any
                // nonzero code is thrown as COMException.
                var hr = ((delegate* unmanaged[Stdcall]<void*, void**, int>)(*PPV)[base.VTableSize + 5])(PPV, &ppv);
                if (hr != 0)
                    throw new COMException("GetAppStoreReceiptURL failed", hr);
                // Passing true hands the returned reference to the proxy; a null ppv gives null.
                return MicroComRuntime.CreateProxyOrNullFor<IAvnString>(ppv, true);
            }
        }

        public void SignInWithAppleID() => ((delegate* unmanaged[Stdcall]<void*, void>)(*PPV)[base.VTableSize + 6])(PPV);

        public int SignInWithBrowser(string url, string callbackScheme)
        {
            // Both strings stay pinned until the native call returns.
            fixed (byte* pUrl = Utf8(url))
            fixed (byte* pScheme = Utf8(callbackScheme))
                return ((delegate* unmanaged[Stdcall]<void*, byte*, byte*, int>)(*PPV)[base.VTableSize + 7])(PPV, pUrl, pScheme);
        }
    }

    internal unsafe partial class __MicroComIAvnStoreKitVTable
    {
        /// <summary>
        /// Entries are added as slots 0 to 7, matching the offsets the proxy indexes.
        /// </summary>
        public __MicroComIAvnStoreKitVTable()
        {
            AddMethod((delegate* unmanaged[Stdcall]<void*, byte*, void>)&RequestPurchase);
            AddMethod((delegate* unmanaged[Stdcall]<void*, void>)&RestoreCompletedTransactions);
            AddMethod((delegate* unmanaged[Stdcall]<void*, int>)&IsAuthorizedForPayments);
            AddMethod((delegate* unmanaged[Stdcall]<void*, int>)&RequestMicrophoneAccess);
            AddMethod((delegate* unmanaged[Stdcall]<void*, int>)&RequestCameraAccess);
            AddMethod((delegate* unmanaged[Stdcall]<void*, void**, int>)&GetAppStoreReceiptURL);
            AddMethod((delegate* unmanaged[Stdcall]<void*, void>)&SignInWithAppleID);
            AddMethod((delegate* unmanaged[Stdcall]<void*, byte*, byte*, int>)&SignInWithBrowser);
        }
    }
}
