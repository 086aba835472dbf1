/*
 * Reads a list of streams as if they were one. Read takes bytes from the current stream until that
 * stream returns zero, then moves on to the next, and reports zero only after the last stream is
 * used up. Position counts the bytes returned so far, while seeking, length and writing are
 * refused. On dispose, WrappingStreamOptions decides whether the inner streams are closed and
 * supplies a callback to run.
 */
using System;
using System.IO;

namespace Meldanix.ServiceModel.Streaming
{
    /// <summary>
    /// A read-only, forward-only stream that reads its streams one after the other.
    /// </summary>
    public class ConcatenatingReadStream : Stream
    {
        private readonly WrappingStreamOptions _options;
        /// <summary>
        /// Null once disposed; CanRead and Read test it to detect disposal.
        /// </summary>
        private Stream[] _streams;
        /// <summary>
        /// Index of the stream being read now. It only moves forward, so a finished stream is never
        /// read again.
        /// </summary>
        private int _current;
        private long _position;

        public ConcatenatingReadStream(Stream[] streams, WrappingStreamOptions options = null)
        {
            _streams = streams ?? throw new ArgumentNullException(nameof(streams));
            _options = options ?? new WrappingStreamOptions();
        }

        public override bool CanRead => _streams != null;

        public override bool CanSeek => false;

        public override bool CanWrite => false;

        public override long Length => throw new NotSupportedException();

        public override long Position
        {
            get => _position;
            set => throw new NotSupportedException();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (_streams == null)
                throw new ObjectDisposedException(GetType().Name);

            // A stream that gives nothing is at its end: the next one is read.
            while (_current < _streams.Length)
            {
                int read = _streams[_current].Read(buffer, offset, count);
                // A zero-byte request returns at once without moving on, so asking for nothing
                // never skips a stream. For example, streams of 3 and 2 bytes read with count 8
                // return 3, then 2, then 0.
                if (read > 0 || count == 0)
                {
                    _position += read;
                    return read;
                }
                _current++;
            }
            return 0;
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

        public override void SetLength(long value) => throw new NotSupportedException();

        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (disposing && _streams != null)
            {
                Stream[] streams = _streams;
                // Clearing the field first means a second Dispose does nothing, so the inner
                // streams are closed and OnDisposed runs at most once.
                _streams = null;
                if (_options.CloseWrappedStream)
                {
                    foreach (Stream stream in streams)
                        stream?.Dispose();
                }
                _options.OnDisposed?.Invoke();
            }
            base.Dispose(disposing);
        }
    }
}
