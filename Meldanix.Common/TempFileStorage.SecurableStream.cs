using System.IO;

namespace Meldanix.Common
{
    public partial class TempFileStorage
    {
        /// <summary>
        /// The stream a <see cref="TempFile"/> hands out when asked for a secured stream. It forwards
        /// to the file stream it wraps; <see cref="UnwindIfSecurableStream"/> gets that stream back.
        /// </summary>
        public class SecurableStream : Stream
        {
            private readonly Stream _inner;

            internal SecurableStream(Stream inner, TempFile tempFile = null)
            {
                _inner = inner;
                TempFile = tempFile;
            }

            /// <summary>
            /// The temporary file whose stream this is (callers dispose it to delete the file).
            /// </summary>
            public TempFile TempFile { get; }

            /// <summary>
            /// The stream a <see cref="SecurableStream"/> wraps, or the stream itself when it is no
            /// <see cref="SecurableStream"/>.
            /// </summary>
            public static Stream UnwindIfSecurableStream(Stream stream)
            {
                SecurableStream securable = stream as SecurableStream;
                return securable != null ? securable._inner : stream;
            }

            public override bool CanRead => _inner.CanRead;
            public override bool CanSeek => _inner.CanSeek;
            public override bool CanWrite => _inner.CanWrite;
            public override long Length => _inner.Length;

            public override long Position
            {
                get { return _inner.Position; }
                set { _inner.Position = value; }
            }

            public override void Flush() => _inner.Flush();
            public override int Read(byte[] buffer, int offset, int count) => _inner.Read(buffer, offset, count);
            public override long Seek(long offset, SeekOrigin origin) => _inner.Seek(offset, origin);
            public override void SetLength(long value) => _inner.SetLength(value);
            public override void Write(byte[] buffer, int offset, int count) => _inner.Write(buffer, offset, count);

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    _inner.Dispose();
                }

                base.Dispose(disposing);
            }
        }
    }
}
