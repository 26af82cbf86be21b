/*
 * Exposes a COM array of export results. The getter's MarshalAs attribute turns it into a
 * SAFEARRAY of IDispatch pointers, so late-bound clients can walk each BRIDATOExport in it.
 */
using System;
using System.Runtime.InteropServices;

namespace NordaVex.Meg
{
    /// <summary>
    /// Interface des informations d'export de GI
    /// </summary>
    [Guid("265C9369-61C1-41FC-B3D1-D94278D8F1F8")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDExports 
    {
        BRIDATOExport[] export
        {
            [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_DISPATCH, SafeArrayUserDefinedSubType = typeof(BRIDATOExport))]
            get;
        }
    }
}
