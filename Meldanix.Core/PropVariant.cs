/*
 * Mirrors a 16-byte PROPVARIANT for interop: a type tag at offset 0 and one value slot at offset 8
 * shared by the pointer, byte and long fields.
 */
using System;
using System.Runtime.InteropServices;

namespace Meldanix.Core
{
    [StructLayout(LayoutKind.Explicit, Size = 16)] // Variant's are always 16 bytes
    internal struct PropVariant
    {
        [FieldOffset(0)]
        public short variantType;

        [FieldOffset(8)]
        public IntPtr pointerValue;

        [FieldOffset(8)]
        public byte byteValue;

        [FieldOffset(8)]
        public long longValue;

        /// <summary>
        /// Only strings are handled: they are copied to unmanaged memory that the caller must free
        /// with Marshal.FreeHGlobal. Other types leave the struct unchanged, and null throws.
        /// </summary>
        public void FromObject(object obj)
        {
            if (obj.GetType() == typeof(string))
            {
                variantType = (short)VarEnum.VT_LPWSTR;
                pointerValue = Marshal.StringToHGlobalUni((string)obj);
            }
        }
    };
}
