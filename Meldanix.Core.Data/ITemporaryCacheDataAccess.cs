/*
 * Declares access to temporary cache records and their items: fetch a cache by number and update
 * it, and list, insert, fetch and remove items. Items can be removed either by object or by item
 * ID.
 */
namespace Meldanix.Core.Data
{
    public interface ITemporaryCacheDataAccess
    {
        TemporaryCache GetTemporaryCache(long cachenum);
        TemporaryCacheItemList GetAllTemporaryItems();
        bool UpdateTemporaryCache(TemporaryCache cache);
        bool InsertTemporaryItem(TemporaryCacheItem item);
        TemporaryCacheItem GetTemporaryCacheItem(long itemID);
        bool RemoveTemporaryCacheItem(TemporaryCacheItem item);
        bool RemoveTemporaryCacheItem(long itemID);
    }

    public interface ITemporaryCacheDataAccessFactory
    {
        ITemporaryCacheDataAccess Create(string dataSource);
    }
}
