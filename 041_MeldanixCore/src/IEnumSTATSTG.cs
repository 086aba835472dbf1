using System;
using System.Runtime.InteropServices;

namespace Meldanix.Core
{
    /// <summary>
    /// The methods are declared in vtable order, so adding or reordering them breaks COM calls.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IEnumSTATSTG
    {
        [PreserveSig]
        Int64 Skip(Int32 celt);
        [PreserveSig]
        Int64 Reset();
        [PreserveSig]
        Int64 Clone(ref IEnumSTATSTG ss);
    }
}
