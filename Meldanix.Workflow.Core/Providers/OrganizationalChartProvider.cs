/*
 * Reads organizational charts for a data source from the data source cache, either as the full
 * list or as a single chart found by ID in that list.
 */
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Providers;
using Microsoft.Extensions.DependencyInjection;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Providers
{
    [DependencyInjected(ServiceLifetime.Scoped, typeof(IOrganizationalChartProvider))]
    internal class OrganizationalChartProvider : IOrganizationalChartProvider
    {
        private readonly IDataSourceCache _dataSourceCache;

        public OrganizationalChartProvider(IDataSourceCache dataSourceCache)
        {
            Guard.VerifyArgumentNotNull(dataSourceCache, nameof(dataSourceCache));

            _dataSourceCache = dataSourceCache;
        }

        public IOrganizationalChart GetOrganizationalChart(string dataSourceName, long id)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            // This uses the greater-than-zero guard and has no ID 0 branch, unlike the providers
            // that return null for 0.
            Guard.VerifyArgumentGreaterThanZero(id, nameof(id));

            // Each call fetches the full cached list and searches it.
            return _dataSourceCache.GetOrganizationalCharts(dataSourceName).Find(id);
        }

        public Meldanix.ICoreObjectList<IOrganizationalChart> GetOrganizationalCharts(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            return _dataSourceCache.GetOrganizationalCharts(dataSourceName);
        }
    }
}
