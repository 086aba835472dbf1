/*
 * Supplies custom query data access adapters: the one-argument overload builds a context and new
 * wrapper caches for the named data source, and the other overload accepts them so callers can
 * inject their own.
 */
using Meldanix.Core.Infrastructure;

namespace Meldanix.Core.DataAccessAdapter
{
    public class CustomQueryDataAccessAdapterFactory : Data.ICustomQueryDataAccessFactory
    {
        public Data.ICustomQueryDataAccess Create(string dataSourceName)
        {
            // Each call creates a fresh context and fresh wrapper instances, so adapters from
            // separate calls share none of them.
            return Create(dataSourceName, CustomQueryContext.Create(dataSourceName), new NameLocalizedWrapper(), new KeywordWrapper());
        }

        public Data.ICustomQueryDataAccess Create(string dataSourceName, ICustomQueryContext context, NameLocalizedWrapper nameLocalizedCache, KeywordWrapper keywordCache)
        {
            return new CustomQueryDataAccessAdapter(dataSourceName, context, nameLocalizedCache, keywordCache);
        }
    }
}
