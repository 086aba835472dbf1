/*
 * Defines the store-level contract: identity, multipart capability and threshold, supported APIs
 * and encryption types, and bucket listing, creation, lookup, deletion and access checks. A store
 * is also disposable.
 */
using Meldanix.ObjectStorage.Data;
using System;
using System.Collections.Generic;

namespace Meldanix.ObjectStorage
{
    /// <summary>
    /// Vendor kinds use 10 and 20, apart from the generic S3 kinds 1 and 2.
    /// </summary>
    public enum ObjectStoreType
    {
        Unknown = 0,
        S3Minimum = 1,
        S3Multipart = 2,
        AWS = 10,
        NetApp = 20
    }

    public interface IObjectStore : IDisposable
    {
        String Name { get; }
        String Url { get; }

        Boolean SupportsMultipartUpload { get; }
        long MultiPartUploadThreshold { get; set; }
        List<String> SupportedAPIs { get; }
        List<EncryptionType> SupportedEncryptionTypes { get; }

        ObjectStoreResult<List<BucketData>> ListBuckets(IOStoreLogger logger = null);

        ObjectStoreResult<IOStoreBucket> CreateBucket(String bucketName, IOStoreLogger logger = null);

        IOStoreBucket GetBucket(String bucketName);

        ObjectStoreResult DeleteBucket(String bucketName, IOStoreLogger logger = null);

        ObjectStoreResult<bool> CanAccessBucket(String bucketName, IOStoreLogger logger = null);
    }
}
