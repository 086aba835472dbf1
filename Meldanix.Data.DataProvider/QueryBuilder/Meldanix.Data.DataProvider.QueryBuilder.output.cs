/*
 * Collects the parts of an UPDATE statement, checks them, and turns them into a query that a
 * provider-specific builder compiles. UpdateBuilder records each SET target twice. The raw column
 * goes into a list for validation. A factory that yields the matching condition is stored for
 * later, because conditions need aliased columns that exist only once Build has created a TableMap
 * holding the aliased table. Build checks the row limit, table and SET columns, creates that map
 * and packs everything into an UpdateQuery, whose CompiledQuery replays those values through an
 * UpdateQueryBuilder obtained from a QueryBuilderProvider.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    internal sealed class UpdateBuilder : DataUpdateBuilder
    {
        private TableDefinition _tableDefinition;
        private string _alias;
        /// <summary>
        /// Null means no limit was requested; a value can be set only once and must be positive by
        /// the time Build runs.
        /// </summary>
        private int? _maxRowCount;
        private WhereClauseBuilder _whereClauseBuilder;
        /// <summary>
        /// Deferred factories, one per SET call, in call order; each receives the TableMap made in
        /// Build and resolves its captured columns to their aliased forms there.
        /// </summary>
        private List<Func<TableMap, IUpdateCondition>> _updateConditions;
        /// <summary>
        /// Raw SET targets passed to ValidateSetColumns, in the same order as _updateConditions;
        /// for a column-to-column update only the left column is added.
        /// </summary>
        private List<DatabaseColumn> _setColumns;
        private TableMapFactory _tableMapFactory;

        internal UpdateBuilder(TableMapFactory tableMap)
        {
            Guard.VerifyArgumentNotNull<TableMapFactory>(tableMap, "tableMap", null, Array.Empty<object>());
            _tableMapFactory = tableMap;
            _updateConditions = new List<Func<TableMap, IUpdateCondition>>();
            _setColumns = new List<DatabaseColumn>();
        }

        internal UpdateBuilder SetTable(TableDefinition tableDefinition)
        {
            _tableDefinition = tableDefinition;
            return this;
        }

        internal UpdateBuilder UseTableAlias(string tableAlias)
        {
            _alias = tableAlias;
            return this;
        }

        internal UpdateBuilder SetMaxRowCount(int maxRowCount)
        {
            // A second call throws even when it passes the same number. The range is checked in
            // Build, not here, so SetMaxRowCount(0) succeeds now and fails later.
            if (_maxRowCount.HasValue)
            {
                throw new QueryBuildingException("Value for MAXROWCOUNT is already set");
            }
            _maxRowCount = maxRowCount;
            return this;
        }

        internal UpdateBuilder AddWhereClause(WhereClauseBuilder whereClauseBuilder)
        {
            // Replaces any earlier where-clause builder; Build builds it against the same TableMap
            // as the SET conditions.
            _whereClauseBuilder = whereClauseBuilder;
            return this;
        }

        internal UpdateBuilder AddEqualsCondition(DatabaseColumn column)
        {
            _setColumns.Add(column);
            // The column, and in the overloads below the value, are captured now, but
            // GetAliasedDatabaseColumn runs only when the conditions from Build are enumerated.
            _updateConditions.Add(map => new SetColumnEqualsCondition(
                Guard.CastDatabaseColumnTo<IDatabaseColumn>(map.GetAliasedDatabaseColumn(column), "Cast SET column to IDatabaseColumn")));
            return this;
        }

        /// <summary>
        /// Returns DataUpdateBuilder to match the base override, so chaining other UpdateBuilder
        /// methods after this call needs a cast.
        /// </summary>
        internal override DataUpdateBuilder AddEqualsCondition(DatabaseColumn column, object value)
        {
            _setColumns.Add(column);
            _updateConditions.Add(map => new SetColumnEqualsValueCondition(
                Guard.CastDatabaseColumnTo<IDatabaseColumn>(map.GetAliasedDatabaseColumn(column), "Cast SET column to IDatabaseColumn"),
                value));
            return this;
        }

        internal UpdateBuilder AddEqualsCondition(DatabaseColumn leftColumn, DatabaseColumn rightColumn)
        {
            // Both columns must share a DataType; a mismatch throws before anything is recorded,
            // so the builder is left unchanged.
            if (leftColumn.DataType != rightColumn.DataType)
            {
                throw new QueryBuildingException("Column \"" + leftColumn.Name + "\" does not match the data type of \"" + rightColumn.Name + "\"");
            }
            // Only the target column is validated as a SET column; the right-hand column is only
            // read.
            _setColumns.Add(leftColumn);
            _updateConditions.Add(map => new SetColumnEqualsColumnCondition(
                Guard.CastDatabaseColumnTo<IDatabaseColumn>(map.GetAliasedDatabaseColumn(leftColumn), "Cast SET column to IDatabaseColumn"),
                Guard.CastDatabaseColumnTo<IDatabaseColumn>(map.GetAliasedDatabaseColumn(rightColumn), "Cast SET column to IDatabaseColumn")));
            return this;
        }

        internal UpdateBuilder AddEqualsThisColumnPlusCondition(DatabaseColumn column)
        {
            _setColumns.Add(column);
            _updateConditions.Add(map => new ColumnEqualsThisColumnPlusCondition(
                Guard.CastDatabaseColumnTo<IDatabaseColumn>(map.GetAliasedDatabaseColumn(column), "Cast SET column to IDatabaseColumn")));
            return this;
        }

        internal UpdateBuilder AddEqualsThisColumnPlusCondition(DatabaseColumn column, object value)
        {
            _setColumns.Add(column);
            _updateConditions.Add(map => new ColumnEqualsThisColumnPlusValueCondition(
                Guard.CastDatabaseColumnTo<IDatabaseColumn>(map.GetAliasedDatabaseColumn(column), "Cast SET column to IDatabaseColumn"),
                value));
            return this;
        }

        internal UpdateBuilder AddEqualsThisColumnMinusCondition(DatabaseColumn column)
        {
            _setColumns.Add(column);
            _updateConditions.Add(map => new ColumnEqualsThisColumnMinusCondition(
                Guard.CastDatabaseColumnTo<IDatabaseColumn>(map.GetAliasedDatabaseColumn(column), "Cast SET column to IDatabaseColumn")));
            return this;
        }

        internal UpdateBuilder AddEqualsThisColumnMinusCondition(DatabaseColumn column, object value)
        {
            _setColumns.Add(column);
            _updateConditions.Add(map => new ColumnEqualsThisColumnMinusValueCondition(
                Guard.CastDatabaseColumnTo<IDatabaseColumn>(map.GetAliasedDatabaseColumn(column), "Cast SET column to IDatabaseColumn"),
                value));
            return this;
        }

        internal UpdateBuilder AddClearFlagCondition(DatabaseColumn column, object value)
        {
            _setColumns.Add(column);
            _updateConditions.Add(map => new ColumnClearFlagCondition(
                Guard.CastDatabaseColumnTo<IDatabaseColumn>(map.GetAliasedDatabaseColumn(column), "Cast SET column to IDatabaseColumn"),
                value));
            return this;
        }

        internal UpdateBuilder AddMaskCondition(DatabaseColumn column, object value)
        {
            _setColumns.Add(column);
            _updateConditions.Add(map => new ColumnMaskValueCondition(
                Guard.CastDatabaseColumnTo<IDatabaseColumn>(map.GetAliasedDatabaseColumn(column), "Cast SET column to IDatabaseColumn"),
                value));
            return this;
        }

        internal UpdateBuilder AddSetFlagCondition(DatabaseColumn column, object value)
        {
            _setColumns.Add(column);
            _updateConditions.Add(map => new ColumnSetFlagValueCondition(
                Guard.CastDatabaseColumnTo<IDatabaseColumn>(map.GetAliasedDatabaseColumn(column), "Cast SET column to IDatabaseColumn"),
                value));
            return this;
        }

        internal UpdateQuery Build(Meldanix.Data.DataProvider.DatabaseManagement.IdentityProvider identityProvider)
        {
            // An unset limit passes this check; SetMaxRowCount(0) or SetMaxRowCount(-5) ends here
            // with an ArgumentException.
            if (_maxRowCount.HasValue && _maxRowCount.Value <= 0)
            {
                throw new ArgumentException("MaxRowCount must be a positive number.");
            }

            // Validation runs before any TableMap is created, so an invalid builder throws without
            // calling the map factory.
            DataUpdateBuilder.ValidateTableDefinition(_tableDefinition);
            DataUpdateBuilder.ValidateSetColumns(identityProvider, _setColumns);

            TableMap tableMap = _tableMapFactory.Create();
            AliasedTable aliasedTable = new AliasedTable(_tableDefinition) { Alias = _alias };
            // The table must be in the map before the where clause and the update factories ask it
            // for aliased columns.
            tableMap.Add(aliasedTable);

            // An unset limit is written as 0, which no set value can produce because set values
            // must be positive. Alias is read from aliasedTable after it is added to the map, not
            // from _alias. WhereClause is null when no where builder was given. UpdateItems is a
            // lazy Select, so no condition exists when Build returns; each enumeration reruns
            // every factory against this TableMap and creates new condition objects.
            return new UpdateQuery
            {
                MaxRowCount = _maxRowCount ?? 0,
                Table = _tableDefinition,
                Alias = aliasedTable.Alias,
                WhereClause = _whereClauseBuilder?.Build(tableMap),
                UpdateItems = _updateConditions.Select(condition => condition(tableMap))
            };
        }
    }

    /// <summary>
    /// Carrier for the result of Build; it checks nothing itself, so values assigned by hand reach
    /// the compiler unchecked.
    /// </summary>
    internal sealed class UpdateQuery
    {
        internal TableDefinition Table { get; set; }

        internal string Alias { get; set; }

        internal int MaxRowCount { get; set; }

        internal WhereClause WhereClause { get; set; }

        internal IEnumerable<IUpdateItem> UpdateItems { get; set; }

        /// <summary>
        /// Replays the stored parts into a new provider builder in a fixed order and returns what
        /// that builder compiles; MaxRowCount is passed even when it is 0.
        /// </summary>
        internal Meldanix.Data.DataProvider.DatabaseOperation.CompiledQuery CompiledQuery(QueryBuilderProvider queryBuilderProvider)
        {
            return queryBuilderProvider.CreateUpdateQueryBuilder()
                .SetTable(Table)
                .UseTableAlias(Alias)
                .AddUpdateItems(UpdateItems)
                .SetMaxRowCount(MaxRowCount)
                .AddWhereClause(this.WhereClause)
                .Build();
        }
    }

    /// <summary>
    /// Provider-side contract: each setter returns the builder so calls chain, and Build produces
    /// the CompiledQuery.
    /// </summary>
    public abstract class UpdateQueryBuilder
    {
        public abstract UpdateQueryBuilder SetTable(TableDefinition tableDefinition);
        public abstract UpdateQueryBuilder UseTableAlias(string tableAlias);
        public abstract UpdateQueryBuilder SetMaxRowCount(int maxRowCount);
        public abstract UpdateQueryBuilder AddUpdateItems(IEnumerable<IUpdateItem> updateItems);
        public abstract UpdateQueryBuilder AddWhereClause(IEnumerable<IWhereItem> whereItems);
        public abstract Meldanix.Data.DataProvider.DatabaseOperation.CompiledQuery Build();
    }
}
