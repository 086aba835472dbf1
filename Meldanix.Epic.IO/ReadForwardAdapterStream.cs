/*
 * Forwards Read and ReadByte to a wrapped stream, throws ObjectDisposedException once disposed,
 * and disposes the wrapped stream exactly once.
 */
using Meldanix.Common;
using System;
using System.IO;

namespace Meldanix.Epic.IO
{
    internal abstract class ReadForwardAdapterStream<TStream> : ReadForwardStream
        where TStream : Stream
    {
        private readonly TStream _stream;
        private bool _isDisposed;

        internal ReadForwardAdapterStream(TStream stream)
        {
            Guard.VerifyArgumentNotNull(stream, "stream");
            _stream = stream;
        }

        /// <summary>
        /// Returns the inner stream's count unchanged, which is 0 at the end of the data.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            checkDisposed();
            return _stream.Read(buffer, offset, count);
        }

        public override int ReadByte()
        {
            checkDisposed();
            // Returns -1 at the end of the data, as the inner stream reports it.
            return _stream.ReadByte();
        }

        private void checkDisposed()
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }
        }

        /// <summary>
        /// Errors from the inner stream are ignored so that the base disposal always runs. The flag
        /// then makes later calls do nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_isDisposed)
            {
                return;
            }
            try
            {
                _stream.Dispose();
            }
            catch
            {
            }
            finally
            {
                base.Dispose(disposing);
            }
            _isDisposed = true;
        }
    }
}
