/*
 * Writes the AND or OR keyword between join ON conditions, with a space on each side so it
 * separates the condition texts written before and after it.
 */
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
    internal class SqlServerJoinConnectorVisitor : IJoinItemConnectorVisitor
    {
        private readonly QueryNodeBuilder _builder;

        internal SqlServerJoinConnectorVisitor(QueryNodeBuilder builder)
        {
            _builder = builder;
        }

        public void Visit(JoinAndConnector andConnector)
        {
            _builder.Append(" AND ");
        }

        public void Visit(JoinOrConnector orConnector)
        {
            _builder.Append(" OR ");
        }
    }
}
