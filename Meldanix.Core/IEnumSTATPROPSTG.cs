/*
 * COM enumerator of property descriptions, declared for interop.
 */
using System;
using System.Runtime.InteropServices;

namespace Meldanix.Core
{
    [Guid("00000139-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IEnumSTATPROPSTG
    {
        /// <summary>
        /// SizeConst = 1 marshals a one-element array, so each call fetches at most one entry.
        /// </summary>
        [PreserveSig]
        Int64 Next(
            [In] UInt32 celt,
            [Out, MarshalAs(UnmanagedType.LPArray, SizeConst = 1)] STATPROPSTG[] rgelt,
            out UInt32 pceltFetched);
    }
}
