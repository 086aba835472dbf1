/*
 * Caches user-defined items by user number: filters, filter bar items, their settings, and generic
 * collections built by a loader the caller supplies, which takes a string and a long. Separate
 * clear methods take a type, a key, or only a user number.
 */
using System;

namespace Meldanix.WorkView.Internal
{
  internal interface IUserDefinedCache
  {
    ICoreObjectList<IFilter> GetUserDefinedFilters(long userNum);
    T GetUserDefinedCollection<T>(long usernum, Func<string, long, T> loader) where T : class;
    T GetUserDefinedCollection<T>(long usernum, string cacheKey, Func<string, long, T> loader) where T : class;
    void ClearUserDefinedCollection<T>(long usernum) where T : class;
    void ClearUserDefinedCollection(long usernum, string cacheKey);
    void ClearUserDefinedCache(long usernum);
    ICoreObjectList<IFilterBarItem> GetUserDefinedFilterBarItems(long userNum);
    ICoreObjectList<IFilterBarItemUserSettings> GetFilterBarItemUserSettings(long userNum);
  }
}
