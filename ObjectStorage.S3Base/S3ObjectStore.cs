/*
 * S3-backed object store owning one SDK client, which every bucket and object handle reaches
 * through Connection. Bucket-level operations call the client directly and wrap results in
 * ObjectStoreResult; S3 service exceptions become error results, while other exceptions are logged
 * and rethrown. The static helpers LogAmazonS3Exception and InterpretError are shared with
 * S3Bucket and S3Object, so all layers log and classify S3 errors the same way.
 */
using System;
using Amazon.S3;
using Amazon.S3.Model;
using System.Collections.Generic;
using System.Net;
using Amazon.S3.Util;

namespace ObjectStorage.S3Base
{
    internal class S3ObjectStore : IObjectStore
    {
        /// <summary>
        /// Created once in the constructor and shared by every handle from this store, so endpoint
        /// and credentials are fixed for the store's life.
        /// </summary>
        AmazonS3Client _connection;

        /// <summary>
        /// Construct a new S3 Object Store using the URL as the service URL, with path-style addressing and no retries.
        ///</summary>
        internal S3ObjectStore(string url, string accessKey, string secretKey)
        {
            Url = url;

            // Path-style addressing puts the bucket name in the URL path rather than in the host
            // name.
            AmazonS3Config conf = new AmazonS3Config
            {
                ServiceURL = Url,
                ForcePathStyle = true,
                MaxErrorRetry = 0,
            };
            _connection = new Amazon.S3.AmazonS3Client(accessKey, secretKey, conf);
        }

        public string Url { get; private set; }
        internal AmazonS3Client Connection { get { return _connection; } }

        /// <summary> Enumerate all the Buckets in this Object Store. */
        public ObjectStoreResult<List<BucketData>> ListBuckets(IOStoreLogger logger = null)
        {
            try
            {
                logger?.WriteMessage("ListBuckets");

                ListBucketsResponse response = _connection.ListBuckets();

                // Each SDK bucket is copied into a BucketData holding only name and creation date;
                // a store with no buckets yields an empty list.
                List<BucketData> buckets = new List<BucketData>();
                foreach (Amazon.S3.Model.S3Bucket b in response.Buckets)
                {
                    buckets.Add(new BucketData
                    {
                        BucketName = b.BucketName,
                        CreationDate = b.CreationDate,
                    });
                }

                return ObjectStoreResult.Success(response.HttpStatusCode, buckets);
            }
            catch (AmazonS3Exception awsException)
            {
                LogAmazonS3Exception(awsException, logger);

                // There is no InterpretError step here, so every S3 failure becomes
                // ResultCode.Error with the exception's status.
                return ObjectStoreResult<List<BucketData>>.Error(awsException.StatusCode);
            }
            catch (Exception ex)
            {
                logger?.WriteError("Exception: {0}", ex.Message);
                throw;
            }
        }


        /// <summary> Check if a bucket exists and can be accessed using the given credentials */
        public ObjectStoreResult<bool> CanAccessBucket(string bucketName, IOStoreLogger logger = null)
        {

            try
            {
                logger?.WriteMessage("DoesS3BucketExist {0}", bucketName);
                // A false answer is still a success result holding false; only an S3 exception
                // produces an error result.
                bool result = AmazonS3Util.DoesS3BucketExist(_connection, bucketName);

                // The helper gives no HTTP status, so OK is recorded.
                return ObjectStoreResult.Success(result);
            }
            catch (AmazonS3Exception awsException)
            {
                LogAmazonS3Exception(awsException, logger);

                return ObjectStoreResult<bool>.Error(awsException.StatusCode);
            }
            catch (Exception ex)
            {
                logger?.WriteError("Exception: {0}", ex.Message);
                throw;
            }

        }

