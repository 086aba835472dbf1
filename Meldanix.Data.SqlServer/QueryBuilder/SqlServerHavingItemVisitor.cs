/*
 * Dispatches each HAVING item to the visitor for its kind: connectors go to the connector visitor
 * and conditions to the condition visitor, and this class writes no text itself. Create builds the
 * whole visitor graph around a single query node builder. As a result, connector words, column
 * expressions, operators and parameters are appended to one output in the order the items are
 * visited.
 */
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
    internal class SqlServerHavingItemVisitor : IHavingItemVisitor
    {
        private readonly SqlServerHavingConnectorVisitor _sqlServerHavingConnector;
        private readonly SqlServerHavingConditionVisitor _sqlServerHavingCondition;

        internal SqlServerHavingItemVisitor(SqlServerHavingConnectorVisitor sqlServerHavingConnector,
            SqlServerHavingConditionVisitor sqlServerHavingCondition)
        {
            _sqlServerHavingConnector = sqlServerHavingConnector;
            _sqlServerHavingCondition = sqlServerHavingCondition;
        }

        /// <summary>
        /// The function visitor is wrapped by the column visitor, which the condition visitor uses.
        /// The same DataTypeConverter feeds both the function visitor and the parameter adapter
        /// that types each condition's parameter.
        /// </summary>
        internal static SqlServerHavingItemVisitor Create(QueryNodeBuilder queryNodeBuilder,
            DataTypeConverter dataTypeConverter)
        {
            var sqlServerHavingConnector = new SqlServerHavingConnectorVisitor(queryNodeBuilder);
            var sqlFunctionVisitor = new SqlServerSqlFunctionVisitor(queryNodeBuilder, dataTypeConverter);
            var sqlServerHavingColumn = new SqlServerHavingColumnVisitor(sqlFunctionVisitor);
            var conditionVisitor = new SqlServerHavingConditionVisitor(queryNodeBuilder, sqlServerHavingColumn, 
                new SqlServerParameterVisitorAdapter(dataTypeConverter));
            return new SqlServerHavingItemVisitor(sqlServerHavingConnector, conditionVisitor);
        }

        public void Visit(IHavingConnector connector)
        {
            connector.Accept(_sqlServerHavingConnector);
        }

        public void Visit(IHavingCondition condition)
        {
            condition.Accept(_sqlServerHavingCondition);
        }
    }
}
