/*
 * Wraps a fixed SQL string as a sub-query. Each BuildSubQuery creates a HandRolledSQL from that
 * string without using the TableMap.
 */
using System.Collections.Generic;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    internal class HandRolledSQLBuilder : ISubQueryBuilder
    {
        public HandRolledSQLBuilder(string sql)
        {
            Sql = sql;
        }

        internal string Sql { get; }

        public ISelectQuery BuildSubQuery(TableMap tableMap)
        {
            return new HandRolledSQL(Sql);
        }

        public ISubQueryBuilder CopyWithConstantValues(Queue<object> dynamicParameters)
        {
            // The SQL holds no dynamic parameters, so the same instance is returned and nothing is
            // taken from the queue.
            return this;
        }
    }
}
