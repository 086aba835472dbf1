/*
 * Builds markup data-access adapters for a session, creating the markup context from the session's
 * data source name unless the caller supplies one.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;

namespace Meldanix.Core.DataAccessAdapter
{
    public class MarkupDataAccessAdapterFactory : IMarkupDataAccessFactory
    {
        public IMarkupDataAccess Create(Session session)
        {
            return Create(session, MarkupContext.Create(session.DataSourceName));
        }

        public IMarkupDataAccess Create(Session session, IMarkupContext context)
        {
            return new MarkupDataAccessAdapter(session, context);
        }
    }
}
