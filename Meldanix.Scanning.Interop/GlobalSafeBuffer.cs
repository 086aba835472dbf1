using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Meldanix.Scanning.Interop
{
    using static Kernel32.NativeMethods;

    /// <summary>
    /// A SafeBuffer for memory allocated by GlobalAlloc
    /// </summary>
    /// <seealso cref="System.Runtime.InteropServices.SafeBuffer" />
    public sealed class GlobalSafeBuffer
        : SafeBuffer
    {
        private readonly IntPtr globalHandle;

        /// <summary>Initializes a new instance of the <see cref="GlobalSafeBuffer" /> class.</summary>
        /// <param name="numBytes">Size of the num bytes.</param>
        /// <exception cref="ArgumentOutOfRangeException">numBytes</exception>
        public GlobalSafeBuffer(int numBytes)
            : this(Marshal.AllocHGlobal(numBytes), numBytes)
        {
            // This check runs only after the chained constructor has allocated, so a negative size
            // reaches AllocHGlobal first.
            if (numBytes < 0)
                throw new ArgumentOutOfRangeException(nameof(numBytes));
        }
        /// <summary>Constructs a new <see cref="GlobalSafeBuffer" /> class with the given handle to memory allocated by GlobalAlloc.</summary>
        /// <param name="handle">The GlobalAlloc memory handle to be wrapped.</param>
        /// <param name="numBytes">The number of bytes of memory behind handle.</param>
        /// <param name="ownsHandle">
        /// Whether to control the lifetime of the <paramref name="handle" />,
        /// or to leave the memory be. Specify <c>true</c> to ensure the memory referred to by
        /// <paramref name="handle" /> gets freed; <c>false</c> otherwise.
        /// </param>
        /// <exception cref="ArgumentOutOfRangeException">numBytes</exception>
        public GlobalSafeBuffer(IntPtr handle, int numBytes, bool ownsHandle = true)
            :base(ownsHandle)
        {
            if (numBytes < 0)
                throw new ArgumentOutOfRangeException(nameof(numBytes));

            // The handle is replaced by the locked pointer, so the buffer addresses the memory
            // itself rather than the GlobalAlloc handle.
            globalHandle = handle;
            handle = GlobalLock(handle);

            SetHandle(handle);

            // Initialize sets the byte length that SafeBuffer checks reads and writes against.
            Initialize((ulong)numBytes);
        }

        /// <summary>Releases the <see cref="P:System.Runtime.InteropServices.SafeBuffer.Handle">handle</see> when overridden in a
        /// derived class.</summary>
        /// <returns><c>true</c> if the handle is released successfully; otherwise, in the event of a catastrophic failure, <c>false</c>.</returns>
        /// <remarks>
        /// In this case, <see cref="SafeHandle.IsInvalid">IsInvalid</see> still returns <c>false</c>.</remarks>
        [PrePrepareMethod]
        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.MayFail)]
        protected override bool ReleaseHandle()
        {
            // Unlock comes before free, and both act on the original GlobalAlloc handle.
            GlobalUnlock(globalHandle);
            Marshal.FreeHGlobal(globalHandle);
            
            // Marking the handle invalid stops a second release from freeing the same memory
            // again.
            SetHandleAsInvalid();

            return true;
        }
    }
}
