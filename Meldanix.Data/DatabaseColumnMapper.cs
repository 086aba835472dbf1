using System;
using System.Collections.Generic;
using Meldanix.Data.DataOperation;

namespace Meldanix.Data
{
    /// <summary>
    /// Builds a data object's own column instances, by column name, each holding the field's
    /// value; a column whose value was never set or loaded stays in the NULL state.
    /// </summary>
    internal sealed class DatabaseColumnMapper : IDataObjectMapper
    {
        private readonly ConcurrentList<string> _notNullColumns;
        private readonly Dictionary<string, DatabaseColumn> _lookup = new Dictionary<string, DatabaseColumn>();

        internal DatabaseColumnMapper(ConcurrentList<string> notNullColumns)
        {
            Guard.VerifyArgumentNotNull(notNullColumns, nameof(notNullColumns));
            _notNullColumns = notNullColumns;
        }

        internal Dictionary<string, DatabaseColumn> GetDatabaseColumnLookup()
        {
            return _lookup;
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

        private void add<T>(DatabaseColumn<T> column, T value)
        {
            // A fresh column of the same table, so the object's values never change the shared
            // column definitions; setting the value this way leaves it clean.
            var copy = DatabaseColumn.Create<DatabaseColumn<T>>(column.Name, column.TableDefinition);
            copy.SetDatabaseColumnValue(value, !_notNullColumns.ContainsWithLocking(column.Name));
            _lookup[column.Name] = copy;
        }
    }
}
