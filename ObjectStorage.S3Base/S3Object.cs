/*
 * Handle to one object, identified by bucket and key, that reads its body lazily through the
 * bucket's store connection. It may be created holding a stream already fetched by
 * S3Bucket.GetObject, and Read then hands that back; otherwise the first Read issues a GetObject
 * and keeps the stream. Metadata requests are forwarded to the bucket.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Amazon.S3;
using Amazon.S3.Model;

namespace ObjectStorage.S3Base
{
    internal class S3Object : IOStoreObject
    {
        /// <summary>
        /// Cached body stream; null until set by the constructor or a successful Read, and never
        /// reset afterwards.
        /// </summary>
        System.IO.Stream _responseStream;

        internal S3Object(S3Bucket bucket, string key)
        {
            this.S3Bucket = bucket;
            Key = key;
        }

        internal S3Object(S3Bucket bucket, string key, System.IO.Stream responseStream)
            : this(bucket, key)
        {
            _responseStream = responseStream;
        }

        public IOStoreBucket Bucket => S3Bucket;
        internal S3Bucket S3Bucket { get; private set; }

        public string Key { get; private set; }

        public ObjectStoreResult<Dictionary<string, string>> GetObjectMetadata(IOStoreLogger logger = null)
        {
            // Issues a fresh metadata request on each call; nothing is cached.
            return S3Bucket.GetObjectMetadata(this.Key, logger);
        }

        public ObjectStoreResult<System.IO.Stream> Read(IOStoreLogger logger = null)
        {
            if (_responseStream == null)
            {
                var request = new GetObjectRequest
                {
                    BucketName = this.S3Bucket.Name,
                    Key = this.Key,
                };
                try {
                    logger?.WriteMessage("GetObject {0} in {1}", request.Key, request.BucketName);

                    GetObjectResponse response = S3Bucket.S3ObjectStore.Connection.GetObject(request);

                    logger?.WriteMessage("GetObject. HTTP response = {0}", response.HttpStatusCode);

                    // Kept so later Read calls skip the request.
                    _responseStream = response.ResponseStream;

                    return ObjectStoreResult.Success(response.HttpStatusCode, _responseStream);
                }
                catch (AmazonS3Exception awsException)
                {
                    if ((awsException.ErrorCode != null) && (awsException.ErrorCode.Equals("InvalidAccessKeyId") || awsException.ErrorCode.Equals("InvalidSecurity")))
                    {
                        logger?.WriteError("Permissions Error occurred when writing an object");
                    }
                    else
                    {
                        S3ObjectStore.LogAmazonS3Exception(awsException, logger);
                    }

                    return ObjectStoreResult<Stream>.Error(S3ObjectStore.InterpretError(awsException), awsException.StatusCode);
                }
                catch (Exception ex)
                {
                    logger?.WriteError("Exception: {0}", ex.Message);
                    throw;
                }
            }

            // Reached when a stream is already held: returns that same instance with HTTP OK, at
            // whatever position earlier reading left it.
            return ObjectStoreResult.Success((Stream)_responseStream);
        }
    }
}
