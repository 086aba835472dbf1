/*
 * Declares a COM interop interface for creating, opening, deleting and enumerating property sets
 * by format id, along with the property specifier and property statistics structs it uses. Every
 * method carries PreserveSig, so each result comes back as the raw return value and is not turned
 * into an exception.
 */
using System;
using System.Runtime.InteropServices;

namespace Meldanix.Core
{
    [ComImport]
    [Guid("0000013A-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IPropertySetStorage
    {
        [PreserveSig]
        int Create([In][MarshalAs(UnmanagedType.Struct)] ref Guid rfmtid, [In] IntPtr pclsid, [In] uint grfFlags, [In] uint grfMode, ref IPropertyStorage propertyStorage);

        [PreserveSig]
        int Open([In][MarshalAs(UnmanagedType.Struct)] ref Guid rfmtid, [In] uint grfMode, out IPropertyStorage propertyStorage);

        [PreserveSig]
        int Delete([In][MarshalAs(UnmanagedType.Struct)] ref Guid rfmtid);

        [PreserveSig]
        long Enum([MarshalAs(UnmanagedType.Interface)] out IEnumSTATPROPSETSTG propSetStg);
    }

    [StructLayout(LayoutKind.Explicit, Size = 8, CharSet = CharSet.Unicode)]
    internal struct PropSpec
    {
        [FieldOffset(0)]
        public uint ulKind;

        [FieldOffset(4)]
        public IntPtr Name_Or_ID;
    }

    internal struct STATPROPSTG
    {
        /// <summary>
        /// The name is marshaled as a pointer to a null-terminated UTF-16 string.
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        public string lpwstrName;
        public uint propid;
        public ushort vt;
    }
}
