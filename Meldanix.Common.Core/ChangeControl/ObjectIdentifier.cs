using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>
    /// Names database rows for change control: the table and the columns (name and value) that pick
    /// the rows out; a table alone names all its rows. Two identifiers are equal when they name the
    /// same rows (table and column names compared without regard to case, the values as written), so
    /// they can be used as keys in sets and dictionaries.
    /// </summary>
    public sealed class ObjectIdentifier : IEquatable<ObjectIdentifier> {
        private readonly List<Column> _columns = new List<Column>();

        public ObjectIdentifier(string tableName) {
            TableName = tableName ?? string.Empty;
        }

        public ObjectIdentifier(string tableName, string columnName, object columnValue) : this(tableName) {
            AddColumn(columnName, columnValue);
        }

        /// <summary>The table that holds the rows.</summary>
        public string TableName { get; }

        /// <summary>The identifying columns, in the order they were added.</summary>
        public IEnumerable<Column> Columns {
            get { return _columns; }
        }

        /// <summary>The first identifying column's name (empty when there is none).</summary>
        public string ColumnName {
            get { return _columns.Count == 0 ? string.Empty : _columns[0].Name; }
        }

        /// <summary>The first identifying column's value, as text (empty when there is none).</summary>
        public string ColumnValue {
            get { return _columns.Count == 0 ? string.Empty : _columns[0].Value; }
        }

        public void AddColumn(string columnName, object columnValue) {
            _columns.Add(new Column(columnName, Convert.ToString(columnValue)));
        }

        public bool Equals(ObjectIdentifier other) {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(this, other)) return true;
            return string.Equals(TableName, other.TableName, StringComparison.OrdinalIgnoreCase)
                && _columns.Count == other._columns.Count
                && _columns.Zip(other._columns, (a, b) => string.Equals(a.Name, b.Name, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(a.Value, b.Value, StringComparison.Ordinal)).All(same => same);
        }

        public override bool Equals(object obj) {
            return Equals(obj as ObjectIdentifier);
        }

        public override int GetHashCode() {
            unchecked {
                int hash = StringComparer.OrdinalIgnoreCase.GetHashCode(TableName);
                foreach (Column column in _columns) {
                    hash = (hash * 397) ^ StringComparer.OrdinalIgnoreCase.GetHashCode(column.Name);
                    hash = (hash * 397) ^ StringComparer.Ordinal.GetHashCode(column.Value);
                }
                return hash;
            }
        }

        public override string ToString() {
            return TableName + string.Concat(_columns.Select(c => "." + c.Name + "=" + c.Value));
        }
    }
}
