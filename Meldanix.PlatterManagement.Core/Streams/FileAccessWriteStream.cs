/*
 * Gives write-only Stream access to a native file handle owned by FileAccessStream, pinning the
 * caller's buffer and writing it through PM_OF_FileWrite.
 */
using System;
using System.IO;

namespace Meldanix.PlatterManagement.Core.Streams
{
    /// <summary>
    /// A write-only stream over an open native file handle.
    /// </summary>
    internal class FileAccessWriteStream : FileAccessStream
    {
        public FileAccessWriteStream(IPMLogger logger, string fileName, IntPtr pFile)
            : base(logger, fileName, pFile)
        {
        }

        public override bool CanRead
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        public override unsafe void Write(byte[] buffer, int offset, int count)
        {
            if (buffer == null)
                throw new ArgumentNullException(nameof(buffer));
            if (offset < 0 || count < 0 || offset + count > buffer.Length)
                throw new ArgumentOutOfRangeException(nameof(count));
            // A zero count returns before Handle is read, so the native file is never touched.
            if (count == 0)
                return;

            fixed (byte* p = buffer)
            {
                int written = IOCalls.PM_OF_FileWrite(Handle, p + offset, count);
                // Any result other than count, including a partial write, throws; the remaining
                // bytes are not retried.
                if (written != count)
                    throw new PlatterManagementException(string.Format("Could not write to file '{0}'", GetFileName()));
            }
        }
    }
}
