/*
 * Creates Check21 data adapters, building a Check21DataContext from the data source name unless
 * the caller supplies one.
 */
using Meldanix.Core.Check21;
using Meldanix.Core.Infrastructure;

namespace Meldanix.Core.DataAccessAdapter
{
    public class Check21DataAccessAdapterFactory : ICheck21DataAccessFactory
    {
        public ICheck21DataAccess Create(string dataSourceName)
        {
            return Create(dataSourceName, Check21DataContext.Create(dataSourceName));
        }

        public ICheck21DataAccess Create(string dataSourceName, ICheck21DataContext context)
        {
            return new Check21DataAccessAdapter(dataSourceName, context);
        }
    }
}
