/*
 * Represents one key in an S3Bucket and caches a downloaded response stream and the object
 * metadata. Read fetches the whole object once and keeps its stream, so later calls return that
 * same stream at whatever position the caller left it. ReadRange fetches a new stream on every
 * call and does not cache it. Both Read and ReadRange overwrite the cached metadata with the
 * metadata from their response. Dispose releases the cached stream; ClearCachedData also drops the
 * metadata, so the next call fetches again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Amazon.S3.Model;
using Meldanix.ObjectStorage.Data;

namespace Meldanix.ObjectStorage.S3Base
{
    internal class S3Object : IOStoreObject, IDisposable
    {
        #region Properties

        public IOStoreBucket Bucket
        {
            get { return S3Bucket; }
        }

        internal S3Bucket S3Bucket { get; private set; }

        /// <summary>
        /// Owned by this object and disposed by Dispose or ClearCachedData.
        /// </summary>
        private Stream _responseStream;

        public string Key { get; private set; }

        #endregion

        #region Construction

        internal S3Object(S3Bucket bucket, string key)
        {
            S3Bucket = bucket;
            Key = key;
        }

        internal S3Object(S3Bucket bucket, string key, Stream responseStream)
            : this(bucket, key)
        {
            _responseStream = responseStream;
        }
        
        #endregion

        /// <summary>
        /// Disposes and clears the stream so that the next Read issues a new GET. Clearing the
        /// metadata makes the next GetObjectMetadata fetch it again.
        /// </summary>
        public void ClearCachedData()
        {
            if (_responseStream != null)
            {
                _responseStream.Dispose();
            }

            _responseStream = null;
            _metadata = null;
        }

        public ObjectStoreResult<ObjectData> GetObjectData(IOStoreLogger logger = null)
        {
            return S3Bucket.GetObjectData(Key, logger);
        }

        private Dictionary<string, string> _metadata;
        /// <summary>
        /// Metadata is cached only when the fetch succeeds, so a failed lookup is retried on the
        /// next call. A cached hit returns a success result with no HTTP status.
        /// </summary>
        public ObjectStoreResult<Dictionary<string, string>> GetObjectMetadata(IOStoreLogger logger = null)
        {
            if (_metadata == null)
            {
                var result = S3Bucket.GetObjectMetadata(Key, logger);
                if (result.IsSuccess)
                {
                    _metadata = result.Result;
                }
                return result;
            }
            return ObjectStoreResult<Dictionary<string, string>>.Success(_metadata);
        }

        /// <summary>
        /// Once a stream is cached, this returns that same stream with no request made and no
        /// status code. The caller must not dispose it if the object will be read again.
        /// </summary>
        public ObjectStoreResult<System.IO.Stream> Read(IOStoreLogger logger = null)
        {
            if (_responseStream == null)
            {
                var request = new GetObjectRequest()
                {
                    BucketName = S3Bucket.Name,
                    Key = Key
                };

                try
                {
                    if (logger != null)
                    {
                        logger.WriteMessage("GetObject {0} in {1}", request.Key, request.BucketName);
                    }

                    var objectResponse = S3Bucket.S3ObjectStore.Connection.GetObject(request);
                    if (objectResponse.Metadata != null) { _metadata = S3Util.ConvertMetadata(objectResponse.Metadata); }

                    _responseStream = objectResponse.ResponseStream;
                    // Clearing the response's reference detaches the stream, so it stays open when
                    // the response is cleaned up; this object now owns it.
                    objectResponse.ResponseStream = null; //detach stream -- it will be closed when this object is disposed of

                    return ObjectStoreResult<System.IO.Stream>.Success(objectResponse.HttpStatusCode, this._responseStream);
                }
                catch (Exception ex)
                {
                    var result = ErrorHandling.HandleException(ex, logger, "Read");
                    if (result != null) { return result.CopyError<System.IO.Stream>(); }
                    throw;
                }
            }
            else
            {
                return ObjectStoreResult<System.IO.Stream>.Success(_responseStream);
            }
        }

        /// <summary>
        /// Start and end go into an HTTP Range header, where both ends are inclusive: bytes 0 to 99
        /// means 100 bytes. The returned stream is detached from the response and not cached, so
        /// the caller owns it and must dispose it.
        /// </summary>
        public ObjectStoreResult<System.IO.Stream> ReadRange(long start, long end, IOStoreLogger logger = null)
        {
            var request = new GetObjectRequest
            {
                BucketName = S3Bucket.Name,
                Key = Key,
                ByteRange = new ByteRange(start, end)
            };

            try
            {
                if (logger != null)
                {
                    logger.WriteMessage("ReadRange {0}-{1} from {2} in {3}", start, end, request.Key, request.BucketName);
                }

                var objectResponse = S3Bucket.S3ObjectStore.Connection.GetObject(request);
                if (objectResponse.Metadata != null) { _metadata = S3Util.ConvertMetadata(objectResponse.Metadata); }

                var result = ObjectStoreResult<System.IO.Stream>.Success(objectResponse.HttpStatusCode, objectResponse.ResponseStream);
                objectResponse.ResponseStream = null;
                return result;
            }
            catch (Exception ex)
            {
                var result = ErrorHandling.HandleException(ex, logger, "ReadRange");
                if (result != null) { return result.CopyError<System.IO.Stream>(); }
                throw;
            }
        }

        /// <summary>
        /// Disposes only the stream. Cached metadata remains and GetObjectMetadata can still return
        /// it.
        /// </summary>
        public void Dispose()
        {
            if (_responseStream != null)
            {
                _responseStream.Dispose();
            }

            _responseStream = null;
        }
    }
}
