/*
 * Passes each stream member on to another stream through the Wrapped property, which throws
 * ObjectDisposedException once the wrapper is disposed. On dispose, the inner stream is closed
 * only when WrappingStreamOptions.CloseWrappedStream is set, and OnDisposed is invoked afterwards.
 * This means disposing the wrapper can leave the inner stream open for its owner.
 */
using System;
using System.IO;

namespace Meldanix.ServiceModel.Streaming
{
    /// <summary>
    /// A stream that passes every call to a wrapped stream, and on dispose closes it only when its
    /// options say so.
    /// </summary>
    public class WrappingStream : Stream
    {
        private readonly WrappingStreamOptions _options;
        private Stream _wrapped;

        public WrappingStream(Stream wrapped, WrappingStreamOptions options = null)
        {
            _wrapped = wrapped ?? throw new ArgumentNullException(nameof(wrapped));
            _options = options ?? new WrappingStreamOptions();
        }

        private Stream Wrapped => _wrapped ?? throw new ObjectDisposedException(GetType().Name);

        /// <summary>
        /// These check the field, not Wrapped, so after disposal they report false instead of
        /// throwing.
        /// </summary>
        public override bool CanRead => _wrapped != null && _wrapped.CanRead;

        public override bool CanSeek => _wrapped != null && _wrapped.CanSeek;

        public override bool CanWrite => _wrapped != null && _wrapped.CanWrite;

        public override long Length => Wrapped.Length;

        public override long Position
        {
            get => Wrapped.Position;
            set => Wrapped.Position = value;
        }

        public override void Flush() => Wrapped.Flush();

        public override int Read(byte[] buffer, int offset, int count) => Wrapped.Read(buffer, offset, count);

        public override long Seek(long offset, SeekOrigin origin) => Wrapped.Seek(offset, origin);

        public override void SetLength(long value) => Wrapped.SetLength(value);

        public override void Write(byte[] buffer, int offset, int count) => Wrapped.Write(buffer, offset, count);

        protected override void Dispose(bool disposing)
        {
            if (disposing && _wrapped != null)
            {
                Stream wrapped = _wrapped;
                // Cleared before the inner stream is disposed, so a second Dispose does nothing
                // and OnDisposed runs at most once.
                _wrapped = null;
                if (_options.CloseWrappedStream)
                    wrapped.Dispose();
                _options.OnDisposed?.Invoke();
            }
            base.Dispose(disposing);
        }
    }
}
