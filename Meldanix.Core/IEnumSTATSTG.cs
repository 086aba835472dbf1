/*
 * COM enumerator of storage element statistics, using the framework's STATSTG structure.
 */
using System;
using System.Runtime.InteropServices;

namespace Meldanix.Core
{
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("0000000d-0000-0000-C000-000000000046")]
    internal interface IEnumSTATSTG
    {
        /// <summary>
        /// SizeParamIndex = 0 sizes the marshaled array by celt, and PreserveSig leaves the HRESULT
        /// as the return value.
        /// </summary>
        [PreserveSig]
        Int32 Next(Int32 celt, [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] System.Runtime.InteropServices.ComTypes.STATSTG[] rgelt, out Int32 pceltFetched);
        [PreserveSig]
        Int64 Skip(Int32 celt);
        [PreserveSig]
        Int64 Reset();
        [PreserveSig]
        Int64 Clone(ref IEnumSTATSTG ss);
    }
}
