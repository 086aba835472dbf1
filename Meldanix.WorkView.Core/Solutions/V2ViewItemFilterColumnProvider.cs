/*
 * Serves the filter columns of V2 view items for a named data source from the per-data-source
 * cache, and tells the base class which cache key to drop when that cache is cleared.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Common.Core;
using Meldanix.WorkView.Core.Providers;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Solutions
{
    /// <summary>
    /// All reads go through the data source cache supplied by the base class; this class keeps no
    /// state of its own.
    /// </summary>
    internal class V2ViewItemFilterColumnProvider : ProviderBase, IV2ViewItemFilterColumnProvider
    {
        public V2ViewItemFilterColumnProvider(IDataSourceCacheProvider cacheProvider)
            : base(cacheProvider)
        {
        }

        /// <summary>
        /// Clears only the filter column collection key.
        /// </summary>
        protected override IEnumerable<string> CacheKeysToClear()
        {
            yield return this.DataSourceCollectionCacheKey<IV2ViewItemFilterColumn>();
        }

        /// <summary>
        /// Returns the data source cache's own list.
        /// </summary>
        public ICoreObjectList<IV2ViewItemFilterColumn> GetFilterColumns(string dataSourceName) =>
            GetDataSourceCache(dataSourceName).GetFilterColumns();
    }
}
