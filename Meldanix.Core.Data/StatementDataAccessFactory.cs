/*
 * Default factory for StatementDataAccessRegistry; each Create builds a new StatementDataAccess
 * from the session.
 */
namespace Meldanix.Core.Data
{

    internal class StatementDataAccessFactory : IStatementDataAccessFactory
    {

        public IStatementDataAccess Create(Session session)
        {
            return new StatementDataAccess(session);
        }

    }

}
