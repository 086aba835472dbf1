/*
 * Holds the immutable parts of one join: its items, its join type, and either a table (name and
 * schema) or an inline view builder, plus the alias. The table constructor leaves
 * InlineViewBuilder null, and the inline view constructor leaves TableName and SchemaName null.
 * OracleJoinItemVisitor tests TableName for null to choose between the two.
 */
using System.Collections.Generic;
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    /// <summary>
    /// Best Practice: Builder Pattern.
    /// This class contains the container that holds the information for 
    /// a join clause.
    /// </summary>
    internal class OracleJoinQueryClause
    {
        internal OracleSelectQueryBuilder InlineViewBuilder { get; }

        internal IEnumerable<IJoinItem> JoinItems { get; }

        internal JoinType Jointype { get; }

        internal string TableName { get; }

        internal string SchemaName { get; }

        internal string TableAlias { get; }

        internal OracleJoinQueryClause(IEnumerable<IJoinItem> joinItems, JoinType joinType, string tableName, string schemaName, string tableAlias)
        {
            JoinItems = joinItems;
            Jointype = joinType;
            TableName = tableName;
            SchemaName = schemaName;
            TableAlias = tableAlias;
        }

        internal OracleJoinQueryClause(IEnumerable<IJoinItem> joinItems, JoinType jointype, OracleSelectQueryBuilder subQueryBuilder, string tableAlias)
        {
            JoinItems = joinItems;
            Jointype = jointype;
            InlineViewBuilder = subQueryBuilder;
            TableAlias = tableAlias;
        }
    }
}
