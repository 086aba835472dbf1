/*
 * Turns a sequence of where items into SQL text on one shared QueryNodeBuilder. Each item is
 * handed to a connector, condition or scope visitor according to its kind. Create wires all of
 * these visitors to the same builder, so their output lands in item order. AppendWhereClause
 * writes the WHERE keyword and then visits the items in sequence. This class only dispatches and
 * adds no connectors or parentheses, so the items must already be in a valid order.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    /// <summary>
    /// Visitor that can interpret and append a IWhereItem to a QueryBuilder
    /// </summary>
    internal sealed class OracleWhereItemVisitor : IWhereItemVisitor
    {
        /// <summary>
        /// The same builder is given to every sub-visitor made in Create; in this class only
        /// AppendWhereClause writes to it directly.
        /// </summary>
        private readonly QueryNodeBuilder _builder;
        private readonly OracleWhereConnectorVisitor _whereConnectorVisitor;
        private readonly OracleWhereConditionVisitor _conditionVisitor;
        private readonly OracleWhereScopeVisitor _scopeVisitor;

        internal OracleWhereItemVisitor(QueryNodeBuilder builder,
                                        OracleWhereConnectorVisitor whereConnectorVisitor,
                                        OracleWhereConditionVisitor conditionVisitor,
                                        OracleWhereScopeVisitor scopeVisitor)
        {
            _builder = builder;
            _whereConnectorVisitor = whereConnectorVisitor;
            _conditionVisitor = conditionVisitor;
            _scopeVisitor = scopeVisitor;
        }

        /// <summary>
        /// The column visitor wraps a SQL-expression visitor and the given database column visitor.
        /// The condition visitor builds on that column visitor, the parameter adapter and the
        /// converter. Every visitor created here receives queryNodeBuilder.
        /// </summary>
        internal static OracleWhereItemVisitor Create(QueryNodeBuilder queryNodeBuilder,
                                                      DataTypeConverter dataTypeConverter,
                                                      OracleParameterVisitorAdapter oracleParameterVisitorAdapter,
                                                      OracleConditionDatabaseColumnVisitor databaseColumnVisitor)
        {
            var whereColumnVisitor = new OracleWhereColumnVisitor(new OracleCondtionSqlExpressionVisitor(queryNodeBuilder,
                                                                                                         dataTypeConverter,
                                                                                                         databaseColumnVisitor),
                                                                  databaseColumnVisitor);
            var connectorVisitor = new OracleWhereConnectorVisitor(queryNodeBuilder);
            var conditionVisitor = new OracleWhereConditionVisitor(queryNodeBuilder, whereColumnVisitor, oracleParameterVisitorAdapter, dataTypeConverter);
            var scopeVisitor = new OracleWhereScopeVisitor(queryNodeBuilder);

            return new OracleWhereItemVisitor(queryNodeBuilder, connectorVisitor, conditionVisitor, scopeVisitor);
        }

        internal void AppendWhereClause(IEnumerable<IWhereItem> whereItems)
        {
            // The keyword is written before the loop runs, so an empty sequence still produces it;
            // call this only with at least one item.
            _builder.Append(" WHERE ");
            foreach (IWhereItem item in whereItems)
            {
                // The item calls back the Visit overload for its own kind, which forwards it to
                // the matching sub-visitor.
                item.Accept(this);
            }
        }

        /// <summary>
        /// Visit a where connector
        /// </summary>
        /// <param name="connector">The IWhereConnector to visit</param>
        public void Visit(IWhereConnector connector)
        {
            // Writes " AND " or " OR " as the connector's kind selects.
            connector.Accept(_whereConnectorVisitor);
        }

        /// <summary>
        /// Visit a where condition
        /// </summary>
        /// <param name="condition">The IWhereCondition to visit</param>
        public void Visit(IWhereCondition condition)
        {
            condition.Accept(_conditionVisitor);
        }

        /// <summary>
        /// Visit a where scope
        /// </summary>
        /// <param name="scope">The IWhereScope to visit</param>
        public void Visit(IWhereScope scope)
        {
            // A begin scope writes "(" and an end scope writes ")", so scope items must come in
            // balanced pairs.
            scope.Accept(_scopeVisitor);
        }
    }
}
