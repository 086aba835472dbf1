using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using FenteLor;
using Meldanix.WorkView.Core.Providers;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Solutions
{
    /// <summary>
    /// Provides access to View 2.0 Filter Actions by Data Source.
    /// </summary>
    internal class V2FilterActionProvider : ProviderBase, IV2ViewItemFilterActionProvider
    {
        public V2FilterActionProvider(IDataSourceCacheProvider dataSourceCacheProvider)
            : base(dataSourceCacheProvider)
        {
        }

        /// <summary>
        /// Gets a list of View 2.0 Filter Actions for a given data source.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source to retrieve Filter Actions from.</param>
        /// <returns>A list of View 2.0 Filter Actions for a given data source.</returns>
        public ICoreObjectList<IV2ViewItemFilterAction> GetFilterActions(string dataSourceName) =>
            GetDataSourceCache(dataSourceName).GetFilterActions();

        /// <summary>
        /// Clear the cache containing data source Filter Actions.
        /// </summary>
        protected override IEnumerable<string> CacheKeysToClear()
        {
            // Only this collection key is cleared; other cached data source collections are kept.
            yield return this.DataSourceCollectionCacheKey<IV2ViewItemFilterAction>();
        }
    }
}
