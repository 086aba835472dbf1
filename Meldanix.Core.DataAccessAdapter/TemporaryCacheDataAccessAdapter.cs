/*
 * Exposes temporary caches and cache items through ITemporaryCacheDataAccess by forwarding each
 * call to an ITemporaryCacheContext. It translates between legacy FenteLor records and core types.
 * Reads convert what the context returns using the stored data source name, and writes convert
 * their argument with As before handing it over.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Core.TestsAndSurveys;

using Legacy = FenteLor;
using Meldanix.Types;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;


namespace Meldanix.Core.DataAccessAdapter
{
    class TemporaryCacheDataAccessAdapter : ITemporaryCacheDataAccess
    {
        string _dataSourceName;
        ITemporaryCacheContext _context;

        /// <summary>
        /// Internal, so it can be built only from this assembly; both arguments are stored without
        /// any checks.
        /// </summary>
        internal TemporaryCacheDataAccessAdapter(string dataSource, ITemporaryCacheContext context)
        {
            _dataSourceName = dataSource;
            _context = context;
        }
        
        public TemporaryCache GetTemporaryCache(long cachenum)
        {
            Legacy.tempcache dao = _context.GetTemporaryCache(cachenum);

            // A missing record is returned as null instead of being passed to ConvertTo.
            if (dao == null)
                return null;

            return dao.ConvertTo<Legacy.tempcache, TemporaryCache>(_dataSourceName);
        }

        public TemporaryCacheItemList GetAllTemporaryItems()
        {
            return _context.GetAllTemporaryItems().ConvertTo<Legacy.tempcacheitem, TemporaryCacheItemList>(_dataSourceName);
        }

        public bool UpdateTemporaryCache(TemporaryCache cache)
        {
            // Returns true only when the context's integer result is above zero, so a result of 0
            // yields false.
            return _context.UpdateTemporaryCache(cache.As<TemporaryCache, Legacy.tempcache>()) > 0;
        }

        public bool InsertTemporaryItem(TemporaryCacheItem item)
        {
            return _context.InsertTemporaryItem(item.As<TemporaryCacheItem, Legacy.tempcacheitem>());
        }

        public TemporaryCacheItem GetTemporaryCacheItem(long itemID)
        {
            Legacy.tempcacheitem dao = _context.GetTemporaryCacheItem(itemID);

            if (dao == null)
                return null;

            return dao.ConvertTo<Legacy.tempcacheitem, TemporaryCacheItem>(_dataSourceName);
        }

        public bool RemoveTemporaryCacheItem(TemporaryCacheItem item)
        {
            return _context.RemoveTemporaryCacheItem(item.As<TemporaryCacheItem, Legacy.tempcacheitem>()) > 0;
        }

        public bool RemoveTemporaryCacheItem(long itemID)
        {
            // Uses the same above-zero test as the object overload, but identifies the item by ID
            // alone.
            return _context.RemoveTemporaryCacheItem(itemID) > 0;
        }
    }
}
