/*
 * Reads portfolio types for a data source from the data source cache, returning the full list or
 * one type found by ID within it.
 */
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Portfolios;
using Microsoft.Extensions.DependencyInjection;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Providers
{
    [DependencyInjected(ServiceLifetime.Scoped, typeof(IPortfolioTypeProvider))]
    internal class PortfolioTypeProvider : IPortfolioTypeProvider
    {
        private readonly IDataSourceCache _dataSourceCache;

        public PortfolioTypeProvider(IDataSourceCache dataSourceCache)
        {
            Guard.VerifyArgumentNotNull(dataSourceCache, nameof(dataSourceCache));

            _dataSourceCache = dataSourceCache;
        }

        public IPortfolioType GetPortfolioType(string dataSourceName, long id)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            // The ID is marked as not verified, so zero or negative values go straight to Find
            // rather than being rejected or mapped to null.
            Guard.DoNotVerify(id);

            return _dataSourceCache.GetPortfolioTypes(dataSourceName).Find(id);
        }

        public Meldanix.ICoreObjectList<IPortfolioType> GetPortfolioTypes(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            return _dataSourceCache.GetPortfolioTypes(dataSourceName);
        }
    }
}
