using System;
using System.Collections.Generic;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    /// <summary>
    /// Collects one DatabaseColumnValue per mapped column of a data object, in mapping order. Only
    /// the integer overload checks for the identity column, so every other column type is always
    /// added.
    /// </summary>
    internal class InsertDatabaseValueMapper : IDataObjectMapper
    {
        #region Private Fields

        private string _identityColumnName;
        private List<DatabaseColumnValue> _databaseColumnValues;

        #endregion // Private Fields

        #region Constructor

        /// <summary>
        /// identityColumnName may be null, in which case no column is left out.
        /// </summary>
        internal InsertDatabaseValueMapper(string identityColumnName)
        {
            _databaseColumnValues = new List<DatabaseColumnValue>();
            _identityColumnName = identityColumnName;
        }

        #endregion

        #region IDataObjectMapper Members

        public void MapColumn(ref long dbValue, IntegerColumn column)
        {
            // With no identity name, every integer column is kept. Otherwise the column whose name
            // matches it, ignoring case, is skipped.
            if (_identityColumnName == null
                || _identityColumnName != null
                && !String.Equals(
                    column.Name,
                    _identityColumnName,
                    StringComparison.OrdinalIgnoreCase))
            {
                _databaseColumnValues.Add(
                new DatabaseColumnValue<long>(
                    dbValue,
                    column.Name,
                    column.DataType,
                    column.Length));
            }
        }

        public void MapColumn(ref DateTime dbValue, DateTimeColumn column)
        {
            _databaseColumnValues.Add(new DatabaseColumnValue<DateTime>(dbValue, column.Name, column.DataType, column.Length));
        }

        public void MapColumn(ref string dbValue, CharColumn column)
        {
            _databaseColumnValues.Add(new DatabaseColumnValue<string>(dbValue, column.Name, column.DataType, column.Length));
        }

        public void MapColumn(ref decimal dbValue, CurrencyColumn column)
        {
            _databaseColumnValues.Add(new DatabaseColumnValue<decimal>(dbValue, column.Name, column.DataType, column.Length));
        }

        public void MapColumn(ref decimal dbValue, NumericColumn column)
        {
            _databaseColumnValues.Add(new DatabaseColumnValue<decimal>(dbValue, column.Name, column.DataType, column.Length));
        }

        public void MapColumn(ref decimal dbValue, DecimalColumn column)
        {
            _databaseColumnValues.Add(new DatabaseColumnValue<decimal>(dbValue, column.Name, column.DataType, column.Length));
        }

        public void MapColumn(ref double dbValue, FloatColumn column)
        {
            _databaseColumnValues.Add(new DatabaseColumnValue<double>(dbValue, column.Name, column.DataType, column.Length));
        }

        public void MapColumn(ref DateTime dbValue, DateColumn column)
        {
            _databaseColumnValues.Add(new DatabaseColumnValue<DateTime>(dbValue, column.Name, column.DataType, column.Length));
        }

        public void MapColumn(ref DateTimeOffset dbValue, DateTimeOffsetColumn column)
        {
            _databaseColumnValues.Add(new DatabaseColumnValue<DateTimeOffset>(dbValue, column.Name, column.DataType, column.Length));
        }

        public void MapColumn(ref string dbValue, VarcharColumn column)
        {
            _databaseColumnValues.Add(new DatabaseColumnValue<string>(dbValue, column.Name, column.DataType, column.Length));
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        internal List<DatabaseColumnValue> GetValues()
        {
            return _databaseColumnValues;
        }

        /// <summary>
        /// Replaces the list instead of clearing it, so a list already returned by GetValues keeps
        /// its values. Call this between data objects when reusing the mapper, or the rows pile up
        /// in one list.
        /// </summary>
        internal void Reset()
        {
            _databaseColumnValues = new List<DatabaseColumnValue>();
        }

        #endregion
    }
}
