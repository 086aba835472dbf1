/*
 * Records, for each MapColumn call, the column's name and its value as a ColumnValue, in call
 * order; every typed overload reads its ref value without changing it and passes it boxed to add,
 * and GetColumnValues then exposes what was collected.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Data
{
    /// <summary>
    /// Collects the column name and value of every column that a data object maps.
    /// </summary>
    internal sealed class ColumnValueMapper : IDataObjectMapper
    {
        private readonly List<ColumnValue> _columnValues = new List<ColumnValue>();

        internal IEnumerable<ColumnValue> GetColumnValues()
        {
            // The list itself is returned, so values mapped after this call still show up when the
            // result is enumerated.
            return _columnValues;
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
            // Only the column name is stored; each ColumnValue's TableName stays null.
            _columnValues.Add(new ColumnValue(column.Name, value));
        }
    }
}
