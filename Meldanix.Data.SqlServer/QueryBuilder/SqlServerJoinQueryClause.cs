/*
 * Holds the finished description of one join: join type, ON items, alias, and either the table
 * name with schema or an inline view builder. Each constructor fills only its own variant and
 * leaves the other variant's members null. SqlServerJoinItemVisitor.AppendJoinClause checks
 * TableName for null to choose how to render the joined source.
 */
using System.Collections;
using System.Collections.Generic;
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
    internal class SqlServerJoinQueryClause
    {
        internal SqlServerSelectQueryBuilder InlineViewBuilder { get; }
        internal IEnumerable<IJoinItem> JoinItems { get; }
        internal JoinType Jointype { get; }
        internal string TableName { get; }
        internal string SchemaName { get; }
        internal string TableAlias { get; }

        internal SqlServerJoinQueryClause(IEnumerable<IJoinItem> joinItems, JoinType joinType, string tableName,
                                          string schemaName, string tableAlias)
        {
            JoinItems = joinItems;
            Jointype = joinType;
            TableName = tableName;
            SchemaName = schemaName;
            TableAlias = tableAlias;
        }

        internal SqlServerJoinQueryClause(IEnumerable<IJoinItem> joinItems, JoinType jointype, 
                                          SqlServerSelectQueryBuilder subQueryBuilder, string tableAlias)
        {
            JoinItems = joinItems;
            Jointype = jointype;
            InlineViewBuilder = subQueryBuilder;
            TableAlias = tableAlias;
        }
    }
}
