using System;
using System.Collections.Generic;
using System.IO;

namespace Meldanix.Common
{
    /// <summary>
    /// A readable, writable and seekable stream held in memory in pages of a fixed size, so that
    /// a large stream needs no single large buffer and growing it copies nothing. Pages are
    /// allocated only when bytes are written into them.
    /// </summary>
    public class PagedMemoryStream : Stream
    {
        /// <summary>
        /// The page size used when none, or one of zero or less, is given.
        /// </summary>
        public const int DefaultPageSize = 32768;

        private readonly List<byte[]> _pages = new List<byte[]>();
        private readonly int _pageSize;
        private long _length;
        private long _position;
        private bool _disposed;

        public PagedMemoryStream()
            : this(DefaultPageSize)
        {
        }

        /// <summary>
        /// Creates an empty stream whose pages hold <paramref name="pageSize"/> bytes each.
        /// </summary>
        public PagedMemoryStream(int pageSize)
        {
            _pageSize = pageSize > 0 ? pageSize : DefaultPageSize;
        }

        /// <summary>
        /// Creates a stream holding a copy of <paramref name="buffer"/>, positioned at its start.
        /// </summary>
        public PagedMemoryStream(byte[] buffer)
            : this(DefaultPageSize)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException(nameof(buffer));
            }

            Write(buffer, 0, buffer.Length);
            _position = 0;
        }

        public override bool CanRead
        {
            get { return !_disposed; }
        }

        public override bool CanSeek
        {
            get { return !_disposed; }
        }

        public override bool CanWrite
        {
            get { return !_disposed; }
        }

        public override long Length
        {
            get
            {
                ThrowIfDisposed();
                return _length;
            }
        }

        public override long Position
        {
            get
            {
                ThrowIfDisposed();
                return _position;
            }
            set
            {
                ThrowIfDisposed();
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(value), "The position can not be negative.");
                }

                _position = value;
            }
        }

        public override void Flush()
        {
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            ValidateArguments(buffer, offset, count);
            ThrowIfDisposed();

            long available = _length - _position;
            if (available <= 0)
            {
                return 0;
            }

            int toRead = (int)Math.Min(count, available);
            int done = 0;
            while (done < toRead)
            {
                int pageIndex = (int)(_position / _pageSize);
                int pageOffset = (int)(_position % _pageSize);
                int chunk = Math.Min(toRead - done, _pageSize - pageOffset);
                byte[] page = pageIndex < _pages.Count ? _pages[pageIndex] : null;
                if (page == null)
                {
                    // A page never written to (after a seek or SetLength past the end) reads as zeros.
                    Array.Clear(buffer, offset + done, chunk);
                }
                else
                {
                    Buffer.BlockCopy(page, pageOffset, buffer, offset + done, chunk);
                }

                done += chunk;
                _position += chunk;
            }

            return done;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            ValidateArguments(buffer, offset, count);
            ThrowIfDisposed();

            int done = 0;
            while (done < count)
            {
                int pageIndex = (int)(_position / _pageSize);
                int pageOffset = (int)(_position % _pageSize);
                int chunk = Math.Min(count - done, _pageSize - pageOffset);
                Buffer.BlockCopy(buffer, offset + done, GetPageForWrite(pageIndex), pageOffset, chunk);

                done += chunk;
                _position += chunk;
            }

            if (_position > _length)
            {
                _length = _position;
            }
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            ThrowIfDisposed();

            long target;
            switch (origin)
            {
                case SeekOrigin.Begin:
                    target = offset;
                    break;
                case SeekOrigin.Current:
                    target = _position + offset;
                    break;
                case SeekOrigin.End:
                    target = _length + offset;
                    break;
                default:
                    throw new ArgumentException("Unknown seek origin.", nameof(origin));
            }

            if (target < 0)
            {
                throw new IOException("An attempt was made to move the position before the beginning of the stream.");
            }

            _position = target;
            return _position;
        }

        /// <summary>
        /// Sets the length; bytes beyond a shorter length are dropped, and a longer length reads
        /// as zeros. The position is not moved.
        /// </summary>
        public override void SetLength(long value)
        {
            ThrowIfDisposed();
            if (value < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(value), "The length can not be negative.");
            }

            if (value < _length)
            {
                int keepPages = (int)((value + _pageSize - 1) / _pageSize);
                if (keepPages < _pages.Count)
                {
                    _pages.RemoveRange(keepPages, _pages.Count - keepPages);
                }

                // Clear the tail of the last kept page so that growing again reads zeros there.
                int tail = (int)(value % _pageSize);
                if (tail != 0 && keepPages > 0 && keepPages <= _pages.Count && _pages[keepPages - 1] != null)
                {
                    Array.Clear(_pages[keepPages - 1], tail, _pageSize - tail);
                }
            }

            _length = value;
        }

        /// <summary>
        /// Copies the whole stream, whatever the position, into a new array.
        /// </summary>
        public byte[] ToArray()
        {
            ThrowIfDisposed();

            byte[] result = new byte[_length];
            long copied = 0;
            for (int i = 0; copied < _length; i++)
            {
                int chunk = (int)Math.Min(_pageSize, _length - copied);
                if (i < _pages.Count && _pages[i] != null)
                {
                    Buffer.BlockCopy(_pages[i], 0, result, (int)copied, chunk);
                }

                copied += chunk;
            }

            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _pages.Clear();
            }

            _disposed = true;
            base.Dispose(disposing);
        }

        private byte[] GetPageForWrite(int pageIndex)
        {
            while (_pages.Count <= pageIndex)
            {
                _pages.Add(null);
            }

            return _pages[pageIndex] ?? (_pages[pageIndex] = new byte[_pageSize]);
        }

        private static void ValidateArguments(byte[] buffer, int offset, int count)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException(nameof(buffer));
            }

            if (offset < 0 || count < 0 || buffer.Length - offset < count)
            {
                throw new ArgumentOutOfRangeException(offset < 0 ? nameof(offset) : nameof(count),
                    "Offset and count must lie within the buffer.");
            }
        }

        private void ThrowIfDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
        }
    }
}
