using System.IO;

namespace Meldanix.PlatterManagement.Dependencies
{
    /// <summary>
    /// Temp cache used internally by geh to serve up temp data
    /// </summary>
    public interface ISystemTempCache
    {
        /// <summary>
        /// Returns the id of the item now held in the cache.
        /// </summary>
        long AddFileToCache(string originalFile, long tempCacheID);
        /// <summary>
        /// Stores the stream contents under the name of the original file.
        /// </summary>
        long AddFileToCache(Stream stream, string originalFile, long tempCacheID);
        bool FileExists(long tempCacheItemID);
        /// <summary>
        /// Opens a stream to a cached item; FileExists tells whether the item is there.
        /// </summary>
        Stream OpenCachedFile(long tempCacheItemID);
        FileStream OpenFileStreamToCachedFile(long tempCacheItemID);
    }
}
