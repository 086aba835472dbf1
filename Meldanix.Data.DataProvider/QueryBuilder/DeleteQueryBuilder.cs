/*
 * Declares the provider-specific builder onto which DeleteQuery replays its table, alias, row
 * limit and where items. Each setter returns the builder for chaining, and Build produces the
 * compiled query.
 */
using Meldanix.Data.DataProvider.DatabaseOperation;

using System.Collections.Generic;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    public abstract class DeleteQueryBuilder
    {
        public abstract DeleteQueryBuilder SetTable(TableDefinition tableDefinition);
        public abstract DeleteQueryBuilder UseTableAlias(string tableAlias);
        public abstract DeleteQueryBuilder SetMaxRowCount(int maxRowCount);
        public abstract DeleteQueryBuilder AddWhereClause(IEnumerable<IWhereItem> whereItems);
        public abstract CompiledQuery Build();
    }
}
