/*
 * Lets native callers use a managed IAvnPurchaseTransaction. Each static entry point receives the
 * native object pointer, finds the managed object behind it, reads one property and hands the
 * value back. The three string getters write an IAvnString pointer through an out parameter and
 * return an HRESULT-style int, while GetState returns the state enum directly. Every entry point
 * catches exceptions. A COMException in a string getter becomes its return code; any other
 * exception goes to MicroComRuntime.UnhandledException. A module initializer registers the table
 * for the interface when the assembly loads.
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

    internal unsafe partial class __MicroComIAvnPurchaseTransactionVTable : MicroComVtblBase
    {
        /// <summary>
        /// Stdcall entry point that native code calls directly. It returns an int status and
        /// delivers the product ID string through ppv.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static global::System.Int32 GetProductID(void* @this, void** ppv)
        {
            // Set to null before the try block so the catch can still pass it to
            // UnhandledException when the lookup itself throws; in that case null is reported.
            IAvnPurchaseTransaction __managedThis = null;

            try
            {
                // Maps the native pointer back to the managed object it was created for; the cast
                // fails if that object does not implement IAvnPurchaseTransaction.
                __managedThis = (IAvnPurchaseTransaction)global::MicroCom.Runtime.MicroComRuntime.GetObjectFromCcw(new global::System.IntPtr(@this));
                var __result = __managedThis.ProductID;
                *ppv = (void*)global::MicroCom.Runtime.MicroComRuntime.GetNativePointer<IAvnString>(__result, owned: true);
            }
            catch (global::System.Runtime.InteropServices.COMException __exception__)
            {
                // Passes the exception's own error code back as the status, so the native side
                // sees the specific failure and UnhandledException is not called.
                return __exception__.ErrorCode;
            }
            catch (Exception __exception__)
            {
                global::MicroCom.Runtime.MicroComRuntime.UnhandledException(__managedThis, __exception__);
                // Any other exception yields a fixed code with the high bit set, so the int is
                // negative and native callers read it as failure.
                return unchecked((int)0x80004005);
            }

            // Returning 0 signals success, and *ppv has been written by this point.
            return default;
        }

        /// <summary>
        /// Delegate type with the same parameters as the entry point above and the stdcall
        /// convention.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate global::System.Int32 GetProductIDDelegate(void* @this, void** ppv);

        /// <summary>
        /// Same pattern as GetProductID, but returns the transaction ID string.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static global::System.Int32 GetTransactionID(void* @this, void** ppv)
        {
            IAvnPurchaseTransaction __managedThis = null;

            try
            {
                __managedThis = (IAvnPurchaseTransaction)global::MicroCom.Runtime.MicroComRuntime.GetObjectFromCcw(new global::System.IntPtr(@this));
                var __result = __managedThis.TransactionID;
                *ppv = (void*)global::MicroCom.Runtime.MicroComRuntime.GetNativePointer<IAvnString>(__result, owned: true);
            }
            catch (global::System.Runtime.InteropServices.COMException __exception__)
            {
                return __exception__.ErrorCode;
            }
            catch (Exception __exception__)
            {
                global::MicroCom.Runtime.MicroComRuntime.UnhandledException(__managedThis, __exception__);
                return unchecked((int)0x80004005);
            }

            return default;
        }

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate global::System.Int32 GetTransactionIDDelegate(void* @this, void** ppv);

        /// <summary>
        /// Same pattern again for the error string. A null Error is still passed to
        /// GetNativePointer.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static global::System.Int32 GetError(void* @this, void** ppv)
        {
            IAvnPurchaseTransaction __managedThis = null;

            try
            {
                __managedThis = (IAvnPurchaseTransaction)global::MicroCom.Runtime.MicroComRuntime.GetObjectFromCcw(new global::System.IntPtr(@this));
                var __result = __managedThis.Error;
                *ppv = (void*)global::MicroCom.Runtime.MicroComRuntime.GetNativePointer<IAvnString>(__result, owned: true);
            }
            catch (global::System.Runtime.InteropServices.COMException __exception__)
            {
                return __exception__.ErrorCode;
            }
            catch (Exception __exception__)
            {
                global::MicroCom.Runtime.MicroComRuntime.UnhandledException(__managedThis, __exception__);
                return unchecked((int)0x80004005);
            }

            return default;
        }

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate global::System.Int32 GetErrorDelegate(void* @this, void** ppv);

        /// <summary>
        /// Unlike the string getters, this returns the enum value itself, so there is no status
        /// channel for reporting failure.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static global::Avalonia.Native.Interop.AvnPaymentTransactionState GetState(void* @this)
        {
            IAvnPurchaseTransaction __managedThis = null;

            try
            {
                __managedThis = (IAvnPurchaseTransaction)global::MicroCom.Runtime.MicroComRuntime.GetObjectFromCcw(new global::System.IntPtr(@this));
                var __result = __managedThis.State;
                // On success the property value is returned unchanged to native code.
                return __result;
            }
            catch (Exception __exception__)
            {
                // There is no COMException branch here; every exception is reported the same way.
                global::MicroCom.Runtime.MicroComRuntime.UnhandledException(__managedThis, __exception__);
            }

            // Reached only after an exception and yields the enum's zero value, which native code
            // cannot tell apart from a real state of 0.
            return default;
        }

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate global::Avalonia.Native.Interop.AvnPaymentTransactionState GetStateDelegate(void* @this);

        [ModuleInitializer]
        internal static void __MicroComModuleInit()
        {
            // Runs at module load and registers the table built by CreateVTable under the
            // interface type.
            MicroComRuntime.RegisterVTable(typeof(IAvnPurchaseTransaction), new __MicroComIAvnPurchaseTransactionVTable().CreateVTable());
        }
    }
}
