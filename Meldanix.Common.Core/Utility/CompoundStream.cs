/*
 * Chains streams into one forward-only read: Read draws from the stream at _current until that
 * stream reports its end, then moves to the next, while _position counts the bytes handed out.
 * Streams may be added while reading is under way, and Dispose disposes every stream held.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Meldanix.Common.Core.Utility
{
    /// <summary>
    /// A read-only stream of several streams one after another: the first stream given, then each
    /// added stream, each read from its current position to its end. Disposing it disposes them all.
    /// </summary>
    public sealed class CompoundStream : Stream
    {
        /// <summary>
        /// Streams are read in list order, with the first stream always at index 0.
        /// </summary>
        private readonly List<Stream> _streams = new List<Stream>();
        /// <summary>
        /// The index of the stream being read; it only grows, so a stream that once returned 0 is
        /// not read again.
        /// </summary>
        private int _current;
        /// <summary>
        /// Bytes returned by this stream so far, counted from zero whatever the inner streams' own
        /// positions were.
        /// </summary>
        private long _position;

        public CompoundStream(Stream first)
        {
            // A null first stream throws here, from Add.
            Add(first);
        }

        public void Add(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }
            _streams.Add(stream);
        }

        /// <summary>
        /// The SHA-256 digest of the rest of the stream.
        /// </summary>
        public byte[] HashToSHA256()
        {
            // Reads to the end, so the stream is exhausted afterwards.
            return HashingUtility.HashToSHA256(this);
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Returns after the first stream that gives any bytes, so a call may return fewer than
            // count while later streams still hold data; for example, 10 bytes left in the current
            // stream and a count of 100 gives 10.
            while (_current < _streams.Count)
            {
                int read = _streams[_current].Read(buffer, offset, count);
                if (read > 0)
                {
                    _position += read;
                    return read;
                }
                // A read of 0 means this stream has ended, so the next one is tried in the same
                // call.
                _current++;
            }
            // Also reached after Dispose, which empties the list.
            return 0;
        }

        public override bool CanRead => true;

        public override bool CanSeek => false;

        public override bool CanWrite => false;

        public override long Length => throw new NotSupportedException();

        public override long Position
        {
            get { return _position; }
            set { throw new NotSupportedException(); }
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (Stream stream in _streams)
                {
                    stream.Dispose();
                }
                // With the list cleared, later Read calls return 0 instead of touching disposed
                // streams.
                _streams.Clear();
            }
            base.Dispose(disposing);
        }
    }
}
