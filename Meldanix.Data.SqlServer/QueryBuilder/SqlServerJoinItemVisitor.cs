/*
 * Writes one complete SQL Server join clause: the join keyword, the joined table or parenthesised
 * inline view with its alias, then ON followed by the join items. AppendJoinClause drives the
 * walk. It passes itself to each item's Accept so the item calls back into the matching Visit
 * overload, which forwards connectors, conditions and scopes to their dedicated visitors. Create
 * wires all these visitors to one query node builder so their text lands in sequence.
 */
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
    internal class SqlServerJoinItemVisitor : IJoinItemVisitor
    {
        private readonly QueryNodeBuilder _nodeBuilder;
        private readonly SqlServerJoinConnectorVisitor _joinConnectorVisitor;
        private readonly SqlServerJoinConditionVisitor _conditionVisitor;
        private readonly SqlServerJoinScopeVisitor _scopeVisitor;

        internal SqlServerJoinItemVisitor(QueryNodeBuilder nodeBuilder, SqlServerJoinConnectorVisitor joinConnectorVisitor,
            SqlServerJoinConditionVisitor conditionVisitor, SqlServerJoinScopeVisitor scopeVisitor)
        {
            _nodeBuilder = nodeBuilder;
            _joinConnectorVisitor = joinConnectorVisitor;
            _conditionVisitor = conditionVisitor;
            _scopeVisitor = scopeVisitor;
        }

        /// <summary>
        /// The supplied database column visitor serves both plain column operands and the
        /// expression visitor. The supplied adapter types the condition parameters.
        /// </summary>
        internal static SqlServerJoinItemVisitor Create(QueryNodeBuilder queryNodeBuilder, DataTypeConverter dataTypeConverter, 
            SqlServerParameterVisitorAdapter adapter, SqlServerConditionDatabaseColumnVisitor databaseColumnVisitor)
        {
            var joinConnectorVisitor = new SqlServerJoinConnectorVisitor(queryNodeBuilder);
            var joinColumnVisitor = new SQLServerJoinColumnVisitor(databaseColumnVisitor, 
                                                                   new SqlServerConditionSqlExpressionVisitor(queryNodeBuilder, dataTypeConverter, databaseColumnVisitor));
            var conditionVisitor = new SqlServerJoinConditionVisitor(queryNodeBuilder, joinColumnVisitor,  adapter);
            var scopeVisitor = new SqlServerJoinScopeVisitor(queryNodeBuilder);
            return new SqlServerJoinItemVisitor(queryNodeBuilder, joinConnectorVisitor, conditionVisitor, scopeVisitor);
        }

        internal void AppendJoinClause(SqlServerJoinQueryClause joinClause)
        {
            // Only the three listed join types produce a keyword. Any other value appends nothing
            // here, and rendering continues with the table part.
            switch (joinClause.Jointype)
            {
                case JoinType.Inner:
                    _nodeBuilder.Append(" INNER JOIN");
                    break;
                case JoinType.LeftOuter:
                    _nodeBuilder.Append(" LEFT OUTER JOIN");
                    break;
                case JoinType.RightOuter:
                    _nodeBuilder.Append(" RIGHT OUTER JOIN");
                    break;
            }

            // A clause built for a table has a TableName, while one built for an inline view
            // leaves it null; this is how the two variants are told apart. Example: schema dbo,
            // table Orders and alias o give " dbo.Orders o".
            if (joinClause.TableName != null)
            {
                // this is the table variant
                _nodeBuilder.Append(" " + joinClause.SchemaName + "." + joinClause.TableName + " " + joinClause.TableAlias);
            }
            else
            {
                // this is the inline view variant
                _nodeBuilder.Append(" (");
                // The subquery's nodes are populated before they are copied, so its text is
                // complete when appended inside the parentheses.
                joinClause.InlineViewBuilder.PopulateQueryNodes();
                joinClause.InlineViewBuilder.AppendTo(_nodeBuilder);
                _nodeBuilder.Append(") " + joinClause.TableAlias);
            }

            _nodeBuilder.Append(" ON ");
            // Items are emitted in enumeration order and no separators are added here. The list
            // itself must therefore hold its connectors and scope markers, for example condition,
            // AND connector, condition.
            foreach (var joinItem in joinClause.JoinItems)
            {
                joinItem.Accept(this);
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
