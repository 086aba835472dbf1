/*
 * Builds the WHERE clause through double dispatch. AppendWhereClause writes the keyword, then each
 * item's Accept calls back one Visit overload here, which forwards connectors, conditions and
 * scopes to their own visitors. Create wires all of those visitors to one QueryNodeBuilder, so
 * they append to the same text in item order.
 */
using System.Collections.Generic;
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
    internal sealed class SqlServerWhereItemVisitor : IWhereItemVisitor
    {
        private readonly QueryNodeBuilder _builder;
        private readonly SqlServerWhereConditionVisitor _whereConditionVisitor;
        private readonly SqlServerWhereConnectorVisitor _whereConnectorVisitor;
        private readonly SqlServerScopeVisitor _scopeVisitor;

        internal SqlServerWhereItemVisitor(QueryNodeBuilder builder, SqlServerWhereConditionVisitor whereConditionVisitor,
            SqlServerWhereConnectorVisitor whereConnectorVisitor, SqlServerScopeVisitor scopeVisitor)
        {
            _builder = builder;
            _whereConditionVisitor = whereConditionVisitor;
            _whereConnectorVisitor = whereConnectorVisitor;
            _scopeVisitor = scopeVisitor;
        }

        /// <summary>
        /// The databaseColumnVisitor goes both to the expression visitor and to the where-column
        /// visitor. The same QueryNodeBuilder reaches every visitor, including the subqueries built
        /// by the condition visitor.
        /// </summary>
        internal static SqlServerWhereItemVisitor Create(QueryNodeBuilder queryNodeBuilder,
            DataTypeConverter dataTypeConverter, SqlServerParameterVisitorAdapter sqlServerParameterVisitorAdapter, SqlServerConditionDatabaseColumnVisitor databaseColumnVisitor)
        {
            var whereColumnVisitor =
                new SqlServerWhereColumnVisitor(
                    new SqlServerConditionSqlExpressionVisitor(queryNodeBuilder, dataTypeConverter, databaseColumnVisitor), databaseColumnVisitor);

            var conditionVisitor = new SqlServerWhereConditionVisitor(queryNodeBuilder, whereColumnVisitor,
                sqlServerParameterVisitorAdapter, dataTypeConverter);

            var connectorVisitor = new SqlServerWhereConnectorVisitor(queryNodeBuilder);
            var scopeVisitor = new SqlServerScopeVisitor(queryNodeBuilder);

            return new SqlServerWhereItemVisitor(queryNodeBuilder, conditionVisitor, connectorVisitor, scopeVisitor);
        }

        internal void AppendWhereClause(IEnumerable<IWhereItem> whereItems)
        {
            // Items are written in enumeration order with nothing added between them. AND or OR
            // text therefore appears only where a connector item sits in the sequence.
            _builder.Append(" WHERE ");
            foreach (var whereItem in whereItems)
            {
                whereItem.Accept(this);
            }
        }

        public void Visit(IWhereConnector connector)
        {
            connector.Accept(_whereConnectorVisitor);
        }

        public void Visit(IWhereCondition condition)
        {
            condition.Accept(_whereConditionVisitor);
        }

        public void Visit(IWhereScope scope)
        {
            scope.Accept(_scopeVisitor);
        }
    }

}
