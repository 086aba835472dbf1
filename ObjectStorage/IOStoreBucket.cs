using System.IO;

namespace ObjectStorage
{

    /// <summary>
    /// Handle to a named bucket. Holding one does not mean the bucket exists; CanAccess checks
    /// that.
    /// </summary>
    public interface IOStoreBucket
    {
        /// <summary> Present the object store */
        IObjectStore ObjectStore { get; }
        /// <summary>
        /// Name as given when the handle was made; it is not validated.
        /// </summary>
        string Name { get; }

        /// <summary> Check if a bucket exists and can be accessed using the given credentials */
        ObjectStoreResult<bool> CanAccess();

        /// <summary> Get the metadata from an object */
        ObjectStoreResult<System.Collections.Generic.Dictionary<string, string>> GetObjectMetadata(string key, IOStoreLogger logger = null);

        /// <summary> Get an object from the bucket */
        ObjectStoreResult<IOStoreObject> GetObject(string key, IOStoreLogger logger = null);

        /// <summary> Write an object from a file */
        ObjectStoreResult<IOStoreObject> WriteObject(string key, string sourcefilepath, IOStoreLogger logger = null);

        /// <summary> Write an object from a stream */
        ObjectStoreResult<IOStoreObject> WriteObject(string key, Stream source, IOStoreLogger logger = null);

        /// <summary> Delete an object */
        ObjectStoreResult<bool> DeleteObject(string key, IOStoreLogger logger = null);
    }
}
