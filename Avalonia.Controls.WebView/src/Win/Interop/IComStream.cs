/*
 * Source-generated COM binding for the standard stream interface, which lets managed code read,
 * write, seek, copy and clone a native stream. PreserveSig on every method returns the raw HRESULT
 * instead of throwing, so each call's result has to be checked by the caller. Byte counts and new
 * positions come back through pointer or out parameters.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

namespace Avalonia.Controls.Win.Interop
{
    [GeneratedComInterface]
    [Guid("0000000c-0000-0000-C000-000000000046")]
    internal unsafe partial interface IComStream
    {
        /// <summary>
        /// pcbRead may report fewer bytes than cb were requested, for example at the end of the
        /// stream.
        /// </summary>
        [PreserveSig]
        int Read(byte* pv, uint cb, uint* pcbRead);

        [PreserveSig]
        int Write(byte* pv, uint cb, uint* pcbWritten);

        [PreserveSig]
        int Seek(long dlibMove, int dwOrigin, out ulong plibNewPosition);

        [PreserveSig]
        int SetSize(ulong libNewSize);

        [PreserveSig]
        int CopyTo(IComStream pstm, ulong cb, out ulong pcbRead, out ulong pcbWritten);

        [PreserveSig]
        int Commit(int grfCommitFlags);

        [PreserveSig]
        int Revert();

        [PreserveSig]
        int LockRegion(ulong libOffset, ulong cb, int dwLockType);

        [PreserveSig]
        int UnlockRegion(ulong libOffset, ulong cb, int dwLockType);

        [PreserveSig]
        int Stat(nint pstatstg /* STATSTG */, int grfStatFlag);

        [PreserveSig]
        int Clone(out IComStream ppstm);
    }
}
