/*
 * Serves sub-filter constraints and task-pane sub-filter lists for a named data source. Each
 * public method checks that the name is not blank and then delegates to that source's cache
 * object. Cache clearing removes the constraint collection together with three fixed string keys.
 */
using System.Collections.Generic;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Internal;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.Data;

namespace Meldanix.WorkView.Core.Providers
{
    class SubFilterProvider : ProviderBase, ISubFilterConstraintProvider, ISubFilterProvider
    {
        public SubFilterProvider(IDataSourceCacheProvider dataSourceCacheProvider, IUserSecurityService userSecurityService) : base(dataSourceCacheProvider, userSecurityService)
        {
        }

        protected override IEnumerable<string> CacheKeysToClear()
        {
            yield return DataSourceCollectionCacheKey<ISubFilterConstraint>();
            // These keys are literal strings rather than generic collection keys, so cache entries
            // stored under them are only cleared if they use exactly this spelling.
            yield return "SubFilterConstraintBySubFilterMapCacheKey";
            yield return "OutlookTaskPaneSubFiltersCacheKey";
            yield return "SubFilterBySectionCacheKey";
        }

        /// <summary>
        /// The sub-filter ID is passed to the cache unchanged; no range check is made on it here.
        /// </summary>
        public ICoreObjectList<ISubFilterConstraint> GetSubFilterConstraints(string dataSourceName, long subFilterID)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            return GetDataSourceCache(dataSourceName).GetSubFilterConstraints(subFilterID);
        }

        /// <summary>
        /// Returns every constraint for the data source, without validating the name.
        /// </summary>
        private ICoreObjectList<ISubFilterConstraint> GetSubFilterConstraints(string dataSourceName)
        {
            return GetDataSourceCache(dataSourceName).GetSubFilterConstraints();
        }

        public ICoreObjectList<ISubFilter> GetSubFiltersForOutlookTaskPane(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            return GetDataSourceCache(dataSourceName).GetSubFiltersForOutlookTaskPane();
        }

        public ICoreObjectList<ISubFilter> GetSubFiltersForOutlookTaskPane(string dataSourceName, long sectionId)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            // The section ID is passed to the cache's section overload unchecked, while the other
            // overload asks the cache for its list with no section.
            return GetDataSourceCache(dataSourceName).GetSubFiltersForOutlookTaskPane(sectionId);
        }
    }
}
