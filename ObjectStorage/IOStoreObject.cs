using System.IO;
using System.Collections.Generic;

namespace ObjectStorage
{
    /// <summary>
    /// Object handle returned by reads and writes. Key is the object key within Bucket.
    /// </summary>
    public interface IOStoreObject
    {
        IOStoreBucket Bucket { get; }
        string Key { get; }
        
        /// <summary>
        /// Fetches metadata from the server on each call; nothing is cached.
        /// </summary>
        ObjectStoreResult<Dictionary<string, string>> GetObjectMetadata(IOStoreLogger logger = null);

        /// <summary> Allow the stream to be read from the front */
        ObjectStoreResult<Stream> Read(IOStoreLogger logger = null);
    }
}
