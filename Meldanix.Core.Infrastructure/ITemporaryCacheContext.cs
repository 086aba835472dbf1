/*
 * Declares access to a temporary cache and its items: load or update a tempcache, and list, load,
 * insert or remove tempcacheitem records.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface ITemporaryCacheContext
    {
        tempcache GetTemporaryCache(long cachenum);

        IEnumerable<tempcacheitem> GetAllTemporaryItems();

        long UpdateTemporaryCache(tempcache cache);

        bool InsertTemporaryItem(tempcacheitem item);

        tempcacheitem GetTemporaryCacheItem(long itemID);

        /// <summary>
        /// Overloaded: an item can be removed by passing the tempcacheitem itself or just its ID.
        /// </summary>
        long RemoveTemporaryCacheItem(tempcacheitem item);

        long RemoveTemporaryCacheItem(long itemID);
    }
}
