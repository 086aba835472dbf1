using System.IO;

using Meldanix.ObjectStorage;

namespace Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage
{
    /// <summary>
    /// Defines operations against an S3 upload cache. The concrete implementation includes an ICacheIdFileManager instance.
    /// </summary>
    public interface IS3UploadCache
    {
        /// <summary>
        /// The base name of the cache directory
        /// </summary>
        string CachePath { get; }

        /// <summary>
        /// Delete a file from the cache
        /// </summary>
        /// <param name="relativeFilePath">The file to delete including any implicit folder.</param>
        void DeleteFileFromCache(string relativeFilePath);

        /// <summary>
        /// Whether a file exists in the cache or not
        /// </summary>
        /// <param name="relativeFilePath">The file to check including any implicit folder.</param>
        /// <returns>True if the file exists in the cache; false otherwise</returns>
        bool ExistsInCache(string relativeFilePath);

        /// <summary>
        /// Gets the number of bytes that are in the file in the cache
        /// </summary>
        /// <param name="relativeFilePath">The file to check including any implicit folder.</param>
        /// <returns>The file size</returns>
        long GetFileSizeInCache(string relativeFilePath);

        /// <summary>
        /// Gets the physical path to the file in the cache
        /// </summary>
        /// <param name="relativeFilePath">The file to check including any implicit folder.</param>
        string GetFullFilePathInCache(string relativeFilePath);

        /// <summary>
        /// Mounts the file cache directory; throws if the cache doesn't exist at the expected location.
        /// </summary>
        /// <param name="installID">usually just the bare Install ID.</param>
        void MountCache(string installID);

        /// <summary>
        /// Read the requested file.
        /// </summary>
        /// <param name="relativeFilePath">The file to read including any implicit folder.</param>
        /// <param name="bucket">The S3 bucket object</param>
        /// <param name="logging">The OStorage logging instance.</param>
        /// <returns>A stream that downloads the file from the bucket.</returns>
        Stream Read(string relativeFilePath, IOStoreBucket bucket, IOStoreLogger logging);

        /// <summary>
        /// Read the requested file from cache
        /// </summary>
        /// <param name="relativeFilePath">The file to read including any implicit folder.</param>
        /// <returns>A stream that downloads the file from the bucket.</returns>
        Stream ReadFromCache(string relativeFilePath);

        /// <summary>
        /// Read the requested file.  Doesn't throw an exception as long as the cache file exists.
        /// </summary>
        /// <param name="relativeFilePath">The file to read including any implicit folder.</param>
        /// <returns>A stream that downloads the file from the bucket or null if not in the cache.</returns>
        Stream TryReadFromCache(string relativeFilePath);

        /// <summary>
        /// Copy the requested file to the bucket and delete it from the local cache.
        /// </summary>
        /// <param name="relativeFilePath">The file to read including any implicit folder.</param>
        /// <param name="bucket">The S3 bucket object</param>
        /// <param name="bucketEncryption">A value to use to encrypt new folders in the bucket; usually the same Encryption for the bucket.</param>
        /// <param name="logging">The OStorage logging instance.</param>
        /// <returns>Upload results</returns>
        IOStoreObject UploadFromCache(string relativeFilePath, IOStoreBucket bucket, Encryption bucketEncryption, IOStoreLogger logging);

        /// <summary>
        /// Write the file to the cache
        /// </summary>
        /// <param name="relativeFilePath">The file to write including any implicit folder.</param>
        /// <param name="source">The source stream for the file.</param>
        /// <remarks>
        /// this will create an empty file that is waiting to be uploaded later.
        /// </remarks>
        void WriteToCache(string relativeFilePath, Stream source);
    }
}
