/*
 * Collects GROUP BY columns, resolves them through a TableMap at build time and checks them
 * against the SELECT list. Build rejects aggregate functions in the GROUP BY, and it rejects any
 * selected column that is neither grouped nor a function. It then returns the distinct columns
 * found, including those inside CASE expressions.
 */
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    internal class GroupByClauseBuilder
    {
        private List<DatabaseColumn> _groupByColumns;

        public GroupByClauseBuilder()
        {
            _groupByColumns = new List<DatabaseColumn>();
        }

        internal void AddGroupByColumn(DatabaseColumn databaseColumn)
        {
            _groupByColumns.Add(databaseColumn);
        }

        /// <summary>
        /// Order matters here: every group-by column is resolved and visited first, so the
        /// aggregate check and the select-list check both see the complete list.
        /// </summary>
        internal IEnumerable<IDatabaseColumn> Build(TableMap tableMap, IEnumerable<DatabaseColumn> selectList)
        {
            GroupByColumnVisitor groupByColumnVisitor = new GroupByColumnVisitor();
            List<DatabaseColumn> groupByDatabaseColumns = new List<DatabaseColumn>();
            foreach (var databaseColumn in _groupByColumns)
            {
                var aliasedColumn = tableMap.GetAliasedDatabaseColumn(databaseColumn);
                groupByDatabaseColumns.Add(aliasedColumn);
                var projectedColumn = Guard.CastDatabaseColumnTo<IProjectedColumn>(aliasedColumn, "Group By Column");
                projectedColumn.Accept(groupByColumnVisitor);
            }

            if (groupByColumnVisitor.ContainsFunctionColumns)
                throw new QueryBuildingException("Aggregate function columns are not valid in Group By");

            foreach (var column in selectList)
                validateAgainstSelectList(groupByDatabaseColumns, column);

            return groupByColumnVisitor.GroupByColumns;
        }

        private static void validateAgainstSelectList(List<DatabaseColumn> groupByColumns, DatabaseColumn selectColumn)
        {
            // Example: grouping by c.Name and selecting c.Name plus an ISqlFunction aggregate
            // passes. Also selecting c.Id throws, naming [c.Id]. Membership is tested against the
            // aliased group-by columns.
            if (!groupByColumns.Contains(selectColumn) && !(selectColumn is ISqlFunction))
            {
                throw new QueryBuildingException(
                    "Invalid column [" +
                    selectColumn.TableAlias + "." + selectColumn.Name +
                    "] appears in the SELECT list because it is not contained in either an aggregate function or the GROUP BY clause.");
            }
        }
    }
}
