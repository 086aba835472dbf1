/*
 * Turns AND and OR connectors between join conditions into SQL keywords appended to the query
 * builder. Each keyword is padded with spaces on both sides, so it sits between neighbouring
 * conditions without extra separators.
 */
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    /// <summary>
    /// Best Practice: Visitor Pattern.
    /// Visit method for the and/or condition
    /// </summary>
    internal class OracleJoinConnectorVisitor : IJoinItemConnectorVisitor
    {
        private readonly QueryNodeBuilder _builder;

        internal OracleJoinConnectorVisitor(QueryNodeBuilder builder)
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
