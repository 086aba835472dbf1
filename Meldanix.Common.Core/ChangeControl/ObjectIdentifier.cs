using System;

namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>
    /// Names one database row for change control: the table, the key column and that column's value.
    /// Two identifiers are equal when they name the same row (table and column names compared without
    /// regard to case, the value as written), so they can be used as keys in sets and dictionaries.
    /// </summary>
    public sealed class ObjectIdentifier : IEquatable<ObjectIdentifier> {
        public ObjectIdentifier(string tableName, string columnName, object columnValue) {
            TableName = tableName ?? string.Empty;
            ColumnName = columnName ?? string.Empty;
            ColumnValue = Convert.ToString(columnValue) ?? string.Empty;
        }

        /// <summary>The table that holds the row.</summary>
        public string TableName { get; }

        /// <summary>The column that identifies the row.</summary>
        public string ColumnName { get; }

        /// <summary>The identifying column's value, as text.</summary>
        public string ColumnValue { get; }

        public bool Equals(ObjectIdentifier other) {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(this, other)) return true;
            return string.Equals(TableName, other.TableName, StringComparison.OrdinalIgnoreCase)
                && string.Equals(ColumnName, other.ColumnName, StringComparison.OrdinalIgnoreCase)
                && string.Equals(ColumnValue, other.ColumnValue, StringComparison.Ordinal);
        }

        public override bool Equals(object obj) {
            return Equals(obj as ObjectIdentifier);
        }

        public override int GetHashCode() {
            unchecked {
                int hash = StringComparer.OrdinalIgnoreCase.GetHashCode(TableName);
                hash = (hash * 397) ^ StringComparer.OrdinalIgnoreCase.GetHashCode(ColumnName);
                return (hash * 397) ^ StringComparer.Ordinal.GetHashCode(ColumnValue);
            }
        }

        public override string ToString() {
            return TableName + "." + ColumnName + "=" + ColumnValue;
        }
    }
}
