using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;

namespace Meldanix.Scanning.Interop
{
    /// <summary>
    /// Represents a global memory handle that is guaranteed to be released by the
    /// runtime.
    /// </summary>
    /// <typeparam name="T">
    /// The value type of the handle.
    /// </typeparam>
    /// <remarks>
    /// <para>
    /// The handle is released when the global safe handle is disposed of.
    /// </para>
    /// <para>
    /// Instances are immutable.
    /// </para>
    /// </remarks>
    public class GlobalSafeHandle<T> : SafeHandle
    {
        private readonly IntPtr globalHandle;

        /// <summary>
        /// Stores the locked pointer, not the handle given; a zero handle stays zero, which
        /// IsInvalid reports as invalid.
        /// </summary>
        public GlobalSafeHandle(IntPtr handle) : base(IntPtr.Zero, ownsHandle: true)
        {
            globalHandle = handle;
            this.handle = Kernel32.NativeMethods.GlobalLock(handle);
        }

        /// <summary>
        /// Gets the typed value stored in the memory handle.
        /// </summary>
        public T Value
        {
            get
            {
                if (IsInvalid || IsClosed)
                {
                    throw new InvalidOperationException(
                        "The handle is invalid or closed.");
                }
                // Copies the value out of native memory on each read, so changes to the returned
                // value do not reach the memory.
                return Marshal.PtrToStructure<T>(handle);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the handle references an invalid handle value.
        /// </summary>
        public override bool IsInvalid => handle == IntPtr.Zero;

        /// <summary>
        /// Gets the size of the structure originally passed to the global memory handle.
        /// </summary>
        public int Size => Marshal.SizeOf<T>();

        /// <summary>
        /// When overridden in a derived class, executes the code required to free the
        /// handle.
        /// </summary>
        [PrePrepareMethod]
        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.MayFail)]
        protected override bool ReleaseHandle()
        {
            // Unlock and free the global memory handle.
            Kernel32.NativeMethods.GlobalUnlock(globalHandle);
            // Memory from AllocHGlobal is released with FreeHGlobal.
            Marshal.FreeHGlobal(globalHandle);
            SetHandleAsInvalid();
            // Returning true reports the release as successful to the runtime.
            return true;
        }
    }

    /// <summary>
    /// Provides a factory method for creating a new global safe handle.
    /// </summary>
    public static class GlobalSafeHandle
    {
        /// <summary>
        /// Creates a new global safe handle of the specified type from an existing
        /// type value.
        /// </summary>
        /// <typeparam name="T">
        /// The type of value to allocate to the global memory handle.
        /// </typeparam>
        /// <param name="value">
        /// The value to allocate to the global memory handle.
        /// </param>
        /// <returns>
        /// The new global safe handle or a <c>null</c> handle if <paramref name="value"/>
        /// is a <c>null</c> value.
        /// </returns>
        /// <exception cref="OutOfMemoryException">
        /// There is not enough memory to allocate the structure.
        /// </exception>
        public static GlobalSafeHandle<T> Allocate<T>(T value)
        {
            if (value == null)
            {
                // A null value gives a handle whose IsInvalid is true, so reading Value throws
                // instead of returning null.
                return new GlobalSafeHandle<T>(IntPtr.Zero);
            }
            // The size is taken from the runtime value, so it matches what StructureToPtr writes.
            var size = Marshal.SizeOf<T>(value);
            var handle = Marshal.AllocHGlobal(size);
            // fDeleteOld is false because the block is newly allocated and holds no previous
            // structure.
            Marshal.StructureToPtr(value, handle, fDeleteOld: false);
            return new GlobalSafeHandle<T>(handle);
        }
    }
}
