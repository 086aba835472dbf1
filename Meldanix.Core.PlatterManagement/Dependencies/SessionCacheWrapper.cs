using System;
using Meldanix.Core.Data;
using Meldanix.Core.Text;
using Meldanix.PlatterManagement.Dependencies;

namespace Meldanix.Core.PlatterManagement.Dependencies
{
  /// <summary>
  /// This class is a wrapper around the Session's cache
  /// </summary>
  class SessionCacheWrapper : ISessionCache
  {
    private Session _session;

    internal SessionCacheWrapper(Session session)
    {
      _session = session;
    }

    public bool TryGetNonUNCFileCache<T>(out T cache)
    {
      return _session.Cache.TryGetItem(CacheKey.NonUNCFileCache, out cache);
    }

    public void AddNonUNCFileCache<T>(T cache, bool removeExisting)
    {
      _session.Cache.AddItem(CacheKey.NonUNCFileCache, cache, removeExisting);
    }

    /// <summary>
    /// Removes the page reference cache item for the specified document and revision.
    /// </summary>
    /// <param name="documentID">The document ID</param>
    /// <param name="revisionID">The revision ID</param>
    public void RemovePageReferenceCacheItem(long documentID, long revisionID)
    {
      // Clears the in-session entry only if that cache exists. The stored page references are
      // removed either way.
      if (_session.Cache.TryGetItem(CacheKey.PageReferenceCache, out PageReferenceCache pageReferenceCache))
      {
        pageReferenceCache.RemovePageReferenceCacheItem(documentID, revisionID);
      }
      PageReferenceDataAccessRegistry.Instance.GetService().Create(_session.DataSourceName).RemoveReferencesForDocument(documentID, revisionID);
    }

    public T GetOrAddItem<T>(string cacheKey, Func<T> loader)
    {
      // cacheKey must match a CacheKey member name exactly; otherwise Enum.Parse throws
      // ArgumentException.
      return _session.Cache.GetOrAddItem((CacheKey)Enum.Parse(typeof(CacheKey), cacheKey), loader);
    }
  }
}
