/*
 * Builds statement data adapters for a session. The statement context is created from the
 * session's data source name unless one is supplied, so the session must be non-null.
 */
namespace Meldanix.Core.DataAccessAdapter
{
    using Meldanix.Core.Data;
    using Meldanix.Core.Infrastructure;

    public class StatementDataAccessAdapterFactory : IStatementDataAccessFactory
    {
        public IStatementDataAccess Create(Session session)
        {
            return this.Create(session, StatementContext.Create(session.DataSourceName));
        }

        public IStatementDataAccess Create(Session session, IStatementContext context)
        {
            return new StatementDataAccessAdapter(session, context);
        }
    }
}
