/*
 * Creates page process tracking adapters, either by building a tracking context from a
 * DatabaseContext's data source name or by wrapping a context the caller supplies.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data;

namespace Meldanix.Core.DataAccessAdapter
{
    public class BWPageProcessTrackingDataAccessAdapterFactory : IBWPageProcessTrackingDataAccessFactory
    {
        public IBWPageProcessTrackingDataAccess Create(DatabaseContext context)
        {
            return Create(BWPageProcessTrackingContext.Create(context.DataSourceName));
        }

        public IBWPageProcessTrackingDataAccess Create(IBWPageProcessTrackingContext ibwpageprocess)
        {
            return new BWPageProcessTrackingDataAccessAdapter(ibwpageprocess);
        }
    }
}
