/*
 * Hands out one DataSourceCache per data source name, creating it on first request. The caches
 * live in a static dictionary shared by every provider instance, and all lookups, creation and
 * removal lock that dictionary. The same cache object is exposed through both the public and the
 * private cache interface. ClearDataSourceCache drops the cache from the dictionary and clears its
 * contents, so the next request builds a new one.
 */
using Meldanix.WorkView.InterfaceServices.Enumerations;
using System.Collections.Generic;
using Meldanix.Common;

namespace Meldanix.WorkView.InterfaceServices.Interfaces
{
    internal class DataSourceCacheProvider : IDataSourceCacheProviderPrivate, IDataSourceCacheProvider
    {
        #region Fields

        /// <summary>
        /// Passed to each new DataSourceCache. Whichever provider instance first requests a name
        /// supplies the data access that cache keeps.
        /// </summary>
        private IClassXFolderDataAccess _classXFolderDataAccess;

        #endregion


        #region Static Methods and Fields

        /// <summary>
        /// Static, so caches outlive any one provider instance. Keys use the default string
        /// comparer, which is ordinal and case-sensitive.
        /// </summary>
        static private readonly Dictionary<string, DataSourceCache> _dataSourceCacheDictionary = new Dictionary<string, DataSourceCache>();

        #endregion


        #region Constructors

        public DataSourceCacheProvider(IClassXFolderDataAccess classXFolderDataAccess)
        {
            Guard.VerifyArgumentNotNull(classXFolderDataAccess, nameof(classXFolderDataAccess));

            _classXFolderDataAccess = classXFolderDataAccess;
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// The lookup and the add run under one lock, so no read overlaps a write and two threads
        /// cannot both add the same name, which would make Add throw.
        /// </summary>
        private DataSourceCache GetDataSourceCache(string dataSourceName)
        {
            Guard.StringIsNotNullOrEmpty(dataSourceName, nameof(dataSourceName));
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            DataSourceCache dataSourceCache;
            lock (_dataSourceCacheDictionary)
            {
                if (!_dataSourceCacheDictionary.TryGetValue(dataSourceName, out dataSourceCache))
                {
                    dataSourceCache = new DataSourceCache(dataSourceName, _classXFolderDataAccess);
                    _dataSourceCacheDictionary.Add(dataSourceName, dataSourceCache);
                }
            }
            return dataSourceCache;
        }

        #endregion


        #region IDataSourceCacheProvider Methods

        public void ClearDataSourceCache(string dataSourceName)
        {
            Guard.StringIsNotNullOrEmpty(dataSourceName, nameof(dataSourceName));

            // The lock inside GetDataSourceCache re-enters on the same thread. If no cache exists
            // yet for the name, one is created here only to be removed and cleared straight away.
            lock (_dataSourceCacheDictionary)
            {
                DataSourceCache dataSourceCache = GetDataSourceCache(dataSourceName);
                // The cache is removed before it is cleared. Callers waiting on the lock therefore
                // get a newly built cache, not the cleared one.
                _dataSourceCacheDictionary.Remove(dataSourceName);
                dataSourceCache.ClearWorkViewInterfaceServicesCache();
            }
        }

        #endregion


        #region IDataSourceCacheProviderPrivate Methods

        /// <summary>
        /// Both explicit interface methods return the same instance for a given name.
        /// </summary>
        IDataSourceCache IDataSourceCacheProvider.GetDataSourceCache(string dataSourceName)
        {
            return GetDataSourceCache(dataSourceName);
        }

        IDataSourceCachePrivate IDataSourceCacheProviderPrivate.GetPrivateDataSourceCache(string dataSourceName)
        {
            return GetDataSourceCache(dataSourceName);
        }

        #endregion
    }
}
