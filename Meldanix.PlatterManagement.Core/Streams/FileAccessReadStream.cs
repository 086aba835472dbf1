/*
 * Gives read-only Stream access to a native file handle owned by the FileAccessStream base. Read
 * pins the managed buffer and hands PM_OF_FileRead a pointer at offset, while FastRead passes an
 * unmanaged pointer straight through. Both send the native result through CheckRead, so a negative
 * count becomes an exception.
 */
using System;
using System.IO;

namespace Meldanix.PlatterManagement.Core.Streams
{
    /// <summary>
    /// A read-only stream over an open native file handle.
    /// </summary>
    internal class FileAccessReadStream : FileAccessStream, IFileAccessReadStream
    {
        public FileAccessReadStream(IPMLogger logger, string fileName, IntPtr pFile)
            : base(logger, fileName, pFile)
        {
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanWrite
        {
            get { return false; }
        }

        public override unsafe int Read(byte[] buffer, int offset, int count)
        {
            if (buffer == null)
                throw new ArgumentNullException(nameof(buffer));
            if (offset < 0 || count < 0 || offset + count > buffer.Length)
                throw new ArgumentOutOfRangeException(nameof(count));
            // A zero count returns before Handle is read, so it succeeds even after the stream is
            // disposed.
            if (count == 0)
                return 0;

            // fixed pins the array so the garbage collector cannot move it while native code
            // writes into it; p + offset is the first byte to fill.
            fixed (byte* p = buffer)
            {
                return CheckRead(IOCalls.PM_OF_FileRead(Handle, p + offset, count));
            }
        }

        /// <summary>
        /// Reads straight into unmanaged memory that holds at least count bytes.
        /// </summary>
        public unsafe int FastRead(IntPtr buffer, long count)
        {
            // count is narrowed to int for the native call, so callers must keep it within int
            // range.
            return CheckRead(IOCalls.PM_OF_FileRead(Handle, (byte*)buffer, (int)count));
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        private int CheckRead(int read)
        {
            // Zero passes through as end of file; only negative native results throw.
            if (read < 0)
                throw new PlatterManagementException(string.Format("Could not read from file '{0}'", GetFileName()));
            return read;
        }
    }
}
