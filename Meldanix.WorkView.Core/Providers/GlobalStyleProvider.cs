/*
 * Returns the global styles held in a data source's cache, either as the whole list or as the
 * first style of a given type. It also names that collection's cache key so a cache reset drops
 * it.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Internal;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Providers
{
    class GlobalStyleProvider : ProviderBase, IGlobalStyleProvider
    {
        public GlobalStyleProvider(IDataSourceCacheProvider dataSourceCacheProvider, IUserSecurityService userSecurityService)
            : base(dataSourceCacheProvider, userSecurityService)
        {
        }

        protected override IEnumerable<string> CacheKeysToClear()
        {
            // The global style collection is the one key this provider clears on reset.
            yield return DataSourceCollectionCacheKey<IGlobalStyle>();
        }
        
        public ICoreObjectList<IGlobalStyle> GetGlobalStyles(string dataSourceName)
        {
            Guard.StringIsNotNullOrEmpty(dataSourceName, nameof(dataSourceName));
            return GetDataSourceCache(dataSourceName).GetGlobalStyles();
        }

        /// <summary>
        /// With several styles of the same type, the first in cache order wins; when none match,
        /// null is returned.
        /// </summary>
        public IGlobalStyle GetGlobalStyle(string dataSourceName, GlobalStyleType type)
        {
            Guard.StringIsNotNullOrEmpty(dataSourceName, nameof(dataSourceName));
            // The match compares the StyleType of each style in the cached list, so the scan
            // covers the data source's full style list.
            return GetGlobalStyles(dataSourceName).FirstOrDefault(o => o.StyleType == type);
        }
    }
}
