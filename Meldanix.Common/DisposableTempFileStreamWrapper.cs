using System.IO;

namespace Meldanix.Common
{
    /// <summary>
    /// Stream wrapper for a TempFile that ensures the Stream is closed and the file is deleted when this wrapper is Disposed.
    /// </summary>
    public class DisposableTempFileStreamWrapper : Stream
    {
        #region Private Variables

        private readonly string _filePath;
        private TempFileStorage.TempFile _tmpFile;
        private Stream _tmpStream;

        #endregion

        #region Constructor / Destructor

        /// <summary>
        /// Creates a wrapper stream around the temporary file and stream.
        /// </summary>
        /// <param name="tmpFile">The <see cref="TempFileStorage.TempFile"/> that this is wrapper around.</param>
        public DisposableTempFileStreamWrapper(TempFileStorage.TempFile tmpFile, bool isEncrypted)
        {
            Guard.VerifyArgumentNotNull(tmpFile, "tmpFile");
            Guard.VerifyArgumentNotNull(tmpFile.FilePath, "tmpFile.FilePath");

            _tmpFile = tmpFile;
            _filePath = tmpFile.FilePath;
            // The stream is opened once here and every Stream member forwards to it. After Dispose
            // it is null, so those members throw NullReferenceException.
            _tmpStream = tmpFile.GetStream(isEncrypted);
        }

        /// <summary>
        /// Called to do a cleanup of the wrapped temp file and stream when this has been garbage collected.
        /// </summary>
        ~DisposableTempFileStreamWrapper()
        {
            // Lets the temp file still be released if the caller never calls Dispose. Stream.Close
            // suppresses finalization after an explicit Dispose.
            Dispose(false);
        }

        #endregion

        #region Stream Methods

        /// <inheritdoc />
        public override bool CanRead
        {
            get { return _tmpStream.CanRead; }
        }

        /// <inheritdoc />
        public override bool CanSeek
        {
            get { return _tmpStream.CanSeek; }
        }

        /// <inheritdoc />
        public override bool CanWrite
        {
            get { return _tmpStream.CanWrite; }
        }

        /// <inheritdoc />
        public override long Length
        {
            get { return _tmpStream.Length; }
        }

        /// <inheritdoc />
        public override long Position
        {
            get { return _tmpStream.Position; }
            set { _tmpStream.Position = value; }
        }

        /// <inheritdoc />
        public override void Flush()
        {
            _tmpStream.Flush();
        }

        /// <inheritdoc />
        public override long Seek(long offset, SeekOrigin origin)
        {
            return _tmpStream.Seek(offset, origin);
        }

        /// <inheritdoc />
        public override void SetLength(long value)
        {
            _tmpStream.SetLength(value);
        }

        /// <inheritdoc />
        public override int Read(byte[] array, int offset, int count)
        {
            return _tmpStream.Read(array, offset, count);
        }

        /// <inheritdoc />
        public override void Write(byte[] array, int offset, int count)
        {
            _tmpStream.Write(array, offset, count);
        }

        /// <inheritdoc />
        public override int ReadByte()
        {
            return _tmpStream.ReadByte();
        }

        /// <inheritdoc />
        public override void WriteByte(byte value)
        {
            _tmpStream.WriteByte(value);
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // A null _tmpFile marks the wrapper as already disposed, which makes repeated Dispose
            // calls do nothing.
            if (_tmpFile == null)
            {
                return;
            }

            try
            {
                base.Dispose(disposing);

                // we don't need to keep a reference to the stream anymore, it maintains a reference to the temp file and may be preventing it from being disposed and getting deleted.
                if (_tmpStream != null)
                {
                    // The stream is closed before the temp file is disposed so its open handle
                    // does not keep the file from being deleted.
                    _tmpStream.Dispose();
                    _tmpStream = null;
                }
            }
            finally
            {
                // In finally so the temp file is disposed even when closing the stream throws.
                _tmpFile.Dispose();
                _tmpFile = null;
            }
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // In the tostring return the temp file full path
            if (_tmpFile != null)
            {
                // Only while not yet disposed; afterwards the base type name is returned.
                return _tmpFile.FilePath;
            }
            return base.ToString();
        }

        #endregion
    }
}
