using System;
using System.Runtime.InteropServices;
using FILETIME = System.Runtime.InteropServices.ComTypes.FILETIME;

namespace Meldanix.Core
{
    /// <summary>
    /// One property set of a structured storage file, as <see cref="IEnumSTATPROPSETSTG"/> returns it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct STATPROPSETSTG
    {
        public Guid fmtid;
        public Guid clsid;
        public uint grfFlags;
        public FILETIME mtime;
        public FILETIME ctime;
        public FILETIME atime;
        public uint dwOSVersion;
    }
}
