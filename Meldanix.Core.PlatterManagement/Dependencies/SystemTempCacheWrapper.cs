/*
 * Adds files to the temporary cache and opens cached items by ID. Adds need the session and return
 * the new item's ID. Lookups go by data source name, and the methods return null or false when no
 * item has the given ID.
 */
using Meldanix.PlatterManagement.Dependencies;
using System.IO;

namespace Meldanix.Core.PlatterManagement.Dependencies
{
  /// <summary>
  /// This class is a wrapper around the Core Platter Management Temporary Cache
  /// </summary>
  class SystemTempCacheWrapper : ISystemTempCache
  {
    private Session _session;

    internal SystemTempCacheWrapper(Session session)
    {
      _session = session;
    }

    public long AddFileToCache(string originalFile, long tempCacheID)
    {
      // Both add overloads pass no flags and return only the ID of the created cache item.
      return TemporaryCache.AddFileToCache(_session, originalFile, tempCacheID, TemporaryCacheFlags.None).ID;
    }

    public long AddFileToCache(Stream stream, string originalFile, long tempCacheID)
    {
      return TemporaryCache.AddFileToCache(_session, stream, originalFile, tempCacheID, TemporaryCacheFlags.None).ID;
    }

    public bool FileExists(long tempCacheItemID)
    {
      // True only when the lookup finds an item; the file is not opened.
      return TemporaryCache.GetFileFromCache(_session.DataSourceName, tempCacheItemID) != null;
    }

    public Stream OpenCachedFile(long tempCacheItemID)
    {
      TemporaryCacheItem fileFromCache = TemporaryCache.GetFileFromCache(_session.DataSourceName, tempCacheItemID);
      // A missing item gives null here, not an exception.
      if (fileFromCache == null) { return null; }
      return fileFromCache.GetStream(_session);
    }

    public FileStream OpenFileStreamToCachedFile(long tempCacheItemID)
    {
      TemporaryCacheItem fileFromCache = TemporaryCache.GetFileFromCache(_session.DataSourceName, tempCacheItemID);
      if (fileFromCache == null) { return null; }
      return fileFromCache.GetFileStream(_session);
    }
  }
}
