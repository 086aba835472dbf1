/*
 * Capabilities, length, position, reads, writes, seeks and flushes all come straight from the
 * inner stream. The wrapper holds no buffer or position of its own, so its state is always the
 * inner stream's.
 */
using System;
using System.IO;

namespace Meldanix.IO
{
    /// <summary>
    /// A stream that hands every call on to the stream it wraps. Disposing it disposes the inner
    /// stream.
    /// </summary>
    public class DelegateStream : Stream
    {
        private readonly Stream _innerStream;

        public DelegateStream(Stream innerStream)
        {
            // Rejecting null here lets every forwarding member use the inner stream without its
            // own check.
            _innerStream = innerStream ?? throw new ArgumentNullException(nameof(innerStream));
        }

        public override bool CanRead => _innerStream.CanRead;

        public override bool CanSeek => _innerStream.CanSeek;

        public override bool CanWrite => _innerStream.CanWrite;

        public override long Length => _innerStream.Length;

        public override long Position
        {
            get => _innerStream.Position;
            set => _innerStream.Position = value;
        }

        public override void Flush() => _innerStream.Flush();

        public override int Read(byte[] buffer, int offset, int count) => _innerStream.Read(buffer, offset, count);

        public override long Seek(long offset, SeekOrigin origin) => _innerStream.Seek(offset, origin);

        public override void SetLength(long value) => _innerStream.SetLength(value);

        public override void Write(byte[] buffer, int offset, int count) => _innerStream.Write(buffer, offset, count);

        /// <summary>
        /// Only an explicit Dispose, where disposing is true, closes the inner stream; a finalizer
        /// call leaves it alone, as that object may already be finalized.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _innerStream.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
