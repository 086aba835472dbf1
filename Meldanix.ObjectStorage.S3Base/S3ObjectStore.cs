/*
 * Implements the store-level S3 operations over one SDK client held in _connection, which every
 * operation reads. The client comes either from SetConnectionParams, which builds it from an
 * endpoint and credentials, or from SetConnection; one of them must run first, since the
 * parameterless constructor leaves the field unset. Each operation logs its name when a logger is
 * given, calls the client and wraps the response in an ObjectStoreResult. Exceptions go to
 * ErrorHandling.HandleException, which returns either an error result to hand back or null, in
 * which case the exception is rethrown. Dispose releases the client.
 */
using System;
using System.Collections.Generic;
using Amazon.S3;
using Amazon.S3.Model;
using Meldanix.ObjectStorage.Data;

namespace Meldanix.ObjectStorage.S3Base
{
    internal abstract class S3ObjectStore : IObjectStore
    {
        /// <summary>
        /// Read by every operation and exposed through Connection; replaced by either setter, and
        /// disposed and cleared by Dispose.
        /// </summary>
        private IAmazonS3Compat _connection;

        internal S3ObjectStore()
        {
            // Default threshold is 100 * 1024 * 1024 = 104,857,600 bytes (100 MiB); the other
            // constructor chains here, so both start with it.
            MultiPartUploadThreshold = 100 * 1024 * 1024;
        }

        /// <summary>
        /// Passes an empty region, so SetConnectionParams skips its region branch and the client
        /// works from the service URL alone.
        /// </summary>
        internal S3ObjectStore(String url, String accessKey, String secretKey, bool forcePathStyle)
            : this()
        {
            SetConnectionParams(url, String.Empty, accessKey, secretKey, forcePathStyle);
        }

        /// <summary>
        /// Each call builds a fresh client and records Url; MaxErrorRetry = 0 turns off the SDK's
        /// automatic retries, so the first failure reaches the error handling in each operation.
        /// </summary>
        internal void SetConnectionParams(String url,
            String region, String accessKey, String secretKey, bool forcePathStyle)
        {
            Url = url;
            AmazonS3Config s3Config = new AmazonS3Config
            {
                ServiceURL = Url,
                ForcePathStyle = forcePathStyle,
                MaxErrorRetry = 0
            };

            // Only a non-empty region is applied: it sets the signing region, and ServiceURL is
            // assigned Url again afterwards so the endpoint stays the given URL.
            if (!String.IsNullOrEmpty(region))
            {
                s3Config.AuthenticationRegion = region;
                s3Config.ServiceURL = Url;
            }

            _connection = new AmazonS3ClientCompat(accessKey, secretKey, s3Config);
        }

        /// <summary>
        /// Lets a caller supply an already built client in place of one made from parameters; Url
        /// is left unchanged.
        /// </summary>
        internal void SetConnection(IAmazonS3Compat connection)
        {
            _connection = connection;
        }

        // IObjectStore properties
        public abstract string Name { get; }
        public string Url { get; private set; }

        public abstract bool SupportsMultipartUpload { get; }

        /// <summary>
        /// Byte threshold that starts at 100 MiB from the constructor; callers may change it after
        /// construction.
        /// </summary>
        public long MultiPartUploadThreshold { get; set; }
        // Must be overridden in derived classes
        public abstract List<string> SupportedAPIs { get; }

        // IObjectStore functions

        public ObjectStoreResult<List<BucketData>> ListBuckets(IOStoreLogger logger = null)
        {
            // Copies each SDK bucket's name and creation date into a BucketData and returns the
            // list with the response's HTTP status code; an account with no buckets yields an
            // empty list.
            try
            {
                if (logger != null)
                {
                    logger.WriteMessage("ListBuckets");
                }

                ListBucketsResponse response = _connection.ListBuckets();
                List<BucketData> bucketDataList = new List<BucketData>();
                foreach (Amazon.S3.Model.S3Bucket bucket in response.Buckets)
                {
                    bucketDataList.Add(new BucketData
                    {
                        BucketName = bucket.BucketName,
                        CreationDate = bucket.CreationDate
                    });
                }

                return ObjectStoreResult<List<BucketData>>.Success(response.HttpStatusCode, bucketDataList);
            }
            catch (Exception exception)
            {
                // HandleException decides whether the exception becomes an error result; CopyError
                // retypes that result for this method's return type, and a null result leads to
                // the rethrow below.
                ObjectStoreResult errorResult = ErrorHandling.HandleException(exception, logger, "ListBuckets");
                if (errorResult != null)
                {
                    return errorResult.CopyError<List<BucketData>>();
                }
                // A bare throw keeps the original exception and its stack trace.
                throw;
            }
        }

