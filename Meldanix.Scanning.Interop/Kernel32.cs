using System;
using System.Runtime.InteropServices;

namespace Meldanix.Scanning.Interop
{
    /// <summary>
    /// The kernel32 calls the scanning interop uses.
    /// </summary>
    public static class Kernel32
    {
        public static class NativeMethods
        {
            /// <summary>
            /// Locks a global memory object and returns a pointer to its first byte.
            /// </summary>
            [DllImport("kernel32.dll", SetLastError = true)]
            public static extern IntPtr GlobalLock(IntPtr hMem);

            /// <summary>
            /// Decrements the lock count of a global memory object.
            /// </summary>
            [DllImport("kernel32.dll", SetLastError = true)]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool GlobalUnlock(IntPtr hMem);
        }
    }
}
