/*
 * Supplies the blacklisted keyset types and keyword types for a datasource. Each list is fetched
 * through the shared datasource collection helper under its own cache key, with a loader that
 * reads it from BlacklistDataAccess. Both getters reject a null or whitespace datasource name
 * before any lookup.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Collections.Generic;
using Meldanix.Common;
using FenteLor;
using Meldanix.Core.MedicalRecords.Data;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords
{
    internal static class Blacklist
    {
        #region Loaders

        /// <summary>
        /// One loader per list, each wrapping a private read method below; they are passed to the
        /// helper alongside the matching cache key.
        /// </summary>
        private static DatasourceLoader<IEnumerable<IKeysetBlacklistItem>> _keysetLoader = new DatasourceLoader<IEnumerable<IKeysetBlacklistItem>>(loadKeysetBlacklist);
        private static DatasourceLoader<IEnumerable<IKeywordTypeBlacklistItem>> _keywordTypeLoader = new DatasourceLoader<IEnumerable<IKeywordTypeBlacklistItem>>(loadKeywordTypeBlacklist);

        #endregion

        internal static IEnumerable<IKeysetBlacklistItem> GetKeysetBlacklistItems(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            // The keyset list uses the HCPartialIndexBlacklistKeysetTypes key, kept separate from
            // the keyword type key so the two lists do not share a cache entry.
            return CoreUtility.GetDatasourceCollection(dataSourceName, _keysetLoader, CacheKey.HCPartialIndexBlacklistKeysetTypes);
        }

        internal static IEnumerable<IKeywordTypeBlacklistItem> GetKeywordTypeBlacklistItems(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            return CoreUtility.GetDatasourceCollection(dataSourceName, _keywordTypeLoader, CacheKey.HCPartialIndexBlacklistKeywordTypes);
        }

        #region Private Methods

        /// <summary>
        /// Loader callbacks build a new data access object for the named datasource on each call
        /// and return its result unchanged.
        /// </summary>
        private static IEnumerable<IKeysetBlacklistItem> loadKeysetBlacklist(string dataSourceName)
        {
            var blacklistDataAccess = new BlacklistDataAccess(dataSourceName);
            return blacklistDataAccess.GetKeysetBlacklist();
        }

        private static IEnumerable<IKeywordTypeBlacklistItem> loadKeywordTypeBlacklist(string dataSourceName)
        {
            var blacklistDataAccess = new BlacklistDataAccess(dataSourceName);
            return blacklistDataAccess.GetKeywordTypeBlacklist();
        }

        #endregion
    }
}
