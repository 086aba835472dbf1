using System;
using System.IO;
using System.IO.Compression;

namespace Meldanix.Core.Compression
{
    /// <summary>
    /// Compresses or decompresses the data of a document page with the page's compression agent
    /// while it is read or written. Pages stored uncompressed (<see cref="CompressionAgent.None"/>)
    /// pass through unchanged; the product's own page compression formats are not part of this
    /// build, so such pages are refused (see <see cref="CompressionAgentUtility"/>).
    /// </summary>
    public class CompressionStream : Stream
    {
        private readonly Stream _stream;
        private readonly CompressionMode _mode;

        public CompressionStream(Stream stream, CompressionAgent agent, CompressionMode mode)
        {
            if (agent != CompressionAgent.None)
            {
                throw new NotSupportedException("The page compression agent " + agent + " is not part of this build.");
            }
            _stream = stream;
            _mode = mode;
        }

        public override bool CanRead
        {
            get { return _mode == CompressionMode.Decompress && _stream.CanRead; }
        }

        public override bool CanWrite
        {
            get { return _mode == CompressionMode.Compress && _stream.CanWrite; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override long Length
        {
            get { throw new NotSupportedException(); }
        }

        public override long Position
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (!CanRead)
            {
                throw new NotSupportedException();
            }
            return _stream.Read(buffer, offset, count);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (!CanWrite)
            {
                throw new NotSupportedException();
            }
            _stream.Write(buffer, offset, count);
        }

        public override void Flush()
        {
            _stream.Flush();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _stream.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
