/*
 * Defines the encryption modes a store can report and the bucket handle contract: bucket-level
 * queries for access, head, policy, encryption and object listings, then per-object reads, copies,
 * writes and deletes, plus access to a multipart uploader. Apart from the properties, every member
 * except GetIOStoreObject and GetMultipartUploader returns an ObjectStoreResult.
 */
using Meldanix.ObjectStorage.Data;
using System;
using System.Collections.Generic;

namespace Meldanix.ObjectStorage
{
    /// <summary>
    /// Unknown holds 0, the default of an unset field, and is kept apart from None.
    /// </summary>
    public enum EncryptionType
    {
        Unknown = 0,
        None = 1,
        AWSKMS = 2,
        ServerAES256 = 3
    }

    public interface IOStoreBucket
    {
        IObjectStore ObjectStore { get; }
        String Name { get; }
        String Url { get; }

        // Bucket functions
        ObjectStoreResult<Boolean> CanAccess();
        ObjectStoreResult<Boolean> Head(IOStoreLogger logger = null);
        ObjectStoreResult<String> GetPolicy(IOStoreLogger logger = null);
        ObjectStoreResult<EncryptionType> GetEncryptionType(IOStoreLogger logger = null);
        ObjectStoreResult<List<ObjectData>> ListObjects(String keyPrefix, IOStoreLogger logger = null);
        /// <summary>
        /// Takes a start marker and a page size defaulting to 1000, and pairs the listed objects
        /// with a Boolean flag.
        /// </summary>
        ObjectStoreResult<Tuple<List<ObjectData>, Boolean>> ListObjects(String keyPrefix, String keyMarker, int maxEntries = 1000, IOStoreLogger logger = null);

        ObjectStoreResult<ObjectData> GetObjectData(String key, IOStoreLogger logger = null);
        ObjectStoreResult<Dictionary<string, string>> GetObjectMetadata(String key, IOStoreLogger logger = null);

        // Object functions
        ObjectStoreResult<IOStoreObject> GetObject(String key, IOStoreLogger logger = null);
        /// <summary>
        /// Returns the handle directly, with no result wrapper, unlike GetObject.
        /// </summary>
        IOStoreObject GetIOStoreObject(String key);

        /// <summary>
        /// The destination is given as a bucket handle here and as a bucket name in the next
        /// overload.
        /// </summary>
        ObjectStoreResult<IOStoreObject> CopyObject(String key, IOStoreBucket destinationBucket, IOStoreLogger logger = null);
        ObjectStoreResult<IOStoreObject> CopyObject(String key, String destinationBucket, IOStoreLogger logger = null);

        ObjectStoreResult<IOStoreObject> WriteObject(String key, Source source, Encryption encryption = null,
            IOStoreLogger logger = null);
        /// <summary>
        /// Differs from WriteObject by the resumable flag; encryption and logger are optional in
        /// both.
        /// </summary>
        ObjectStoreResult<IOStoreObject> UploadObject(String key, Source source, Boolean resumable, Encryption encryption = null,
            IOStoreLogger logger = null);

        // MultiPart Uploads
        IOStoreMultipartUploader GetMultipartUploader();

        ObjectStoreResult DeleteObject(String key, IOStoreLogger logger = null);
    }
}
