using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
    /// <summary>
    ///     Builds up where clause ands and ors
    /// </summary>
    internal sealed class SqlServerWhereConnectorVisitor : IWhereConnectorVisitor
    {
        /// <summary>
        /// Shared with the condition visitors, so connectors are written between their predicates
        /// in visit order.
        /// </summary>
        private readonly QueryNodeBuilder _builder;

        public SqlServerWhereConnectorVisitor(QueryNodeBuilder builder)
        {
            _builder = builder;
        }

        /// <summary>
        ///     Visits an and connector to produce the sql for an and in a where clause
        /// </summary>
        public void Visit(AndConnector andConnector)
        {
            // Spaces on both sides, because the neighbouring predicates add none of their own.
            _builder.Append(" AND ");
        }

        /// <summary>
        ///     Visits an or connector to produce the sql for an or in a where clause
        /// </summary>
        public void Visit(OrConnector orConnector)
        {
            _builder.Append(" OR ");
        }
    }
}
