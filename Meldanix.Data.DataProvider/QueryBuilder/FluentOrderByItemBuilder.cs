/*
 * Remembers one ORDER BY entry's direction plus either a column or a column ordinal, then adds it
 * to an OrderByClauseBuilder as an ascending or descending term.
 */
using Meldanix.Data.Database;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    internal class FluentOrderByItemBuilder
    {
        private readonly OrderType _orderType;
        private DatabaseColumn _column;
        /// <summary>
        /// Defaults to 0 and is read only when no column has been set.
        /// </summary>
        private int _columnOrdinal;

        public FluentOrderByItemBuilder(OrderType orderType)
        {
            this._orderType = orderType;
        }

        internal void SetDatabaseColumn(DatabaseColumn databaseColumn)
        {
            this._column = databaseColumn;
        }

        internal void SetOrdinal(int columnOrdinal)
        {
            this._columnOrdinal = columnOrdinal;
        }

        /// <summary>
        /// Uses the given column in place of the stored column and ordinal; only the stored
        /// direction is read.
        /// </summary>
        internal void Build(OrderByClauseBuilder builder, DatabaseColumn databaseColumn)
        {
            if (this._orderType == OrderType.ASC)
            {
                builder.AddAscendingColumnOrderBy(databaseColumn);
            }
            else
            {
                builder.AddDescendingColumnOrderBy(databaseColumn);
            }
        }

        internal void Build(OrderByClauseBuilder builder)
        {
            if (this._orderType == OrderType.ASC)
            {
                // A set column takes precedence over the ordinal, so with neither set the entry
                // orders by ordinal 0.
                if (this._column is null)
                {
                    builder.AddAscendingIndexOrderBy(this._columnOrdinal);
                }
                else
                {
                    builder.AddAscendingColumnOrderBy(this._column);
                }
            }
            else
            {
                if (this._column is null)
                {
                    builder.AddDescendingIndexOrderBy(this._columnOrdinal);
                }
                else
                {
                    builder.AddDescendingColumnOrderBy(this._column);
                }
            }
        }
    }
}
