using System;
using System.Collections.Generic;

namespace ObjectStorage
{
    /// <summary> 
    /// Represents a set of storage objects a container for the objects. 
    /// </summary>
    public interface IObjectStore
    {
        /// <summary> Return the public identifier for the collection. */
        string Url { get; }

        /// <summary> 
        /// Enumerate all the Buckets in this Object Store.
        /// </summary>
        ObjectStoreResult<List<BucketData>> ListBuckets(IOStoreLogger logger = null);

        /// <summary> Create a Bucket of the specified name.  
        /// The name serves as a unique identifier for the Bucket and cannot be an empty string. 
        /// </summary>
        ObjectStoreResult<IOStoreBucket> CreateBucket(string bucketName, IOStoreLogger logger = null);

        /// <summary> Return the Bucket object for the specified Bucket name. */
        IOStoreBucket GetBucket(string bucketName);

        /// <summary> Deletes the specified Bucket from the ObjectStore. */
        /// The specified Bucket must be empty.
        ObjectStoreResult<bool> DeleteBucket(string bucketName, IOStoreLogger logger = null);

        /// <summary> Check if a bucket exists and can be accessed using the given credentials */
        ObjectStoreResult<bool> CanAccessBucket(string bucketName, IOStoreLogger logger = null);
    }
}
