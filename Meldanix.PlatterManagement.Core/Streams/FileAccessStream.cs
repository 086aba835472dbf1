/*
 * Wraps one native file handle as a Stream and owns it. Every member that touches the file goes
 * through Handle, which throws ObjectDisposedException once Dispose has zeroed the field. Length,
 * Position and Seek call the PM_OF_ native functions directly, and reading and writing are left to
 * the derived classes. Dispose closes the handle at most once, whether it runs from user code or
 * from the finalizer.
 */
using System;
using System.IO;

namespace Meldanix.PlatterManagement.Core.Streams
{
    /// <summary>
    /// A stream over a handle opened by one of the IOCalls open functions (PM_OpenFile_OB,
    /// PM_OpenDocFile_OB, ...). The stream owns the handle and closes it on Dispose.
    /// </summary>
    internal abstract class FileAccessStream : Stream, INamedStream
    {
        private IntPtr _pFile;
        private readonly string _fileName;

        protected FileAccessStream(IPMLogger logger, string fileName, IntPtr pFile)
        {
            // Rejecting a zero handle keeps zero free as the disposed marker that Handle, CanSeek
            // and Dispose test.
            if (pFile == IntPtr.Zero)
                throw new ArgumentException("The file handle is not open.", nameof(pFile));
            Logger = logger;
            _fileName = fileName;
            _pFile = pFile;
        }

        protected IPMLogger Logger { get; }

        /// <summary>
        /// The open native handle; throws once the stream is disposed.
        /// </summary>
        protected IntPtr Handle
        {
            get
            {
                if (_pFile == IntPtr.Zero)
                    throw new ObjectDisposedException(_fileName);
                return _pFile;
            }
        }

        public string GetFileName()
        {
            return _fileName;
        }

        public string Name
        {
            get { return _fileName; }
        }

        public override bool CanSeek
        {
            // Seeking is reported as available exactly while the handle is open.
            get { return _pFile != IntPtr.Zero; }
        }

        public override long Length
        {
            get { return IOCalls.PM_OF_FileLength(Handle); }
        }

        public override long Position
        {
            get { return IOCalls.PM_OF_FileTell(Handle); }
            set { Seek(value, SeekOrigin.Begin); }
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            // The cast relies on SeekOrigin's values (Begin 0, Current 1, End 2) being the origin
            // codes the native seek takes; a negative result means the move failed.
            long position = IOCalls.PM_OF_FileSeek(Handle, offset, (int)origin);
            if (position < 0)
                throw new PlatterManagementException(string.Format("Could not seek in file '{0}'", _fileName));
            return position;
        }

        /// <summary>
        /// This class keeps no buffer of its own, so there is nothing to push out here.
        /// </summary>
        public override void Flush()
        {
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        protected override void Dispose(bool disposing)
        {
            if (_pFile != IntPtr.Zero)
            {
                int result = IOCalls.PM_OF_FileClose(_pFile);
                // The field is cleared even when the close fails, so a second Dispose or the
                // finalizer never closes the same handle again.
                _pFile = IntPtr.Zero;
                // Errors are logged only on an explicit Dispose; on the finalizer path the logger
                // may already have been finalized.
                if (result != 0 && disposing && Logger != null)
                {
                    Logger.SetData(_fileName, true);
                    Logger.LogError("Closing file FAILED: {0}", result);
                }
            }
            base.Dispose(disposing);
        }

        ~FileAccessStream()
        {
            // Releases the native handle if the stream was never disposed.
            Dispose(false);
        }
    }
}
