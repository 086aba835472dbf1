/*
 * Runs per-bucket operations for a bucket name bound to an S3ObjectStore. Requests go through the
 * store's shared Connection, which is an Amazon S3 client. Each operation builds an AWS SDK
 * request, logs through the optional logger, calls the client, and wraps the HTTP status and
 * payload in an ObjectStoreResult. Exceptions go to ErrorHandling.HandleException; when it returns
 * an error result, that result is converted to the method's result type, and when it returns null,
 * the original exception is rethrown. Objects handed back are S3Object handles bound to a bucket,
 * and uploads choose between a single put and the store's multipart uploader.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;
using Meldanix.ObjectStorage.Data;

namespace Meldanix.ObjectStorage.S3Base
{
    /// <summary>
    /// Holds only the owning store and the bucket name, so an instance is cheap to create.
    /// CopyObject(string) builds a temporary one for the destination.
    /// </summary>
    internal class S3Bucket : IOStoreBucket
    {
        #region Constructors

        /// <summary>
        /// The name is stored as given and not checked; a bad or missing bucket only shows up when
        /// a request fails.
        /// </summary>
        public S3Bucket(S3ObjectStore objectStore, string name)
        {
            S3ObjectStore = objectStore;
            Name          = name;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The interface view of the same store; the concrete S3ObjectStore below is what gives
        /// access to Connection, the multipart threshold and the uploader factory.
        /// </summary>
        public IObjectStore ObjectStore => S3ObjectStore;

        internal S3ObjectStore S3ObjectStore { get; private set; }
        public string Name { get; private set; }
        /// <summary>
        /// Comes straight from the store, so every bucket on one store reports the same Url.
        /// </summary>
        public string Url => S3ObjectStore.Url;

        #endregion

        #region Public Methods

        /// <summary>
        /// Passes a null logger to the store, so this check writes no log messages even when other
        /// calls on the bucket do.
        /// </summary>
        public ObjectStoreResult<bool> CanAccess()
        {
            return S3ObjectStore.CanAccessBucket(Name, null);
        }

        public ObjectStoreResult<bool> Head(IOStoreLogger logger = null)
        {
            return S3Util.HeadBucket(S3ObjectStore.Connection, Name, logger);
        }

        public ObjectStoreResult<string> GetPolicy(IOStoreLogger logger = null)
        {
            var request = new GetBucketPolicyRequest
            {
                BucketName = Name
            };

            try
            {
                logger?.WriteMessage("GetPolicy for {0}", request.BucketName);

                // Returns the policy document exactly as the service sends it, with no parsing.
                var response = S3ObjectStore.Connection.GetBucketPolicy(request);

                return ObjectStoreResultT.Success<string>(response.HttpStatusCode, response.Policy);
            }
            catch (Exception ex)
            {
                // A null result means the handler chose not to absorb this exception; the bare
                // throw then rethrows it with its stack trace intact.
                var error = ErrorHandling.HandleException(ex, logger, "GetPolicy");
                if (error != null)
                    return error.CopyError<string>();
                throw;
            }
        }

        public ObjectStoreResult<EncryptionType> GetEncryptionType(IOStoreLogger logger = null)
        {
            var request = new GetBucketEncryptionRequest
            {
                BucketName = Name
            };

            try
            {
                logger?.WriteMessage("GetEncryptionType for {0}", request.BucketName);

                var response   = S3ObjectStore.Connection.GetBucketEncryption(request);
                var encType    = EncryptionType.None;
                // Only the first rule is examined. An empty rule list leaves encType as None.
                // Algorithms are matched case-insensitively, so "aes256" maps to ServerAES256 and
                // "AWS:KMS" to AWSKMS. Any other value becomes Unknown.
                var serverRule = response.ServerSideEncryptionConfiguration.ServerSideEncryptionRules;

                if (serverRule.Count > 0)
                {
                    var algo = serverRule[0].ServerSideEncryptionByDefault.ServerSideEncryptionAlgorithm.Value;
                    if (algo.Equals("AES256", StringComparison.OrdinalIgnoreCase))
                        encType = EncryptionType.ServerAES256;
                    else if (algo.Equals("aws:kms", StringComparison.OrdinalIgnoreCase))
                        encType = EncryptionType.AWSKMS;
                    else
                        encType = EncryptionType.Unknown;
                }

                return ObjectStoreResultT.Success<EncryptionType>(response.HttpStatusCode, encType);
            }
            catch (Exception ex)
            {
                var error = ErrorHandling.HandleException(ex, logger, "GetEncryptionType");
                if (error != null)
                    return error.CopyError<EncryptionType>();
                throw;
            }
        }

        public ObjectStoreResult<List<ObjectData>> ListObjects(string keyPrefix, IOStoreLogger logger = null)
        {
            // Fetches only the first page, with no marker and up to 1000 keys, and drops the
            // truncation flag, so a caller cannot tell whether more keys exist. On failure the
            // error code and HTTP code are carried over unchanged.
            var result = ListObjects(keyPrefix, "", 1000, logger);
            return result.IsSuccess
                       ? ObjectStoreResultT.Success<List<ObjectData>>(result.HttpCode, result.Result.Item1)
                       : ObjectStoreResult<List<ObjectData>>.Error(result.ErrorCode, result.HttpCode);
        }

        /// <summary>
        /// Returns one page plus the response's IsTruncated flag. To continue listing, a caller
        /// passes the last returned key as keyMarker, and the listing resumes after that key.
        /// </summary>
        public ObjectStoreResult<Tuple<List<ObjectData>, bool>> ListObjects(string       keyPrefix, string keyMarker, int maxEntries = 1000,
                                                                            IOStoreLogger logger = null)
        {
            try
            {
                // The branch only changes the log text; an empty or whitespace prefix is still
                // sent as-is in the request.
                if (!string.IsNullOrWhiteSpace(keyPrefix))
                {
                    logger?.WriteMessage("ListObjects for {0} in {1}", keyPrefix, Name);
                }
                else
                {
                    logger?.WriteMessage("ListObjects for {0}", Name);
                }

                var request = new ListObjectsRequest
                {
                    BucketName = Name,
                    Prefix     = keyPrefix,
                    MaxKeys    = maxEntries
                };
                // A null, empty or whitespace marker is left unset, so the listing starts from the
                // first key.
                if (!string.IsNullOrWhiteSpace(keyMarker))
                    request.Marker = keyMarker;

                var response    = S3ObjectStore.Connection.ListObjects(request);
                var objectsData = new List<ObjectData>();

                foreach (var obj in response.S3Objects)
                {
                    // Every listed entry is marked as existing. Owner uses the display name when
                    // it is non-blank and falls back to the owner Id otherwise.
                    objectsData.Add(new ObjectData
                    {
                        Key          = obj.Key,
                        Exists       = true,
                        LastModified = obj.LastModified,
                        Owner = !string.IsNullOrWhiteSpace(obj.Owner.DisplayName)
                                    ? obj.Owner.DisplayName
                                    : obj.Owner.Id,
                        Size         = obj.Size,
                        ETag         = obj.ETag,
                        StorageClass = obj.StorageClass.Value
                    });
                }

                return ObjectStoreResultT.Success<Tuple<List<ObjectData>, bool>>(
                    response.HttpStatusCode, new Tuple<List<ObjectData>, bool>(objectsData, response.IsTruncated));
            }
            catch (Exception ex)
            {
                var error = ErrorHandling.HandleException(ex, logger, "ListObjects");
                if (error != null)
                    return error.CopyError<Tuple<List<ObjectData>, bool>>();
                throw;
            }
        }

        /// <summary>
        /// Uses a metadata (HEAD) request, so no object body is downloaded. Owner stays null
        /// because this response type carries no owner.
        /// </summary>
        public ObjectStoreResult<ObjectData> GetObjectData(string key, IOStoreLogger logger = null)
        {
            var request = new GetObjectMetadataRequest
            {
                BucketName = Name,
                Key        = key
            };
            try
            {
                logger?.WriteMessage("GetObjectData {0} in {1}", request.Key, request.BucketName);

                var response = S3ObjectStore.Connection.GetObjectMetadata(request);
                var oData = new ObjectData
                {
                    Key          = key,
                    Exists       = true,
                    LastModified = response.LastModified,
                    Owner        = null,
                    Size         = response.ContentLength,
                    ETag         = response.ETag,
                    StorageClass = response.StorageClass?.Value
                };

                return ObjectStoreResultT.Success<ObjectData>(response.HttpStatusCode, oData);
            }
            catch (AmazonS3Exception e)
            {
                // A missing key is reported as a success with Exists false and the exception's
                // status code, for example 404. Callers must test Exists, not just IsSuccess. Any
                // other S3 error code falls through to the shared handler.
                if (e.ErrorCode == "NotFound" || e.ErrorCode == "NoSuchKey")
                {
                    var oData = new ObjectData
                    {
                        Key    = key,
                        Exists = false
                    };

                    return ObjectStoreResultT.Success<ObjectData>(e.StatusCode, oData);
                }

                var err = ErrorHandling.HandleException(e, logger, "GetObjectData");
                if (err != null)
                    return err.CopyError<ObjectData>();
                throw;
            }
            catch (Exception ex)
            {
                var error = ErrorHandling.HandleException(ex, logger, "GetObjectData");
                if (error != null)
                    return error.CopyError<ObjectData>();
                throw;
            }
        }

        public ObjectStoreResult<Dictionary<string, string>> GetObjectMetadata(string key, IOStoreLogger logger = null)
        {
            var request = new GetObjectMetadataRequest
            {
                BucketName = Name,
                Key        = key
            };

            try
            {
                logger?.WriteMessage("GetObjectMetadata {0} in {1}", request.Key, request.BucketName);

                var response = S3ObjectStore.Connection.GetObjectMetadata(request);
                // Hands the SDK's metadata collection to S3Util for conversion into a plain string
                // dictionary.
                var metadata = S3Util.ConvertMetadata(response.Metadata);

                return ObjectStoreResultT.Success<Dictionary<string, string>>(response.HttpStatusCode, metadata);
            }
            catch (Exception ex)
            {
                var error = ErrorHandling.HandleException(ex, logger, "GetObjectMetadata");
                if (error != null)
                    return error.CopyError<Dictionary<string, string>>();
                throw;
            }
        }

        public ObjectStoreResult<IOStoreObject> GetObject(string key, IOStoreLogger logger = null)
        {
            var request = new GetObjectRequest
            {
                BucketName = Name,
                Key        = key
            };
            try
            {
                logger?.WriteMessage("GetObject {0} in {1}", request.Key, request.BucketName);

                var response = S3ObjectStore.Connection.GetObject(request);
                // The open response stream is passed into the S3Object and not disposed here, so
                // reading and closing the body is left to the returned object.
                return ObjectStoreResult<IOStoreObject>.Success(response.HttpStatusCode,
                                                                new S3Object(this, key, response.ResponseStream));
            }
            catch (Exception ex)
            {
                var error = ErrorHandling.HandleException(ex, logger, "GetObject");
                if (error != null)
                    return error.CopyError<IOStoreObject>();
                throw;
            }
        }

        /// <summary>
        /// Only builds a handle; no request is sent and the key is not checked for existence.
        /// </summary>
        public IOStoreObject GetIOStoreObject(string key)
        {
            return new S3Object(this, key);
        }

        public ObjectStoreResult<IOStoreObject> CopyObject(string key, IOStoreBucket destinationBucket,
                                                           IOStoreLogger logger = null)
        {
            try
            {
                logger?.WriteMessage("CopyObject {0} from {1} to {2}", key, Name, destinationBucket.Name);

                // The object keeps the same key in the destination, and only the destination's
                // Name goes into the request.
                var response = S3ObjectStore.Connection.CopyObject(Name, key, destinationBucket.Name, key);
                logger?.WriteMessage("ETag = {0}", response.ETag);

                // The cast requires the destination to be an S3Bucket. Any other implementation
                // throws here after the copy has already run, and that exception goes to the same
                // handler.
                return ObjectStoreResult<IOStoreObject>.Success(response.HttpStatusCode,
                                                                new S3Object((S3Bucket) destinationBucket, key));
            }
            catch (Exception ex)
            {
                var error = ErrorHandling.HandleException(ex, logger, "CopyObject");
                if (error != null)
                    return error.CopyError<IOStoreObject>();
                throw;
            }
        }

        public ObjectStoreResult<IOStoreObject> CopyObject(string key, string destinationBucket,
                                                           IOStoreLogger logger = null)
        {
            // The destination is wrapped on this bucket's own store, so the copy uses the same
            // connection and only the bucket name differs.
            return CopyObject(key, new S3Bucket(S3ObjectStore, destinationBucket), logger);
        }

        public ObjectStoreResult<IOStoreObject> WriteObject(string key, Source source, Encryption encryption = null,
                                                            IOStoreLogger logger = null)
        {
            try
            {
                // The LocalStream is disposed when the using block ends, which is after PutObject
                // has returned.
                using (var stream = new LocalStream(source))
                {
                    logger?.WriteMessage("PutObject {0} in {1}", key, Name);

                    var request = new PutObjectRequest
                    {
                        BucketName  = Name,
                        Key         = key,
                        InputStream = stream
                    };

                    // These flags, copied from the Source, tell the SDK whether to rewind the
                    // stream before sending and whether it may close the stream.
                    request.AutoResetStreamPosition = source.AutoResetStreamPosition;
                    request.AutoCloseStream         = source.AutoCloseStream;
                    if (encryption != null)
                    {
                        // KMS sets both the method and the key id. AES256 sets only the method.
                        // None, Unknown or any other type leaves the request with no server-side
                        // encryption settings.
                        if (encryption.Type == EncryptionType.AWSKMS)
                        {
                            request.ServerSideEncryptionMethod                    = ServerSideEncryptionMethod.AWSKMS;
                            request.ServerSideEncryptionKeyManagementServiceKeyId = encryption.KeyManagementServiceKeyId;
                        }
                        else
                        {
                            if (encryption.Type == EncryptionType.ServerAES256)
                                request.ServerSideEncryptionMethod = ServerSideEncryptionMethod.AES256;
                        }
                    }

                    var response = S3ObjectStore.Connection.PutObject(request);
                    logger?.WriteMessage("ETag = {0}", response.ETag);

                    return ObjectStoreResult<IOStoreObject>.Success(response.HttpStatusCode,
                                                                    new S3Object(this, key));
                }
            }
            catch (Exception ex)
            {
                var error = ErrorHandling.HandleException(ex, logger, "WriteObject");
                if (error != null)
                    return error.CopyError<IOStoreObject>();
                throw;
            }
        }

        public ObjectStoreResult<IOStoreObject> UploadObject(string key, Source source, bool resumable,
                                                             Encryption encryption = null, IOStoreLogger logger = null)
        {
            try
            {
                logger?.WriteMessage("UploadObject {0} in {1}", key, Name);

                // A single put is used when the store lacks multipart support or the stream is
                // below the threshold. For example, with a 10 MiB threshold a 3 MiB stream goes
                // through WriteObject. Reading Length needs a seekable stream; a non-seekable one
                // throws, and the catch below handles that exception.
                if (!ObjectStore.SupportsMultipartUpload ||
                    source.SourceStream.Length < S3ObjectStore.MultiPartUploadThreshold)
                {
                    return WriteObject(key, source, encryption, logger);
                }

                var uploader = GetMultipartUploader();
                // When resumable is set, the uploader may continue an earlier upload of this key;
                // otherwise a fresh multipart upload of the whole source is made.
                if (resumable)
                {
                    return uploader.ResumeOrStartMultipartUpload(key, source, encryption, logger);
                }

                return uploader.UploadObjectInParts(key, source, false, encryption, logger);
            }
            catch (Exception ex)
            {
                var error = ErrorHandling.HandleException(ex, logger, "UploadObject");
                if (error != null)
                    return error.CopyError<IOStoreObject>();
                throw;
            }
        }

        public IOStoreMultipartUploader GetMultipartUploader()
        {
            // The store supplies the uploader for this bucket, so multipart settings stay with the
            // store.
            return S3ObjectStore.GetMultipartUploaderForBucket(this);
        }

        public ObjectStoreResult DeleteObject(string key, IOStoreLogger logger = null)
        {
            var request = new DeleteObjectRequest
            {
                BucketName = Name,
                Key        = key
            };
            try
            {
                logger?.WriteMessage("DeleteObject {0} in {1}", request.Key, request.BucketName);

                var response = S3ObjectStore.Connection.DeleteObject(request);
                // Only the status code is reported, because the delete returns no payload.
                return ObjectStoreResultT.Success<HttpStatusCode>(response.HttpStatusCode);
            }
            catch (Exception ex)
            {
                var error = ErrorHandling.HandleException(ex, logger, "DeleteObject");
                // The error is returned directly without conversion, because this method's result
                // type is the untyped ObjectStoreResult.
                if (error != null)
                    return error;
                throw;
            }
        }

        #endregion
    }
}
