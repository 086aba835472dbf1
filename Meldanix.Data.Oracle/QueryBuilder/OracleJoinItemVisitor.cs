/*
 * Renders a complete join clause: the join keyword, the joined table or inline view with its
 * alias, then the ON condition. Create wires the connector, condition and scope visitors around
 * one query builder so every piece lands in the same text. AppendJoinClause walks the clause's
 * join items in order. Each item's Accept calls back one of the three Visit methods, which
 * forwards the item to the matching specialised visitor.
 */
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    /// <summary>
    /// Best Practice: Composite Pattern.
    /// This class contains the container that holds the JoinInformation.
    /// </summary>
    internal sealed class OracleJoinItemVisitor : IJoinItemVisitor
    {
        private readonly QueryNodeBuilder _builder;

        private readonly OracleJoinConnectorVisitor _joinConnectorVisitor;

        private readonly OracleJoinConditionVisitor _conditionVisitor;

        private readonly OracleJoinScopeVisitor _scopeVisitor;

        internal OracleJoinItemVisitor(QueryNodeBuilder builder, OracleJoinConnectorVisitor joinConnectorVisitor, OracleJoinConditionVisitor conditionVisitor, OracleJoinScopeVisitor scopeVisitor)
        {
            _builder = builder;
            _joinConnectorVisitor = joinConnectorVisitor;
            _conditionVisitor = conditionVisitor;
            _scopeVisitor = scopeVisitor;
        }

        /// <summary>
        /// Every visitor built here writes into queryNodeBuilder. The condition visitor's column
        /// visitor reuses the given databaseColumnVisitor together with an expression visitor built
        /// from the data type converter.
        /// </summary>
        internal static OracleJoinItemVisitor Create(QueryNodeBuilder queryNodeBuilder, DataTypeConverter dataTypeConverter, OracleParameterVisitorAdapter adapter, OracleConditionDatabaseColumnVisitor databaseColumnVisitor)
        {
            var joinConnectorVisitor = new OracleJoinConnectorVisitor(queryNodeBuilder);
            var expressionVisitor = new OracleCondtionSqlExpressionVisitor(queryNodeBuilder, dataTypeConverter, databaseColumnVisitor);
            var joinColumnVisitor = new OracleJoinColumVisitor(expressionVisitor, databaseColumnVisitor);
            var joinConditionVisitor = new OracleJoinConditionVisitor(queryNodeBuilder, joinColumnVisitor, adapter);
            var joinScopeVisitor = new OracleJoinScopeVisitor(queryNodeBuilder);

            return new OracleJoinItemVisitor(queryNodeBuilder, joinConnectorVisitor, joinConditionVisitor, joinScopeVisitor);
        }

        internal void AppendJoinClause(OracleJoinQueryClause joinClause)
        {
            // A join type outside the three listed appends no keyword, leaving the table text
            // directly after the preceding SQL.
            switch (joinClause.Jointype)
            {
                case JoinType.Inner:
                    _builder.Append(" INNER JOIN");
                    break;
                case JoinType.LeftOuter:
                    _builder.Append(" LEFT OUTER JOIN");
                    break;
                case JoinType.RightOuter:
                    _builder.Append(" RIGHT OUTER JOIN");
                    break;
                default:
                    break;
            }

            // A null TableName marks a clause built for an inline view. With a table, schema HR,
            // table EMP and alias e give " HR.EMP e".
            if (joinClause.TableName != null)
            {
                _builder.Append(" " + joinClause.SchemaName + "." + joinClause.TableName + " " + joinClause.TableAlias);
            }
            else
            {
                _builder.Append(" (");
                // The inline view's query nodes are populated before AppendTo copies them. They
                // land inside the parentheses, ahead of the alias.
                joinClause.InlineViewBuilder.PopulateQueryNodes();
                joinClause.InlineViewBuilder.AppendTo(_builder);
                _builder.Append(") " + joinClause.TableAlias);
            }

            _builder.Append(" ON ");

            // Items are written in enumeration order with no separators added here; connector and
            // scope items supply AND/OR and the parentheses.
            foreach (IJoinItem item in joinClause.JoinItems)
            {
                item.Accept(this);
            }
        }

        public void Visit(IJoinItemConnector connector)
        {
            connector.Accept(_joinConnectorVisitor);
        }

        public void Visit(IJoinItemCondition condition)
        {
            condition.Accept(_conditionVisitor);
        }

        public void Visit(IJoinItemScope scope)
        {
            scope.Accept(_scopeVisitor);
        }
    }
}
