/*
 * Writes the logical connector between two HAVING conditions, padding AND and OR with a space on
 * both sides so the surrounding condition texts stay separated.
 */
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
    internal class SqlServerHavingConnectorVisitor : IHavingConnectorVisitor
    {
        private readonly QueryNodeBuilder _builder;

        internal SqlServerHavingConnectorVisitor(QueryNodeBuilder builder)
        {
            _builder = builder;
        }

        public void Visit(HavingAndConnector andConnector)
        {
            _builder.Append(" AND ");
        }

        public void Visit(HavingOrConnector orConnector)
        {
            _builder.Append(" OR ");
        }
    }
}
