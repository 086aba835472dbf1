/*
 * Collects the parts of a DELETE statement through chainable setters and validates them only in
 * Build. Build turns them into a provider-independent DeleteQuery, resolving the where clause
 * against a table map that holds the single aliased target table.
 */
using System;



using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    internal sealed class DeleteBuilder
    {
        private TableDefinition _tableDefinition;
        private string _alias;
        private int? _maxRowCount;
        private WhereClauseBuilder _whereClauseBuilder;
        /// <summary>
        /// Non-null after construction; Build asks it for a new table map on each call.
        /// </summary>
        private TableMapFactory _tableMapFactory;

        internal DeleteBuilder(TableMapFactory tableMapFactory)
        {
            Guard.VerifyArgumentNotNull(tableMapFactory, nameof(tableMapFactory));

            this._tableMapFactory = tableMapFactory;
        }

        internal DeleteBuilder SetTable(TableDefinition tableDefinition)
        {
            this._tableDefinition = tableDefinition;
            return this;
        }

        internal DeleteBuilder UseTableAlias(string tableAlias)
        {
            this._alias = tableAlias;
            return this;
        }

        /// <summary>
        /// Can be set only once per builder, so a second call throws even with the same value; the
        /// value itself is checked later, in Build.
        /// </summary>
        internal DeleteBuilder SetMaxRowCount(int maxRowCount)
        {
            if (this._maxRowCount.HasValue)
            {
                throw new QueryBuildingException("Value for MAXROWCOUNT is already set");
            }

            this._maxRowCount = maxRowCount;
            return this;
        }

        internal DeleteBuilder AddWhereClause(WhereClauseBuilder whereClauseBuilder)
        {
            this._whereClauseBuilder = whereClauseBuilder;
            return this;
        }

        internal DeleteQuery Build()
        {
            // Rejects both a missing table and the TableDefinition.Empty instance, compared by
            // reference.
            if ((this._tableDefinition == null) ||
                ReferenceEquals(this._tableDefinition, TableDefinition.Empty))
            {
                throw new InvalidOperationException("DataObject type must have a valid TableDefinition");
            }

            // Null means no limit, while an explicit value must be at least 1, so
            // SetMaxRowCount(0) fails here rather than when it is set.
            if (this._maxRowCount != null)
            {
                if (this._maxRowCount <= 0)
                {
                    throw new ArgumentException("MaxRowCount must be a positive number.");
                }
            }

            // The where clause is built against this map so its columns resolve to the aliased
            // target table; the alias may be null.
            TableMap tableMap = this._tableMapFactory.Create();

            AliasedTable aliasedTable = new AliasedTable(this._tableDefinition)
            {
                Alias = this._alias,
            };
            tableMap.Add(aliasedTable);

            // An unset limit is passed on as 0: no SetMaxRowCount gives MaxRowCount 0, and
            // SetMaxRowCount(10) gives 10. A missing where clause builder leaves WhereClause null.
            return new DeleteQuery()
            {
                MaxRowCount = this._maxRowCount.HasValue ? this._maxRowCount.Value : 0,
                Table = aliasedTable.TableDefinition,
                Alias = aliasedTable.Alias,
                WhereClause = this._whereClauseBuilder?.Build(tableMap),
            };
        }
    }
}
