/*
 * Wraps a native IAvnPurchaseTransaction pointer in a managed proxy. When the module loads, it
 * registers the interface GUID with a factory that builds such a proxy from a pointer and an
 * ownership flag.
 */
#nullable enable
#pragma warning disable CS0465, CS0169, CS0618
namespace Avalonia.Native.Interop.Impl
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Runtime.CompilerServices;
    using global::System.Runtime.InteropServices;
    using global::System.Text;
    using global::MicroCom.Runtime;

    internal unsafe partial class __MicroComIAvnPurchaseTransactionProxy : MicroComProxyBase, IAvnPurchaseTransaction
    {
        [ModuleInitializer]
        internal static void __MicroComModuleInit()
        {
            MicroComRuntime.Register(typeof(IAvnPurchaseTransaction), new Guid("8c8b1c6f-1174-4b52-80b0-00f96cbf3d9d"), (nint p, bool owns) => new __MicroComIAvnPurchaseTransactionProxy(p, owns));
        }

        protected __MicroComIAvnPurchaseTransactionProxy(nint nativePointer, bool ownsHandle) : base(nativePointer, ownsHandle)
        {
        }

        /// <summary>
        /// Adds four slots to the base table size, one for each of the four entries the purchase
        /// transaction callback table in this document defines.
        /// </summary>
        protected override int VTableSize => base.VTableSize + 4;
    }
}

#nullable restore
