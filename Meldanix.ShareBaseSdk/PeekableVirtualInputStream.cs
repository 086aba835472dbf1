/*
 * Wraps a stream so reads stop at a declared length, counting bytes itself rather than asking the
 * inner stream, and lets a caller look at the next byte without consuming it. Peek pulls one byte
 * from the inner stream and holds it in _peekaboo. The next Read writes that byte at the start of
 * the buffer, then fills the rest from the inner stream. Seeking, writing, flushing and setting
 * the position or length all throw.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Microsoft.Extensions.Logging;

namespace Meldanix.ShareBaseSdk
{
    /// <summary>
    /// A class that allows you to limit the stream to a certain declared size
    /// It also allows peeking the next byte
    /// Thus the name
    /// </summary>
    internal sealed class PeekableVirtualInputStream : Stream
    {
        private readonly Stream _stream;

        private readonly long _virtualSize;

        /// <summary>
        /// Counts bytes returned by Read; a peeked byte is counted only once Read hands it out.
        /// </summary>
        private long _position;

        /// <summary>
        /// Null means no byte is held; -1 means Peek found the inner stream already ended.
        /// </summary>
        private int? _peekaboo;

        public PeekableVirtualInputStream(Stream stream, long virtualSize)
        {
            Guard.VerifyArgumentNotNull(stream, nameof(stream));
            Guard.VerifyArgumentGreaterThanEqualZero(virtualSize, nameof(virtualSize));
            this._stream = stream;
            this._virtualSize = virtualSize;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Clamps the request to what is left of the virtual size; e.g. size 10, position 8,
            // count 5 gives num 2.
            int num = (int)Math.Min((long)count, Length - Position);
            if (num <= 0)
            {
                return 0;
            }
            int index = 0;
            if (_peekaboo != null)
            {
                if (_peekaboo == -1)
                {
                    // The inner stream ended at Peek, so nothing more is read.
                    return 0;
                }
                buffer[offset] = (byte)_peekaboo;
                _peekaboo = null;
                index = 1;
            }
            // Asks for one byte fewer when the held byte already filled buffer[offset].
            int bytesRead = _stream.Read(buffer, offset + index, num - index);
            _position = _position + bytesRead + index;
            return bytesRead + index;
        }

        public int Peek()
        {
            if (_peekaboo == null)
            {
                // At the virtual end this returns -1 without touching the inner stream, so no byte
                // past the limit is ever held.
                if (Length - Position <= 0L)
                {
                    return -1;
                }
                _peekaboo = _stream.ReadByte();
            }
            return _peekaboo.Value;
        }

        public override bool CanRead
        {
            get
            {
                return true;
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

        public override long Length
        {
            get
            {
                return this._virtualSize;
            }
        }

        public override long Position
        {
            get
            {
                return this._position;
            }
            [ExcludeFromCodeCoverage]
            set
            {
                throw new NotImplementedException("not gonna happen");
            }
        }

        // None of these methods should ever be called, and they are therefore excluded from code coverage
        [ExcludeFromCodeCoverage]
        public override void Flush()
        {
            throw new NotImplementedException();
        }

        [ExcludeFromCodeCoverage]
        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotImplementedException();
        }

        [ExcludeFromCodeCoverage]
        public override void SetLength(long value)
        {
            throw new NotImplementedException();
        }

        [ExcludeFromCodeCoverage]
        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotImplementedException();
        }

    }
}
