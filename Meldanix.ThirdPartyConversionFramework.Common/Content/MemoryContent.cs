/*
 * Exposes an existing stream as content through read-only views. Each OpenForReading call returns
 * a new view over the same underlying stream, rewound to the start. All views share that stream
 * and its position, so opening a second view moves the position for a reader still using the
 * first.
 */
using Meldanix.ConversionFrameworkPluginInterface;
using System.IO;

namespace Meldanix.ThirdPartyConversionFramework.Common.Content
{
    public class MemoryContent : IContent
    {
        public MemoryContent(Stream stream)
        {
            _stream = stream;
        }

        public string FileExtension { get; set; }
        public long FileTypeID { get; set; }

        public Stream OpenForReading()
        {
            // A new wrapper is made per call, but the stream itself is not copied, so the rewind
            // in the wrapper's constructor affects every earlier view as well.
            return new MemoryContentStream(_stream);
        }

        private Stream _stream;
    }

    internal class MemoryContentStream : Stream
    {
        internal MemoryContentStream(Stream stream)
        {
            _stream = stream;
            // Resets to the start so a new reader always sees the whole content, wherever an
            // earlier reader left the position.
            if (_stream.Position != 0)
            {
                _stream.Position = 0;
            }
        }

        public override bool CanRead => _stream.CanRead;
        public override bool CanSeek => _stream.CanSeek;
        /// <summary>
        /// Writing is refused here and by Write and SetLength below, which throw, so the view stays
        /// read-only even when the wrapped stream is writable.
        /// </summary>
        public override bool CanWrite => false;
        public override long Length => _stream.Length;
        public override long Position { get => _stream.Position; set => _stream.Position = value; }

        public override void Flush()
        {
            // no-op on a memory stream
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
            throw new System.NotImplementedException($"{nameof(MemoryContentStream)} does not support SetLength.");
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new System.NotImplementedException($"{nameof(MemoryContentStream)} does not support Write.");
        }

        private Stream _stream;
    }
}
