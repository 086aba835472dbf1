using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core;

/// <summary>
/// Internal interface for caching data and retrieving data yet to be cached
/// </summary>
internal interface IDataSourceCachePrivate : IDataSourceCache
{
    /// <summary>
    /// Gets the name of the data source that this cache is for.
    /// </summary>
    string DataSourceName { get; }

    /// <summary>
    /// Retrieves a cached item or loads it from the database.
    /// </summary>
    /// <typeparam name="T">The type of the item to retrieve.</typeparam>
    /// <param name="loader">The function to load the item.</param>
    /// <param name="cacheKey">An optional cache key.</param>
    /// <returns>The cached or loaded object.</returns>
    T GetCachedItem<T>(Func<string, T> loader, string cacheKey = null) where T : class;

    /// <summary>
    /// Retrieves and caches a map from a related id to one or more linked child ids.
    /// OR Retrieves a cached map from a related id to one or more linked child ids.
    /// </summary>
    /// <typeparam name="K">The type of the related ID.</typeparam>
    /// <typeparam name="T">The type of the map.</typeparam>
    /// <param name="cacheKey">The cache key for the map.</param>
    /// <param name="key">The related ID.</param>
    /// <param name="loader">A method to load the map from the database.</param>
    /// <returns>The requested map.</returns>
    T GetOrAddAssociationMap<K, T>(string cacheKey, K key, Func<T> loader);

    /// <summary>
    /// Creates a user-defined cache for this data source.
    /// </summary>
    /// <returns>The new cache instance.</returns>
    IUserDefinedCache GetUserDefinedCache();

    /// <summary>
    /// Clears the WorkView cache specific to this data source only
    /// </summary>
    void ClearWorkViewCache();

    /// <summary>
    /// Removes an item by its cache key.
    /// </summary>
    /// <param name="cacheKeyName">The cache key.</param>
    void RemoveItemByKey(string cacheKeyName);

    /// <summary>
    /// Removes an item by its type.
    /// </summary>
    /// <typeparam name="T">The item type.</typeparam>
    void RemoveItem<T>() where T : class;

    #region Association Queries
    /// <summary>
    /// Each map is keyed by a related ID and lists the linked child IDs.
    /// </summary>
    IDictionary<long, IDictionary<long, List<long>>> GetResourcesByObjectTypeByParentIDMap();
    /// <summary>
    /// For each calendar ID, the list holds pairs of long values rather than single IDs.
    /// </summary>
    IDictionary<long, List<KeyValuePair<long, long>>> GetFiltersByCalendarIDMap();
    IDictionary<long, List<long>> GetApplicationsByClassIDMap();
    IDictionary<long, List<long>> GetAttributesByClassIDMap();
    IDictionary<long, List<long>> GetClassesByApplicationIDMap();
    IDictionary<long, List<long>> GetFilterBarsByApplicationIDMap();
    IDictionary<long, List<long>> GetObjectHeaderFootersByClassIDMap();
    IDictionary<long, List<long>> GetObjectHeaderFooterCellsByObjectHeaderFooterIDMap();
    /// <summary>
    /// Returns a flat list of filter IDs rather than a map.
    /// </summary>
    IList<long> GetListOfFilterIDsUsedByDataSets();
    #endregion
}
