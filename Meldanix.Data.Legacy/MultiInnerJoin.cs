/*
 * Builds the SQL for an inner join written as a comma-separated table list, with the join
 * conditions placed in the WHERE clause. Tables come in through the constructor or AddTable.
 * AppendJoin writes each table and its alias into the FROM list, and AppendWhereClause appends the
 * conditions as one AND group. AppendJoin must run first, because it sets the context's alias map
 * when none is set, and AppendWhereClause reads that map.
 */
using System;
using System.Linq;

namespace Meldanix.Data.Legacy
{
    [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
    public class MultiInnerJoin : Join
    {
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public MultiInnerJoin(params JoinTable[] joinTables)
            : this()
        {
            Guard.VerifyArgumentNotNull(joinTables);
            foreach (JoinTable table in joinTables)
            {
                addTable(table);
            }
        }

        internal MultiInnerJoin()
        {
            _type = JoinType.Inner;
        }

        internal void AddTable(JoinTable table)
        {
            addTable(table);
        }

        internal override void AppendJoin(QueryGenerationContext co)
        {
            // Any map the context already holds is kept, so aliases stay the same across
            // everything written with this context.
            if (co.AliasMap == null)
            {
                co.AliasMap = AliasMap;
            }
            for (int c = 0; c < _tables.Count; c++)
            {
                co.Builder.Append(_tables[c].TableName).Append(" ").Append(co.AliasMap.GetAlias(_tables[c]));
                // A comma follows every table but the last: with three tables, c = 0 and 1 get
                // one, c = 2 does not.
                if (c <= _tables.Count - 2)
                {
                    co.Builder.Append(",");
                }
                co.Builder.Append(" ");
            }
        }

        internal override void AppendWhereClause(QueryGenerationContext co)
        {
            // The output starts with AND, so it must come after an existing WHERE condition.
            co.Builder.Append(" AND ( ");

            // With an empty Items array, only " AND ( )" is written.
            for (int c = 0; c < _joinCondition.Items.Length; c++)
            {
                if (c > 0)
                {
                    co.Builder.Append("AND ");
                }

                JoinConditionItem item = _joinCondition.Items[c];

                // Aliases come from the context's map, the same one used for the FROM list.
                co.Builder.Append(co.AliasMap.GetAlias(item.leftColumn.Table)).Append(".").
                    Append(item.leftColumn.ColumnName).
                    Append(" ").Append(DBUtils.GetOperatorString(item.op)).
                    Append(" ").Append(co.AliasMap.GetAlias(item.rightColumn.Table)).Append(".").
                    Append(item.rightColumn.ColumnName).Append(" ");
            }

            co.Builder.Append(")");
        }
    }
}
