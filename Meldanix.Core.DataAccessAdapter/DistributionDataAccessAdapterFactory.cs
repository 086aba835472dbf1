/*
 * Creates distribution data access adapters, either from a data source name alone or from a given
 * context and cache.
 */
using Meldanix.Core.Distribution.Data;
using Meldanix.Core.Infrastructure;

namespace Meldanix.Core.DataAccessAdapter
{
    public class DistributionDataAccessAdapterFactory : IDistributionDataAccessFactory
    {
        public IDistributionDataAccess Create(string dataSourceName)
        {
            // Each call creates a new context and a new DistributionCache, so adapters from
            // separate calls share no cache.
            return Create(dataSourceName, DistributionContext.Create(dataSourceName), new DistributionCache());
        }

        public IDistributionDataAccess Create(string dataSourceName, IDistributionContext context, DistributionCache distributionCache)
        {
            return new DistributionDataAccessAdapter(dataSourceName, context, distributionCache);
        }
    }
}
