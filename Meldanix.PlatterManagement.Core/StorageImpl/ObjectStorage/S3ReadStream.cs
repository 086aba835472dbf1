namespace Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage
{
    using System;
    using System.IO;
    using Meldanix.ObjectStorage;

    /// <summary>
    /// A wrapper on top of the base S3 stream returned by the S3 libraries. This wrapper just keeps a handle to the object store instance, 
    /// which must be disposed after the stream is cleaned up. We could modify the libraries to have the stream keep a handle to that
    /// for itself, but this is a much easier approach. It may be troubling since the stream object is a BCL stream but after calling dispose it won't
    /// be readable, but the only time we call streams from the PM is either when we immediately dispose it or transfer control to a method that is
    /// going to copy the stream to some other place, or we don't use backup based S3 fallback commands and access the stream directly.
    /// We won't change our API though since that's not supported in the product, and we're not really changing the behavior in any way that would hurt
    /// backwards compatibility.
    /// </summary>
    internal class S3ReadStream : Stream, IDisposable
    {
        private Stream _baseStream;
        private IObjectStore _objectStore;

        /// <summary>
        /// This stream takes ownership of both the base stream and the object store, and disposes
        /// both.
        /// </summary>
        internal S3ReadStream(Stream baseStream, IObjectStore objectStore)
        {
            _baseStream = baseStream;
            _objectStore = objectStore;
        }

        public override bool CanRead { get { return _baseStream.CanRead; } }

        public override bool CanSeek { get { return _baseStream.CanSeek; } }

        public override bool CanWrite { get { return _baseStream.CanWrite; } }

        public override long Length { get { return _baseStream.Length; } }

        public override long Position { get { return _baseStream.Position; } set { _baseStream.Position = value; } }

        /// <summary>
        /// This hides Stream.Dispose and forwards to it, so the base stream and the object store are
        /// released by Dispose(bool) whichever reference or Close call is used.
        /// </summary>
        public new void Dispose()
        {
            base.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The base stream is disposed before the object store it reads from.
                _baseStream.Dispose();
                ((IDisposable)_objectStore).Dispose();
            }

            base.Dispose(disposing);
        }

        public override void Flush()
        {
            _baseStream.Flush();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return _baseStream.Read(buffer, offset, count);
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return _baseStream.Seek(offset, origin);
        }

        public override void SetLength(long value)
        {
            _baseStream.SetLength(value);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            _baseStream.Write(buffer, offset, count);
        }
    }
}