        public ObjectStoreResult<bool> CanAccessBucket(string bucketName, IOStoreLogger logger = null)
        {
            try
            {
                if (logger != null)
                {
                    logger.WriteMessage("DoesS3BucketExist {0}", bucketName);
                }

                // Existence is checked through the wrapper's V2 probe; unlike the other
                // operations, the success result carries no HTTP status code.
                bool result = AmazonS3UtilWrapper.DoesS3BucketExistV2(_connection, bucketName);
                return ObjectStoreResult<bool>.Success(result);
            }
            catch (Exception exception)
            {
                ObjectStoreResult errorResult = ErrorHandling.HandleException(exception, logger, "CanAccessBucket");
                if (errorResult != null)
                {
                    return errorResult.CopyError<bool>();
                }
                throw;
            }
        }

        public ObjectStoreResult<IOStoreBucket> CreateBucket(string bucketName, IOStoreLogger logger = null)
        {
            try
            {
                if (logger != null)
                {
                    logger.WriteMessage("PutBucket {0}", bucketName);
                }

                PutBucketResponse response = _connection.PutBucket(bucketName);
                // The returned handle is a new S3Bucket bound to this store, the same kind of
                // object GetBucket builds.
                return ObjectStoreResult<IOStoreBucket>.Success(response.HttpStatusCode, new S3Bucket(this, bucketName));
            }
            catch (Exception exception)
            {
                ObjectStoreResult errorResult = ErrorHandling.HandleException(exception, logger, "CreateBucket");
                if (errorResult != null)
                {
                    return errorResult.CopyError<IOStoreBucket>();
                }
                throw;
            }
        }

        public ObjectStoreResult DeleteBucket(string bucketName, IOStoreLogger logger = null)
        {
            try
            {
                if (logger != null)
                {
                    logger.WriteMessage("DeleteBucket {0}", bucketName);
                }

                DeleteBucketResponse response = _connection.DeleteBucket(bucketName);
                return ObjectStoreResult.Success(response.HttpStatusCode);
            }
            catch (Exception exception)
            {
                ObjectStoreResult errorResult = ErrorHandling.HandleException(exception, logger, "DeleteBucket");
                if (errorResult != null)
                {
                    // DeleteBucket has no payload, so the error result is returned as it is, with
                    // no CopyError.
                    return errorResult;
                }
                throw;
            }
        }

        /// <summary>
        /// Builds the handle locally without a request, so it succeeds even when the bucket does
        /// not exist; CanAccessBucket is the call that checks.
        /// </summary>
        public IOStoreBucket GetBucket(string bucketName)
        {
            return new S3Bucket(this, bucketName);
        }
        /// <summary>
        /// Virtual so derived stores can supply their own uploader; the base returns an
        /// S3MultipartUploader for the given bucket.
        /// </summary>
        public virtual IOStoreMultipartUploader GetMultipartUploaderForBucket(S3Bucket bucket)
        {
            return new S3MultipartUploader(bucket);
        }

        /// <summary>
        /// Each read builds a new list, so a caller that changes it leaves the store's answer
        /// unchanged; derived stores override it with their own list.
        /// </summary>
        public virtual List<EncryptionType> SupportedEncryptionTypes =>
            new List<EncryptionType> { EncryptionType.AWSKMS, EncryptionType.ServerAES256 };

        /// <summary>
        /// Exposes the current client, which is null after Dispose or before a connection has been
        /// set.
        /// </summary>
        internal virtual IAmazonS3Compat Connection => _connection;

        // General helper functions

        internal static ResultCode InterpretError(AmazonS3Exception awsException)
        {
            // Maps S3 error codes to ResultCode: three known codes map by hand, then any code
            // spelled exactly like a ResultCode member parses directly, and all others give Error.
            // For example "NoSuchKey" gives ObjectNotFound, "BucketNotFound" parses to
            // BucketNotFound, and "AccessDenied" matches no member and gives Error.
            if (awsException.ErrorCode == "NoSuchBucket")
            {
                return ResultCode.BucketNotFound;
            }
            else if (awsException.ErrorCode == "NoSuchKey")
            {
                return ResultCode.ObjectNotFound;
            }
            else if (awsException.ErrorCode.Equals("InvalidAccessKeyId") || awsException.ErrorCode.Equals("InvalidSecurity"))
            {
                return ResultCode.PermissionsError;
            }

            // Since AWS allows for additional error-strings that our enum doesn't know about, use TryParse 
            // to reduce future stupid mistakes
            ResultCode enumError = ResultCode.Unknown;
            // This TryParse overload is case-sensitive, so the error code must match the member
            // name exactly.
            if (Enum.TryParse(awsException.ErrorCode, out enumError))
            {
                return enumError;
            }

            return ResultCode.Error;
        }

        // IDisposable
        public void Dispose()
        {
            // Clearing the field after disposing makes a second Dispose call a no-op.
            if (_connection != null)
            {
                _connection.Dispose();
                _connection = null;
            }
        }
    }
}
