/*
 * Holds the validated parts of a delete statement, independent of any database, as produced by
 * DeleteBuilder.
 */
using Meldanix.Data.DataProvider.DatabaseOperation;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    internal sealed class DeleteQuery
    {
        internal TableDefinition Table
        {
            get;
            set;
        }

        internal string Alias
        {
            get;
            set;
        }

        internal int MaxRowCount
        {
            get;
            set;
        }

        internal WhereClause WhereClause
        {
            get;
            set;
        }

        /// <summary>
        /// Replays the stored parts onto the provider's own DeleteQueryBuilder in a fixed order, so
        /// the provider decides the SQL dialect. MaxRowCount 0 and a null alias or where clause are
        /// passed through unchanged.
        /// </summary>
        internal CompiledQuery CompiledQuery(QueryBuilderProvider queryBuilderProvider)
        {
            return queryBuilderProvider
                .CreateDeleteQueryBuilder()
                .SetTable(this.Table)
                .UseTableAlias(this.Alias)
                .SetMaxRowCount(this.MaxRowCount)
                .AddWhereClause(this.WhereClause)
                .Build();
        }
    }
}
