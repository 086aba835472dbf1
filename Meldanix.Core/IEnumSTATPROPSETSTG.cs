/*
 * COM enumerator of property set descriptions, declared for interop.
 */
using System;
using System.Runtime.InteropServices;

namespace Meldanix.Core
{
    /// <summary>
    /// ComImport with this IID lets a COM object be cast to this interface.
    /// </summary>
    [ComImport, Guid("0000013B-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IEnumSTATPROPSETSTG
    {
        /// <summary>
        /// PreserveSig returns the HRESULT as a value instead of turning failure into an exception.
        /// </summary>
        [PreserveSig]
        Int64 Next(
            int celt,
            ref STATPROPSETSTG rgelt,
            ref Int64 pceltFetched);
        [PreserveSig]
        Int64 Skip(Int32 celt);
        [PreserveSig]
        Int64 Reset();
        [PreserveSig]
        Int64 Clone(ref IEnumSTATPROPSETSTG ppenum);
    }
}
