/*
 * Wraps an existing stream and forwards reads, writes, seeks, length and position to it, adding a
 * disposed check to each of those members. Disposing the adaptor disposes the wrapped stream, so
 * the adaptor owns it. After that, those members throw ObjectDisposed, while the Can* capability
 * flags are still read straight from the inner stream.
 */
using System;
using System.IO;
using Meldanix.Unity.Extensions;

namespace Meldanix.Unity
{
    internal class PageDataStreamAdaptor : Stream
    {
        /// <summary>
        /// Set once by the constructor; the adaptor never replaces it.
        /// </summary>
        private readonly Stream _stream;

        public override bool CanRead => Stream.CanRead;

        public override bool CanSeek => Stream.CanSeek;

        public override bool CanTimeout => Stream.CanTimeout;

        public override bool CanWrite => Stream.CanWrite;

        public override long Length
        {
            get
            {
                if (IsDisposed) throw Exceptions.ObjectDisposed(this);
                return Stream.Length;
            }
        }

        public override long Position
        {
            get
            {
                if (IsDisposed) throw Exceptions.ObjectDisposed(this);
                return Stream.Position;
            }
            set
            {
                if (IsDisposed) throw Exceptions.ObjectDisposed(this);
                Stream.Position = value;
            }
        }

        /// <summary>
        /// Becomes true only after the inner stream's Dispose returns without throwing.
        /// </summary>
        private bool IsDisposed { get; set; }

        private Stream Stream => _stream;

        public PageDataStreamAdaptor(Stream stream)
        {
            _stream = stream;
        }

        #region Method Overrides

        /// <summary>
        /// Goes through the base Stream asynchronous pattern, which calls this class's Read, so the
        /// disposed check and argument checks there apply as well.
        /// </summary>
        public override IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback,
                                               object state)
        {
            if (IsDisposed) throw Exceptions.ObjectDisposed(this);
            return base.BeginRead(buffer, offset, count, callback, state);
        }

        public override IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback,
                                                object state)
        {
            if (IsDisposed) throw Exceptions.ObjectDisposed(this);
            return base.BeginWrite(buffer, offset, count, callback, state);
        }

        public override void Flush()
        {
            if (IsDisposed) throw Exceptions.ObjectDisposed(this);
            Stream.Flush();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Arguments are checked before the disposed state, so a null buffer reports an
            // argument error even on a disposed adaptor; a count of zero passes through to the
            // inner stream.
            if (buffer == null) throw ArgumentExceptions.ObjectNull("buffer");
            if (offset < 0) throw ArgumentExceptions.BelowMinimumRange("offset", offset, 0);
            if (count < 0) throw ArgumentExceptions.BelowMinimumRange("count", count, 0);
            if (IsDisposed) throw Exceptions.ObjectDisposed(this);
            return Stream.Read(buffer, offset, count);
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            if (IsDisposed) throw Exceptions.ObjectDisposed(this);
            return Stream.Seek(offset, origin);
        }

        public override void SetLength(long value)
        {
            if (IsDisposed) throw Exceptions.ObjectDisposed(this);
            Stream.SetLength(value);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (IsDisposed) throw Exceptions.ObjectDisposed(this);
            Stream.Write(buffer, offset, count);
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // A second Dispose returns early, so the inner stream is disposed once;
                // base.Dispose still runs from the finally block.
                if (IsDisposed) return;
                Stream.Dispose();
                IsDisposed = true;
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #endregion Method Overrides
    }
}
