using System.Linq;
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    /// <summary>
    /// Visitor that can interpret and append a Connector to a QueryBuilder
    /// </summary>
    internal class OracleWhereConnectorVisitor : IWhereConnectorVisitor
    {
        /// <summary>
        /// This builder is shared with the condition and scope visitors, so the connectors are
        /// appended in item order.
        /// </summary>
        private readonly QueryNodeBuilder _builder;

        internal OracleWhereConnectorVisitor(QueryNodeBuilder builder)
        {
            _builder = builder;
        }

        /// <summary>
        /// Visit an and connector
        /// </summary>
        /// <param name="andConnector">The AndConnector to visit</param>
        public void Visit(AndConnector andConnector)
        {
            // The spaces on both sides keep the connector from running into the text of the
            // conditions beside it.
            _builder.Append(" AND ");
        }

        /// <summary>
        /// Visit an or connector
        /// </summary>
        /// <param name="orConnector">The OrConnector to visit</param>
        public void Visit(OrConnector orConnector)
        {
            _builder.Append(" OR ");
        }
    }
}
