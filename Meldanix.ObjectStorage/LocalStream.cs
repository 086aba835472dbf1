using System;
using System.IO;

namespace Meldanix.ObjectStorage
{
    /// <summary>
    /// A read stream over a <see cref="Source"/>: the source's own stream, or the file it names,
    /// opened here. Disposing it closes a file it opened, and the source's stream when the source
    /// asks for that (AutoCloseStream).
    /// </summary>
    internal class LocalStream : Stream
    {
        private readonly Stream _stream;
        private readonly bool _close;

        internal LocalStream(Source source)
        {
            _stream = source.SourceStream ?? File.OpenRead(source.FilePath);
            _close = source.SourceStream == null || source.AutoCloseStream;
        }

        public override bool CanRead => _stream.CanRead;
        public override bool CanSeek => _stream.CanSeek;
        public override bool CanWrite => false;
        public override long Length => _stream.Length;

        public override long Position
        {
            get { return _stream.Position; }
            set { _stream.Position = value; }
        }

        public override void Flush()
        {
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
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _close)
            {
                _stream.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
