using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using System;
using FenteLor;
using System.Collections.Generic;
using System.Linq;
using Schema = FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Provides database access functionality for tempcache items
    /// </summary>
    public class TemporaryCacheContext : ITemporaryCacheContext
    {
        /// <summary>
        /// Set once by the constructor and used by every method of this class.
        /// </summary>
        private DatabaseContext _context;

        /// <summary>
        /// Internal so that callers go through the static Create overloads.
        /// </summary>
        internal TemporaryCacheContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Get a new <c>ITemporaryCacheContext</c>.
        /// </summary>
        /// <param name="dataSourceName">
        /// The data source name. The data source must exist.
        /// </param>
        /// <returns>The initialized <c>ITemporaryCacheContext</c></returns>
        /// <exception cref="ArgumentNullException">
        /// If <paramref name="dataSourceName"/> is null.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// If <paramref name="dataSourceName"/> is empty.
        /// </exception>
        /// <exception cref="DataSourceNotFoundException"/>
        public static ITemporaryCacheContext Create(string dataSourceName)
        {
            // Opens a new DatabaseContext for every call, so instances do not share transactions
            // unless built from one context.
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Get a new <c>ITemporaryCacheContext</c>.
        /// </summary>
        /// <param name="context">The database context.</param>
        /// <returns>The initialized <c>ITemporaryCacheContext</c></returns>
        /// <exception cref="ArgumentNullException">
        /// If <paramref name="context"/> is null.
        /// </exception>
        public static ITemporaryCacheContext Create(DatabaseContext context)
        {
            // Wraps the given context without copying it, so state held by that context is shared
            // with other users of it.
            return new TemporaryCacheContext(context);
        }

        /// <summary>
        /// Looks up a cache header by TEMPCACHENUM; the one placeholder is the cache number.
        /// </summary>
        private static IQuery _tempcacheQuery =
            Select.From<tempcache>().Where.Column(Schema.tempcache.Columns.TEMPCACHENUM).Equals.Value
            .EndQuery;

        /// <summary>Gets the temporary cache with specified identifier.</summary>
        /// <param name="cachenum">The <c>cachenum</c></param>
        /// <returns> The associated <c>tempcache</c></returns>
        /// <exception cref="DataSourceNotFoundException"> The execution data source was not found</exception>
        /// <exception cref="QueryException"> Query could not be executed </exception>
        public tempcache GetTemporaryCache(long cachenum)
        {
            // Returns null when no cache has that number, so callers must check before use.
            return _context.Execute(_tempcacheQuery, cachenum)
                .Select(x => x.GetDataObject<tempcache>())
                .FirstOrDefault();
        }

        /// <summary>
        /// Looks up a single item by TEMPCACHEITEMNUM rather than by the cache it belongs to.
        /// </summary>
        private static IQuery _tempcacheitemQuery =
            Select.From<tempcacheitem>().Where.Column(tempcacheitem.Columns.TEMPCACHEITEMNUM).Equals.Value
            .EndQuery;

        /// <summary>Gets the temporary cache item with specified identifier.</summary>
        /// <param name="itemID">The item identifier</param>
        /// <returns>The associated <c>tempcacheitem</c></returns>
        /// <exception cref="DataSourceNotFoundException"> The execution data source was not found</exception>
        /// <exception cref="QueryException"> Query could not be executed </exception>
        public tempcacheitem GetTemporaryCacheItem(long itemID)
        {
            // Returns null when the item does not exist. If several rows share the number, only
            // the first is returned.
            return _context.Execute(_tempcacheitemQuery, itemID)
                .Select(x => x.GetDataObject<tempcacheitem>())
                .FirstOrDefault();
        }

        /// <summary>
        /// No filter, so this reads every item from every cache.
        /// </summary>
        private static IQuery _tempcacheitemAllQuery =
            Select.From<tempcacheitem>()
            .EndQuery;

        /// <summary>Gets all temporary cache items.</summary>
        /// <returns>The collection of <c>tempcacheitem</c></returns>
        ///<exception cref="DataSourceNotFoundException"/>
        ///<exception cref="QueryException"/>
        public IEnumerable<tempcacheitem> GetAllTemporaryItems()
        {
            // Lazy: the query runs when the caller enumerates, and again on each further
            // enumeration.
            return _context.Execute(_tempcacheitemAllQuery)
                .Select(x => x.GetDataObject<tempcacheitem>());
        }

        /// <summary>Updates the temporary cache.</summary>
        /// <param name="cache">The cache</param>
        /// <returns>The number of rows modified by the query.</returns>
        /// <exception cref="QueryException"/>
        /// <exception cref="DataSourceNotFoundException"/>
        public long UpdateTemporaryCache(tempcache cache)
        {
            // Update matches the row by the object's key. The count is zero when no row has that
            // key.
            return _context.Update(cache);
        }

        /// <summary>Inserts a new temporary item.</summary>
        /// <param name="item">The item.</param>
        /// <returns>True, if the tempcacheitem object was serialized during insert query operation..</returns>
        public bool InsertTemporaryItem(tempcacheitem item)
        {
            // The result of Insert is returned unchanged.
            return _context.Insert(item);
        }

        /// <summary>Removes the temporary cache item.</summary>
        /// <param name="item">The item.</param>
        /// <returns>The number of rows modified by the query.</returns>
        /// <exception cref="QueryException"/>
        /// <exception cref="DataSourceNotFoundException"/>
        public long RemoveTemporaryCacheItem(tempcacheitem item)
        {
            // Deletes the row matching this object's key. It returns zero, not an error, when the
            // row is already gone.
            return _context.Delete(item);
        }

        /// <summary>
        /// Removes by number alone, so the caller need not load the item first.
        /// </summary>
        private static IModifierQuery<tempcacheitem> _deleteTempCacheItem =
            Delete<tempcacheitem>.Where.Column(tempcacheitem.Columns.TEMPCACHEITEMNUM).Equals.Value
            .EndQuery;

        /// <summary>Removes the temporary cache item.</summary>
        /// <param name="itemID">The item identifier for the temporary item.</param>
        /// <returns>The number of rows modified by the query.</returns>
        /// <exception cref="QueryException"/>
        /// <exception cref="DataSourceNotFoundException"/>
        public long RemoveTemporaryCacheItem(long itemID)
        {
            // This overload and the one taking an object remove the same row when given the same
            // number. Both return the count of rows removed.
            return _context.Execute(_deleteTempCacheItem, itemID);
        }
    }
}
