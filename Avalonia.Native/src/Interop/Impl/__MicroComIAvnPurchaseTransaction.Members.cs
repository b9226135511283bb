using System;
using System.Runtime.InteropServices;
using MicroCom.Runtime;

namespace Avalonia.Native.Interop.Impl
{
    internal unsafe partial class __MicroComIAvnPurchaseTransactionProxy
    {
        /// <summary>
        /// Calls a string getter slot; the string comes back with a reference the proxy takes over.
        /// </summary>
        private IAvnString GetString(int slot, string name)
        {
            void* ppv = null;
            var hr = ((delegate* unmanaged[Stdcall]<void*, void**, int>)(*PPV)[base.VTableSize + slot])(PPV, &ppv);
            if (hr != 0)
                throw new COMException(name + " failed", hr);
            return MicroComRuntime.CreateProxyOrNullFor<IAvnString>(ppv, true);
        }

        public IAvnString ProductID => GetString(0, "GetProductID");

        public IAvnString TransactionID => GetString(1, "GetTransactionID");

        public IAvnString Error => GetString(2, "GetError");

        public AvnPaymentTransactionState State =>
            ((delegate* unmanaged[Stdcall]<void*, AvnPaymentTransactionState>)(*PPV)[base.VTableSize + 3])(PPV);
    }

    internal unsafe partial class __MicroComIAvnPurchaseTransactionVTable
    {
        public __MicroComIAvnPurchaseTransactionVTable()
        {
            AddMethod((delegate* unmanaged[Stdcall]<void*, void**, int>)&GetProductID);
            AddMethod((delegate* unmanaged[Stdcall]<void*, void**, int>)&GetTransactionID);
            AddMethod((delegate* unmanaged[Stdcall]<void*, void**, int>)&GetError);
            AddMethod((delegate* unmanaged[Stdcall]<void*, AvnPaymentTransactionState>)&GetState);
        }
    }
}
