using System;
using System.Runtime.InteropServices;

namespace Meldanix.Core.FullText.IFilter
{
    /// <summary>
    /// Names a property by id or by string (propidl.h): ulKind 0 means lpwstr, 1 means propid.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct PROPSPEC
    {
        [FieldOffset(0)]
        public uint ulKind;
        [FieldOffset(4)]
        public uint propid;
        [FieldOffset(4)]
        public IntPtr lpwstr;
    }
}