        public ObjectStoreResult<IOStoreBucket> CreateBucket(string bucketName, IOStoreLogger logger = null)
        {
            try
            {
                logger?.WriteMessage("PutBucket {0}", bucketName);
                PutBucketResponse response = _connection.PutBucket(bucketName);

                // The returned handle is the same kind GetBucket builds, holding only this store
                // and the name.
                return ObjectStoreResult.Success(response.HttpStatusCode, (IOStoreBucket)(new S3Bucket(this, bucketName)));
            }
            catch (AmazonS3Exception awsException)
            {
                if ((awsException.ErrorCode != null) && (awsException.ErrorCode.Equals("InvalidAccessKeyId") || awsException.ErrorCode.Equals("InvalidSecurity")))
                {
                    logger?.WriteError("Permissions Error occurred when creating a bucket");
                }
                else
                {
                    LogAmazonS3Exception(awsException, logger);
                }

                return ObjectStoreResult<IOStoreBucket>.Error(S3ObjectStore.InterpretError(awsException), awsException.StatusCode);
            }
            catch (Exception ex)
            {
                logger?.WriteError("Exception: {0}", ex.Message);
                throw;
            }

        }

        /// <summary> Deletes the specified Bucket */
        public ObjectStoreResult<bool> DeleteBucket(string bucketName, IOStoreLogger logger = null)
        {
            try
            {
                logger?.WriteMessage("DeleteBucket {0}", bucketName);
                DeleteBucketResponse response = _connection.DeleteBucket(bucketName);

                return ObjectStoreResult.Success(response.HttpStatusCode, true);
            }
            catch (AmazonS3Exception awsException)
            {
                if ((awsException.ErrorCode != null) && (awsException.ErrorCode.Equals("InvalidAccessKeyId") || awsException.ErrorCode.Equals("InvalidSecurity")))
                {
                    logger?.WriteError("Permissions Error occurred when deleting a bucket");
                }
                else
                {
                    LogAmazonS3Exception(awsException, logger);
                }


                return ObjectStoreResult<bool>.Error(S3ObjectStore.InterpretError(awsException), awsException.StatusCode);
            }
            catch (Exception ex)
            {
                logger?.WriteError("Exception: {0}", ex.Message);
                throw;
            }
        }

        /// <summary> Return the Bucket object for the specified Bucket name. */
        public IOStoreBucket GetBucket(string bucketName)
        {
            // Builds a handle without contacting the service; a missing bucket is found only when
            // an operation later fails.
            return new S3Bucket(this, bucketName);
        }

        /// <summary>
        /// Writes nothing when logger is null. The status is printed as number and name, e.g. "404
        /// NotFound".
        /// </summary>
        internal static void LogAmazonS3Exception(AmazonS3Exception awsException, IOStoreLogger logger = null)
        {
            if (logger != null)
            {
                logger.WriteError("S3 EXCEPTION: {0}", awsException.Message);
                logger.WriteError("  RequestId = {0}", awsException.RequestId);
                logger.WriteError("  ErrorCode = {0}", awsException.ErrorCode);
                logger.WriteError("  StatusCode = {0} {1}", (int)awsException.StatusCode, awsException.StatusCode);
                if (awsException.InnerException != null)
                {
                    logger.WriteError("  InnerException = {0}", awsException.InnerException.Message);
                }
            }
        }

        /// <summary>
        /// Both conditions must match. A 404 with NoSuchBucket gives BucketNotFound and a 404 with
        /// NoSuchKey gives ObjectNotFound. A 403, or a 404 with any other code, gives
        /// ResultCode.Error.
        /// </summary>
        internal static ResultCode InterpretError(AmazonS3Exception awsException)
        {
            if ((awsException.StatusCode == HttpStatusCode.NotFound) && (awsException.ErrorCode == "NoSuchBucket"))
            {
                return ResultCode.BucketNotFound;
            }
            else if ((awsException.StatusCode == HttpStatusCode.NotFound) && (awsException.ErrorCode == "NoSuchKey"))
            {
                return ResultCode.ObjectNotFound;
            }
            else
            {
                return ResultCode.Error;
            }
        }

    }
}
