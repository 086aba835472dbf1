/*
 * Returns the doc pop URL list for a named data source by passing the validated name straight to
 * the data source cache; it holds no other state and has no per-session or single-item lookup.
 */
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Providers;
using Microsoft.Extensions.DependencyInjection;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Providers
{
    [DependencyInjected(ServiceLifetime.Scoped, typeof(IDocPopUrlProvider))]
    internal class DocPopUrlProvider : IDocPopUrlProvider
    {
        private readonly IDataSourceCache _dataSourceCache;

        public DocPopUrlProvider(IDataSourceCache dataSourceCache)
        {
            Guard.VerifyArgumentNotNull(dataSourceCache, nameof(dataSourceCache));

            _dataSourceCache = dataSourceCache;
        }

        public Meldanix.ICoreObjectList<IDocPopUrl> GetDocPopUrls(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            return _dataSourceCache.GetDocPopUrls(dataSourceName);
        }
    }
}
