/*
 * Bucket handle that turns each key-level operation into one request on the owning store's shared
 * S3 client, addressed by this bucket's name. Every operation has the same shape: log the request,
 * call the client, log the HTTP status, and wrap the value in an ObjectStoreResult carrying that
 * status. S3 service exceptions do not escape. They are logged and mapped through
 * S3ObjectStore.InterpretError into an error result, while any other exception is logged and
 * rethrown. Objects returned by GetObject already hold the response stream, whereas objects
 * returned by the write methods hold none, so reading them issues a fresh request.
 */
using System;
using System.IO;
using Amazon.S3.Model;
using Amazon.S3;
using System.Collections.Generic;

namespace ObjectStorage.S3Base
{
    internal class S3Bucket : IOStoreBucket
    {
        /// <summary>
        /// Makes no request, so the bucket need not exist here; a missing bucket shows up only when
        /// an operation is called.
        /// </summary>
        public S3Bucket(S3ObjectStore objectStore, string name)
        {
            S3ObjectStore = objectStore;
            Name = name;
        }

        public IObjectStore ObjectStore => S3ObjectStore;
        /// <summary>
        /// Typed reference kept so operations can reach the shared Connection; ObjectStore exposes
        /// the same instance through the interface.
        /// </summary>
        internal S3ObjectStore S3ObjectStore { get; private set; }

        public string Name { get; private set; }

        public ObjectStoreResult<bool> CanAccess()
        {
            // No logger is passed on, so this check writes no messages.
            return S3ObjectStore.CanAccessBucket(Name);
        }
        
        public ObjectStoreResult<Dictionary<string, string>> GetObjectMetadata(string key, IOStoreLogger logger = null)
        {
            var request = new GetObjectMetadataRequest {
                BucketName = this.Name,
                Key = key,
            };
            try {
                logger?.WriteMessage("GetObjectMetadata {0} in {1}", request.Key, request.BucketName);

                // Fetches only the object's headers, not its body.
                var metadata = S3ObjectStore.Connection.GetObjectMetadata(request);

                logger?.WriteMessage("GetObjectMetadata. HTTP response = {0}", metadata.HttpStatusCode);

                // Copies the SDK metadata collection into a plain dictionary so callers get no SDK
                // type; an object with no metadata yields an empty dictionary.
                Dictionary<string, string> metadataResult = new Dictionary<string, string>();
                foreach(var keyS in metadata.Metadata.Keys)
                {
                    metadataResult.Add(keyS, metadata.Metadata[keyS]);
                }

                return ObjectStoreResult.Success(metadata.HttpStatusCode, metadataResult);
            }
            catch (AmazonS3Exception awsException)
            {
                // Credential errors get one short message instead of the full exception dump;
                // either way the same error result is returned below.
                if ((awsException.ErrorCode != null) && (awsException.ErrorCode.Equals("InvalidAccessKeyId") || awsException.ErrorCode.Equals("InvalidSecurity")))
                {
                    logger?.WriteError("Permissions Error occurred when writing an object");
                }
                else
                {
                    S3ObjectStore.LogAmazonS3Exception(awsException, logger);
                }

                // Result stays null here; the code is BucketNotFound or ObjectNotFound only for
                // the matching 404 codes, otherwise ResultCode.Error.
                return ObjectStoreResult<Dictionary<string, string>>.Error(S3ObjectStore.InterpretError(awsException), awsException.StatusCode);
            }
            catch (Exception ex)
            {
                logger?.WriteError("Exception: {0}", ex.Message);
                // Non-S3 exceptions are not turned into results, so the caller must catch them.
                throw;
            }


        }

