/*
 * Loads formatless text records by memo ID for a data source straight from data access rather than
 * from the cache, while naming one collection cache key for clearing.
 */
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.Providers
{
    class FormatlessTextProvider : ProviderBase, IFormatlessTextProvider
    {
        private readonly IDataAccessFacade _dataAccessFacade;

        public FormatlessTextProvider(IDataSourceCacheProvider dataSourceCacheProvider, IDataAccessFacade dataAccessFacade,
            IUserSecurityService userSecurityService)
            : base(dataSourceCacheProvider, userSecurityService)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(dataAccessFacade, nameof(dataAccessFacade));
            _dataAccessFacade = dataAccessFacade;
        }

        private IFormatlessTextDataAccess FormatlessTextDataAccess { get { return _dataAccessFacade.FormatlessTextDataAccess; } }

        protected override IEnumerable<string> CacheKeysToClear()
        {
            yield return DataSourceCollectionCacheKey<IFormatlessText>();
        }

        /// <summary>
        /// A non-positive memo ID returns null before the data source name is checked. Otherwise
        /// each call goes to data access, and nothing is stored in the data-source cache.
        /// </summary>
        public IFormatlessText FromID(string dataSourceName, long memoID)
        {
            if (memoID <= 0)
            {
                return null;
            }

            Common.Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

            return FormatlessTextDataAccess.GetFormatlessTextByID(dataSourceName, memoID);
        }
    }
}
