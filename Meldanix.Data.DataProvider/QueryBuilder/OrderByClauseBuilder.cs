/*
 * Records ORDER BY items as deferred builders and turns them into order-by items only when Build
 * receives a TableMap and the SELECT list. Column items resolve their column through the map.
 * Index items first pick the column from the SELECT list by its 1-based position. Merge appends
 * another builder's pending items, so Build returns all items in the order they were added.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    internal class OrderByClauseBuilder
    {
        /// <summary>
        /// Each entry is a delegate run at Build time, so the TableMap and SELECT list need not
        /// exist when an item is added.
        /// </summary>
        private List<Func<TableMap, IEnumerable<DatabaseColumn>, IOrderByItem>> _orderByItems
            = new List<Func<TableMap, IEnumerable<DatabaseColumn>, IOrderByItem>>();

        internal OrderByClauseBuilder() { }

        internal void AddAscendingColumnOrderBy(DatabaseColumn databaseColumn)
        {
            _orderByItems.Add(
                (map, selectList) => new AscendingColumnOrderBy(getAliasedGroupByColumn(map, databaseColumn)));
        }

        internal void AddDescendingColumnOrderBy(DatabaseColumn databaseColumn)
        {
            _orderByItems.Add(
                (map, selectList) => new DescendingColumnOrderBy(getAliasedGroupByColumn(map, databaseColumn)));
        }

        /// <summary>
        /// Resolves the column through the map and throws if the resolved column carries an alias,
        /// unless the column is a SQL function.
        /// </summary>
        private static IProjectedColumn getAliasedGroupByColumn(TableMap tableMap, DatabaseColumn column)
        {
            var aliasedColumn = tableMap.GetAliasedDatabaseColumn(column);
            var projectedColumn = Guard.CastDatabaseColumnTo<IProjectedColumn>(
                tableMap.GetAliasedDatabaseColumn(column), "Order by Column");

            if (!string.IsNullOrEmpty(aliasedColumn.Alias) && !(column is ISqlFunction))
                throw new QueryBuildingException("Columns cannot be aliased in an ORDER BY condition unless referenced by an inline view.");

            return projectedColumn;
        }

        internal void AddDescendingIndexOrderBy(int index)
        {
            _orderByItems.Add(
                (map, selectList) => new DescendingColumnOrderBy(getAliasedGroupByColumn(map, getColumnByIndex(index, selectList))));
        }

        private static DatabaseColumn getColumnByIndex(int index, IEnumerable<DatabaseColumn> selectList)
        {
            if (selectList == null)
                throw new QueryBuildingException("Index based Order By configured without a DatabaseColumn Collection.");

            // Positions are 1-based, as in SQL: index 1 picks the first select column. With two
            // columns, index 3 gives targetColumn 2, which is not below 2, so the exception
            // reports index 3 and length 2.
            int targetColumn = index - 1;
            int listLength = selectList.Count();
            if (targetColumn >= listLength)
                throw new QueryBuildingException(string.Format("Order By with Column index '{0}' is out of bounds of collection length '{1}'",
                    index, listLength));

            return selectList.ElementAt(targetColumn);
        }

        internal void AddAscendingIndexOrderBy(int index)
        {
            _orderByItems.Add(
                (map, selectList) => new AscendingColumnOrderBy(getAliasedGroupByColumn(map, getColumnByIndex(index, selectList))));
        }

        internal IEnumerable<IOrderByItem> Build(TableMap tableMap, IEnumerable<DatabaseColumn> selectList)
        {
            // ToList runs every delegate at once, so resolution and index errors surface here
            // rather than during later enumeration.
            return _orderByItems.Select(item => item(tableMap, selectList)).ToList();
        }

        internal bool Any()
        {
            return _orderByItems.Any();
        }

        internal void Merge(OrderByClauseBuilder other)
        {
            // The other builder's delegates go after this builder's own, so its sort keys come
            // later in the clause.
            _orderByItems.AddRange(other._orderByItems);
        }
    }
}
