using System;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using Meldanix.ServiceModel;
using Meldanix.ServiceModel.Streaming;

namespace Meldanix.Scanning
{
    /// <summary>
    /// Holds its bytes either in an array or in a seekable stream; exactly one is set by each
    /// constructor.
    /// </summary>
    [DataContract]
    public sealed class ScannedFile : IDisposable
    {
        /// <summary>
        /// Serialization reads through this getter, so a stream-backed file is written out as a
        /// byte array and comes back array-backed.
        /// </summary>
        [DataMember]
        private byte[] Data
        {
            get
            {
                if (_data != null)
                {
                    return _data;
                }

                // Holds the same semaphore as OpenRead, so copying cannot move the position of a
                // stream a reader still has open.
                using (_dataStreamSemaphore.Enter())
                {
                    _dataStream.Position = 0;
                    return _dataStream.ReadToEnd();
                }
            }
            set => _data = value;
        }

        /// <summary>
        /// Set only by the byte-array constructor or by deserialization.
        /// </summary>
        private byte[]          _data;
        private readonly Stream _dataStream;

        /// <summary>
        /// This field is lazily initialized inside OnDeserializing.
        /// </summary>
        private SemaphoreSlim _dataStreamSemaphore = new SemaphoreSlim(1, 1);

        public ScannedFile(byte[] data, FileDetails details)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            if (details == null) throw new ArgumentNullException(nameof(details));

            Data = data;
            Details = details;
        }
        
        public ScannedFile(Stream dataStream, FileDetails details)
        {
            if (dataStream == null) throw new ArgumentNullException(nameof(dataStream));
            if (details == null) throw new ArgumentNullException(nameof(details));

            _dataStream = dataStream;
            Details = details;
        }
        
        public ScannedFile(FileInfo file)
        {
            if (file == null) throw new ArgumentNullException(nameof(file));
            if (!file.Exists) throw new ArgumentException("The file does not exist.", nameof(file));

            // FileShare.Delete lets the source file be deleted or moved while this stream is still
            // open.
            _dataStream = file.Open(FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Delete);
            Details = new FileDetails(file, new[] { new PageDetails(file) });
        }

        [DataMember(IsRequired = true)]
        public FileDetails Details { get; private set; }

        /// <summary>
        /// Returns a new stream that contains the data of this scanned file. The caller
        /// is responsible for properly disposing this resource.
        /// </summary>
        public Stream OpenRead()
        {
            if (_dataStream != null)
            {
                RContract.Assert<InvalidOperationException>(() => _dataStream.CanRead && _dataStream.CanSeek);
                
                // We are lazily initializing this field. This is legitimately null in deserialization scenarios.
                // Using a synchronization primitive aotherwise seems like an overkill.
                // ReSharper disable once InconsistentlySynchronizedField
                _dataStreamSemaphore.Wait();
                // Rewinds the shared stream; the semaphore stays held until the returned wrapper
                // is disposed, so only one reader at a time.
                _dataStream.Position = 0;
                // The wrapper leaves the underlying stream open, since this object owns it and
                // closes it in Dispose.
                return new WrappingStream(_dataStream, new WrappingStreamOptions
                {
                    CloseWrappedStream = false,
                    OnDisposed = () => _dataStreamSemaphore.Release()
                });
            }
            
            // An array-backed file gets a fresh MemoryStream per call, so readers there do not
            // block each other.
            RContract.Assert<InvalidOperationException>(() => _data != null);
            return new MemoryStream(_data);
        }

        /// <summary>
        /// Deserialization skips field initializers, so without this the semaphore would be null on
        /// a deserialized copy.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Throw away the original here. The original would be disposed when going out of using block after serialization.
            // ReSharper disable once InconsistentlySynchronizedField
            _dataStreamSemaphore = new SemaphoreSlim(1, 1);
        }
        
        public void Dispose()
        {
            _dataStreamSemaphore.Dispose();
            _dataStream?.Dispose();
        }
    }
}
