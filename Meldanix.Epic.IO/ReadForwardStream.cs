/*
 * Base class for streams that are read only from front to back. Seeking, Length, Position,
 * SetLength and writing throw NotSupportedException, and Flush does nothing. CanRead turns false
 * after disposal, and derived classes supply the actual reads.
 */
using System;
using System.IO;

namespace Meldanix.Epic.IO
{
    internal abstract class ReadForwardStream : Stream
    {
        private bool _isDisposed;

        #region Supported
        /// <summary>
        /// Callers that check CanRead see false once Dispose has run.
        /// </summary>
        public override bool CanRead
        {
            get
            {
                return !_isDisposed;
            }
        }

        public override bool CanSeek
        {
            get
            {
                return false;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The length is unknown, so callers must keep reading until Read returns 0 instead of
        /// sizing a buffer in advance.
        /// </summary>
        public override long Length
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public override long Position
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Nothing is ever written, so there is nothing to flush, and an empty body lets generic
        /// stream code call Flush without failing.
        /// </summary>
        public override void Flush()
        {
        } 
        #endregion

        #region Unsupported
        public override void WriteByte(byte value)
        {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }
        #endregion

        /// <summary>
        /// The flag is set in the finally block, so even a failed base disposal is not retried on a
        /// later call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_isDisposed)
            {
                return;
            }
            try
            {
                base.Dispose(disposing);
            }
            catch
            {
            }
            finally
            {
                _isDisposed = true;
            }
        }
    }
}
