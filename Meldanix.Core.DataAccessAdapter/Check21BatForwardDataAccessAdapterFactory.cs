/*
 * Creates Check21 batch forward adapters, either with a context built from the data source name or
 * with one the caller supplies.
 */
using Meldanix.Core.Check21;
using Meldanix.Core.Infrastructure;

namespace Meldanix.Core.DataAccessAdapter
{
    public class Check21BatForwardDataAccessAdapterFactory : ICheck21BatForwardDataAccessFactory
    {
        public ICheck21BatForwardDataAccess Create(string dataSource)
        {
            return Create(dataSource, Check21BatForwardContext.Create(dataSource));
        }

        public ICheck21BatForwardDataAccess Create(string dataSource, ICheck21BatForwardContext context)
        {
            return new Check21BatForwardDataAccessAdapter(dataSource, context);
        }
    }
}
