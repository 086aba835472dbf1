using System;
using System.Runtime.InteropServices;

namespace Meldanix.Scanning.Interop
{
    using static User32.NativeMethods;

    /// <summary>
    /// Word helpers for splitting packed 32-bit message values such as the result of GetMessagePos.
    /// </summary>
    public static class User32
    {
        /// <summary>
        /// Make a 'word'.
        /// </summary>
        /// <param name="lowByte">The low byte.</param>
        /// <param name="highByte">The high byte.</param>
        public static ushort MAKEWORD(Byte lowByte, Byte highByte)
        {
            // Example: low 0x34 and high 0x12 give 0x1234.
            return (ushort)(lowByte + (highByte << 8));
        }

        /// <summary>
        /// Retrieves the high-order word from the specified 32-bit value.
        /// </summary>
        /// <param name="ptr">The 32-bit integer value to be converted.</param>
        public static int HIWORD(IntPtr ptr)
        {
            // ToInt32 throws on a 64-bit process when the pointer value does not fit in 32 bits.
            return ptr.ToInt32() >> 16 & 0xFFFF;
        }

        /// <summary>
        /// Retrieves the low-order word from the specified value.
        /// </summary>
        /// <param name="ptr">The value to be converted.</param>
        public static int LOWORD(IntPtr ptr)
        {
            return ptr.ToInt32() & 0xFFFF;
        }

        /// <summary>
        /// Signs the specified n.
        /// </summary>
        /// <param name="n">The n.</param>
        public static short SignedLOWORD(Int32 n)
        {
            // The cast keeps the sign of the low 16 bits, so 0xFFFF becomes -1, which matters for
            // screen coordinates left of or above the origin.
            return (short)(n & 0xFFFF);
        }

        /// <summary>
        /// Signs the specified n.
        /// </summary>
        /// <param name="n">The n.</param>
        public static short SignedHIWORD(Int32 n)
        {
            // Example: 0xFFFE0005 gives -2 for the high word.
            return (short)(n >> 16 & 0xFFFF);
        }

        /// <summary>
        /// Both functions report on the last message taken by GetMessage on the calling thread.
        /// </summary>
        public static class NativeMethods
        {
            /// <summary>
            /// Retrieves the cursor position for the last message retrieved by the GetMessage function.
            /// The cursor position is a screen coordinate.
            /// </summary>
            /// <returns>
            /// Returns a long value representing the (x,y) position of the cursor. 
            /// </returns>
            [DllImport("user32.dll", EntryPoint = "GetMessagePos", SetLastError = true)]
            public static extern int GetMessagePos();
            
            /// <summary>
            /// Retrieves the message time for the last message retrieved by the GetMessage function.
            /// The time is a long integer that specifies the elapsed time, in milliseconds,
            /// since the system was started.
            /// </summary>
            /// <returns>
            /// Returns a long value representing the message time for the last message retrieved by the GetMessage function.
            /// </returns>
            [DllImport("user32.dll", EntryPoint = "GetMessageTime", SetLastError = true)]
            public static extern int GetMessageTime();
        }

    }

}