        public ObjectStoreResult<IOStoreObject> GetObject(string key, IOStoreLogger logger = null)
        {
            var request = new GetObjectRequest {
                BucketName = this.Name,
                Key = key,
            };
            try {
                logger?.WriteMessage("GetObject {0} in {1}", request.Key, request.BucketName);

                GetObjectResponse response = S3ObjectStore.Connection.GetObject(request);

                logger?.WriteMessage("GetObject. HTTP response = {0}", response.HttpStatusCode);

                // The object keeps the open response stream, so its Read returns that stream
                // without a second request.
                return ObjectStoreResult.Success(response.HttpStatusCode, (IOStoreObject)(new S3Object(this, key, response.ResponseStream)));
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

                return ObjectStoreResult<IOStoreObject>.Error(S3ObjectStore.InterpretError(awsException), awsException.StatusCode);
            }
            catch (Exception ex)
            {
                logger?.WriteError("Exception: {0}", ex.Message);
                throw;
            }
        }

        public ObjectStoreResult<IOStoreObject> WriteObject(string key, string sourcefilepath, IOStoreLogger logger = null)
        {

            // The SDK uploads from the file at this path; key names the object inside the bucket.
            var request = new PutObjectRequest {
                BucketName = this.Name,
                FilePath = sourcefilepath,
                Key = key,
            };
            try {
                logger?.WriteMessage("PutObject {0} in {1}", request.Key, request.BucketName);

                var response = S3ObjectStore.Connection.PutObject(request);

                logger?.WriteMessage("PutObject. HTTP response = {0}", response.HttpStatusCode);
                // The ETag is only logged, not returned to the caller.
                logger?.WriteMessage("ETag = {0}", response.ETag);

                // No stream is attached, so a later Read on this object issues its own GetObject.
                return ObjectStoreResult.Success(response.HttpStatusCode, (IOStoreObject)(new S3Object(this, key)));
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

                return ObjectStoreResult<IOStoreObject>.Error(S3ObjectStore.InterpretError(awsException), awsException.StatusCode);
            }
            catch (Exception ex)
            {
                logger?.WriteError("Exception: {0}", ex.Message);
                throw;
            }
        }

        public ObjectStoreResult<IOStoreObject> WriteObject(string key, Stream source, IOStoreLogger logger = null)
        {

            // Same as the file overload except the body comes from InputStream instead of
            // FilePath.
            var request = new PutObjectRequest {
                BucketName = this.Name,
                InputStream = source,
                Key = key,
            };
            try {
                logger?.WriteMessage("PutObject {0} in {1}", request.Key, request.BucketName);

                var response = S3ObjectStore.Connection.PutObject(request);

                logger?.WriteMessage("PutObject. HTTP response = {0}", response.HttpStatusCode);
                logger?.WriteMessage("ETag = {0}", response.ETag);

                return ObjectStoreResult.Success(response.HttpStatusCode, (IOStoreObject)(new S3Object(this, key)));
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

                return ObjectStoreResult<IOStoreObject>.Error(S3ObjectStore.InterpretError(awsException), awsException.StatusCode);
            }
            catch (Exception ex)
            {
                logger?.WriteError("Exception: {0}", ex.Message);
                throw;
            }
        }

        public ObjectStoreResult<bool> DeleteObject(string key, IOStoreLogger logger = null)
        {
            logger?.WriteMessage("DeleteObject {0}", key);

            var request = new DeleteObjectRequest() {
                BucketName = this.Name,
                Key = key,
            };
            try
            {
                logger?.WriteMessage("DeleteObject {0} in {1}", request.Key, request.BucketName);

                var response = S3ObjectStore.Connection.DeleteObject(request);

                logger?.WriteMessage("DeleteObject. HTTP response = {0}", response.HttpStatusCode);

                // Success always carries true; failure is reported through the error result, never
                // as false.
                return ObjectStoreResult.Success(response.HttpStatusCode, true);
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

                return ObjectStoreResult<bool>.Error(S3ObjectStore.InterpretError(awsException), awsException.StatusCode);
            }
            catch (Exception ex)
            {
                logger?.WriteError("Exception: {0}", ex.Message);
                throw;
            }
        }

    }
}
