using System;
using System.Runtime.InteropServices;

namespace Meldanix.PlatterManagement.Core.Streams
{
    /// <summary>
    /// Reads up to count bytes of the managed source into buffer; returns the number read, 0 at
    /// the end and -1 on failure.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate int CoreStreamReadFunction(IntPtr buffer, int count);

    /// <summary>
    /// Moves the managed source; origin is 0 (begin), 1 (current) or 2 (end). Returns the new
    /// position, or -1 on failure.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate long CoreStreamSeekFunction(long offset, int origin);

    /// <summary>
    /// Returns the position of the managed source, or -1 on failure.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate long CoreStreamTellFunction();

    /// <summary>
    /// The callbacks through which the native encrypting and decrypting streams read the managed
    /// source stream (IOCalls.PM_OpenEncryptingStream, PM_OpenDecryptingStream2). The delegates
    /// must stay referenced while the native stream is open.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct CoreStreamFunctions
    {
        public CoreStreamReadFunction Read;
        public CoreStreamSeekFunction Seek;
        public CoreStreamTellFunction Tell;
    }
}
