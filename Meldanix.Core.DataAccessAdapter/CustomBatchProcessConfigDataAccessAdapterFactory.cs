/*
 * Creates custom batch configuration adapters; the session-only overload builds a context from the
 * session's data source name, then defers to the overload that accepts a given context.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;

namespace Meldanix.Core.DataAccessAdapter
{
    public class CustomBatchProcessConfigDataAccessAdapterFactory : ICustomBatchProcessConfigDataAccessFactory
    {
        public ICustomBatchProcessConfigDataAccess Create(Session session)
        {
            return Create(session, CustomBatchProcessConfigContext.Create(session.DataSourceName));
        }

        public ICustomBatchProcessConfigDataAccess Create(Session session, ICustomBatchProcessConfigContext context)
        {
            return new CustomBatchProcessConfigDataAccessAdapter(session, context);
        }
    }
}
