using System;
using System.IO;

namespace Meldanix.PlatterManagement.Core.Streams
{
    /// <summary>
    /// Passes every call to the wrapped stream except Close and Dispose, so that a consumer may
    /// close this stream while the owner keeps using the wrapped one.
    /// </summary>
    internal class NoCloseStream : Stream
    {
        private readonly Stream _stream;

        public NoCloseStream(Stream stream)
        {
            _stream = stream ?? throw new ArgumentNullException(nameof(stream));
        }

        public override bool CanRead
        {
            get { return _stream.CanRead; }
        }

        public override bool CanSeek
        {
            get { return _stream.CanSeek; }
        }

        public override bool CanWrite
        {
            get { return _stream.CanWrite; }
        }

        public override long Length
        {
            get { return _stream.Length; }
        }

        public override long Position
        {
            get { return _stream.Position; }
            set { _stream.Position = value; }
        }

        public override void Flush()
        {
            _stream.Flush();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return _stream.Read(buffer, offset, count);
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return _stream.Seek(offset, origin);
        }

        public override void SetLength(long value)
        {
            _stream.SetLength(value);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            _stream.Write(buffer, offset, count);
        }

        protected override void Dispose(bool disposing)
        {
            // The wrapped stream stays open; only this wrapper is done.
            if (disposing)
                _stream.Flush();
            base.Dispose(disposing);
        }
    }
}
