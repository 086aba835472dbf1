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
    /// Provides access to View 2.0 Styles by Data Source.
    /// </summary>
    internal class V2StyleProvider : ProviderBase, IV2StyleProvider
    {
        public V2StyleProvider(IDataSourceCacheProvider cacheProvider)
            : base(cacheProvider)
        {
        }

        /// <summary>
        /// Gets a list of View 2.0 Styles for a given data source.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source to retrieve Styles from.</param>
        /// <returns>A list of View 2.0 styles for a given data source.</returns>
        public ICoreObjectList<IV2Style> GetStyles(string dataSourceName) =>
            GetPrivateDataSourceCacheInterface(dataSourceName).GetV2Styles();

        /// <summary>
        /// Filters the full cached style list on every call and returns a new list; no styles for
        /// the view item gives an empty list.
        /// </summary>
        public ICoreObjectList<IV2Style> GetStyles(string dataSourceName, long viewItemId)
            => new CoreObjectList<IV2Style>(GetStyles(dataSourceName).Where(o => o.ViewItemID == viewItemId));

        protected override IEnumerable<string> CacheKeysToClear()
        {
            // Clearing drops only the style collection key.
            yield return this.DataSourceCollectionCacheKey<IV2Style>();
        }

        public IV2Style FromID(string dataSourceName, long id)
            => GetStyles(dataSourceName).Find(id);
    }
}
