using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Meldanix.Data;

namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>
    /// The values of one table row as change control reads them: the table and each column's value,
    /// looked up by column name without regard to case.
    /// </summary>
    public sealed class DatabaseRow {
        /// <summary>A row of no table with no columns.</summary>
        public static readonly DatabaseRow Empty = new DatabaseRow(string.Empty, Enumerable.Empty<ColumnValue>());

        private readonly Dictionary<string, object> _values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public DatabaseRow(string tableName, IEnumerable<ColumnValue> columnValues) {
            TableName = tableName ?? string.Empty;
            if (columnValues != null) {
                foreach (ColumnValue columnValue in columnValues) {
                    _values[columnValue.ColumnName] = columnValue.Value;
                }
            }
        }

        public string TableName { get; }

        /// <summary>The names of the row's columns.</summary>
        public IEnumerable<string> ColumnNames {
            get { return _values.Keys; }
        }

        /// <summary>The row's columns with their values.</summary>
        public IEnumerable<ColumnValue> ColumnValues {
            get { return _values.Select(value => new ColumnValue(value.Key, value.Value)); }
        }

        public bool ContainsColumn(string columnName) {
            return columnName != null && _values.ContainsKey(columnName);
        }

        /// <summary>The column's value; a column the row does not have is refused.</summary>
        public object GetColumn(string columnName) {
            if (!ContainsColumn(columnName)) {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Table '{0}' has no column '{1}' in this row.", TableName, columnName), nameof(columnName));
            }
            return _values[columnName];
        }

        public string GetColumnAsString(string columnName) {
            object value = GetColumn(columnName);
            return value == null || value is DBNull ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public long GetColumnAsLong(string columnName) {
            object value = GetColumn(columnName);
            return value == null || value is DBNull ? 0L : Convert.ToInt64(value, CultureInfo.InvariantCulture);
        }

        /// <summary>The same table and column values as a change control row (a base row with no GUID).</summary>
        public IEGenericDataObject ToGenericDataObject() {
            var row = new IEGenericDataObject(TableName) { IsBaseObject = true };
            foreach (KeyValuePair<string, object> value in _values) {
                row.Add(value.Key, value.Value);
            }
            return row;
        }

        /// <summary>The table and column values of a change control row.</summary>
        public static DatabaseRow FromGenericObject(IReadOnlyRow row) {
            return new DatabaseRow(row.TableName, row.ColumnValues);
        }
    }
}
