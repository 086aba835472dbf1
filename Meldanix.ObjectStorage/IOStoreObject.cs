using Meldanix.ObjectStorage.Data;
using System;
using System.Collections.Generic;
using System.IO;

namespace Meldanix.ObjectStorage
{
    public interface IOStoreObject : IDisposable
    {
        IOStoreBucket Bucket { get; }
        String Key { get; }

        // Call when something changes on the bucket on which this object is hosted and may change what this object is pointing to
        void ClearCachedData();

        ObjectStoreResult<ObjectData> GetObjectData(IOStoreLogger logger = null);
        ObjectStoreResult<Dictionary<string, string>> GetObjectMetadata(IOStoreLogger logger = null);

        ObjectStoreResult<Stream> Read(IOStoreLogger logger = null);
        /// <summary>
        /// Start and end are byte offsets within the object.
        /// </summary>
        ObjectStoreResult<Stream> ReadRange(long start, long end, IOStoreLogger logger = null);
    }
}
