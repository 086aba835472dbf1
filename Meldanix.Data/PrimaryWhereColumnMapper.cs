/*
 * Receives each column value of a data object through MapDataObject and, for a column that is
 * recorded as set and counts for matching, writes an equals or IS NULL condition into the shared
 * WhereClauseBuilder. State carries across calls: whether the table has a primary key, fixed at
 * creation, and whether a condition has been written yet, which places the AND connectors.
 */
using System;
using System.Linq;
using Meldanix.Data.DataOperation;
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data
{
    /// <summary>
    /// Adds to a WHERE clause one equals condition for each primary key column of a data object
    /// that holds a value, joined by AND. A table with no primary key is matched on every column
    /// that holds a value (the primary where clause).
    /// </summary>
    internal sealed class PrimaryWhereColumnMapper : IDataObjectMapper
    {
        private readonly ConcurrentList<string> _notNullColumns;
        private readonly TableDefinition _tableDefinition;
        private readonly WhereClauseBuilder _where;
        private readonly bool _hasPrimaryKey;
        /// <summary>
        /// Cleared after the first condition is written, so AND goes between conditions and never
        /// before the first one.
        /// </summary>
        private bool _isFirstCondition = true;

        private PrimaryWhereColumnMapper(ConcurrentList<string> notNullColumns, TableDefinition tableDefinition, WhereClauseBuilder where)
        {
            _notNullColumns = notNullColumns;
            _tableDefinition = tableDefinition;
            _where = where;
            // Read once here. When it is false, every set column is matched.
            _hasPrimaryKey = tableDefinition.GetPrimaryColumnDefs().Any();
        }

        /// <summary>
        /// The constructor is private, so the arguments are checked before GetPrimaryColumnDefs
        /// runs on the table definition.
        /// </summary>
        internal static PrimaryWhereColumnMapper Create(ConcurrentList<string> notNullColumns, TableDefinition tableDefinition, WhereClauseBuilder where)
        {
            Guard.VerifyArgumentNotNull(notNullColumns, nameof(notNullColumns));
            Guard.VerifyArgumentNotNull(tableDefinition, nameof(tableDefinition));
            Guard.VerifyArgumentNotNull(where, nameof(where));
            return new PrimaryWhereColumnMapper(notNullColumns, tableDefinition, where);
        }

        public void MapColumn(ref long dbValue, IntegerColumn column) => add(column, dbValue);

        public void MapColumn(ref DateTime dbValue, DateTimeColumn column) => add(column, dbValue);

        public void MapColumn(ref string dbValue, CharColumn column) => add(column, dbValue);

        public void MapColumn(ref decimal dbValue, CurrencyColumn column) => add(column, dbValue);

        public void MapColumn(ref decimal dbValue, NumericColumn column) => add(column, dbValue);

        public void MapColumn(ref decimal dbValue, DecimalColumn column) => add(column, dbValue);

        public void MapColumn(ref double dbValue, FloatColumn column) => add(column, dbValue);

        public void MapColumn(ref DateTime dbValue, DateColumn column) => add(column, dbValue);

        public void MapColumn(ref DateTimeOffset dbValue, DateTimeOffsetColumn column) => add(column, dbValue);

        public void MapColumn(ref string dbValue, VarcharColumn column) => add(column, dbValue);

        private void add(DatabaseColumn column, object value)
        {
            // A column missing from the not-null list is skipped even when its field holds a
            // value. When the table has a primary key, set non-primary columns are skipped too.
            if (!_notNullColumns.ContainsWithLocking(column.Name)
                || (_hasPrimaryKey && !_tableDefinition.GetColumnDefinition(column.Name).IsPrimary))
            {
                return;
            }

            // For set primary columns K1 = 5 and K2 = 'x', the builder receives equals K1, then
            // AND, then equals K2.
            if (!_isFirstCondition)
            {
                _where.AddAndConnector();
            }

            _isFirstCondition = false;
            // String fields can be null. IS NULL is written because an equals comparison with NULL
            // matches no row in SQL.
            if (value == null)
            {
                _where.AddIsNullCondition(column);
            }
            else
            {
                _where.AddEqualsValueCondition(column, value, false);
            }
        }
    }
}
