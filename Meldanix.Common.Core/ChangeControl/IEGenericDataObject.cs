using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Meldanix.Data;

namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>
    /// A table row that change control builds and changes: column values (by column name without
    /// regard to case, kept in the order they were added) and properties, with the row's package
    /// GUID and base-row information.
    /// </summary>
    public class IEGenericDataObject : IReadOnlyRow {
        private readonly List<string> _columnNames = new List<string>();
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly List<KeyValuePair<string, string>> _properties = new List<KeyValuePair<string, string>>();
        private readonly List<ConditionalReference> _conditionalReferences = new List<ConditionalReference>();
        private readonly List<Guid> _conditionalLinks = new List<Guid>();

        public IEGenericDataObject(string tableName) {
            TableName = tableName ?? string.Empty;
        }

        /// <summary>
        /// A row of the same table, with the same base-row information and no column values,
        /// properties or GUID.
        /// </summary>
        public static IEGenericDataObject CreateBlankFromExisting(IReadOnlyRow existing) {
            return new IEGenericDataObject(existing.TableName) {
                IsBaseObject = existing.IsBaseObject,
                BaseGuid = existing.BaseGuid
            };
        }

        public string TableName { get; }

        public Guid ObjectGuid { get; set; }

        public bool IsBaseObject { get; set; }

        public Guid BaseGuid { get; set; }

        /// <summary>The row only names its target (mapped, not imported).</summary>
        public bool IsMapOnly { get; set; }

        public IEnumerable<string> Columns {
            get { return _columnNames; }
        }

        public int NumberColumns {
            get { return _columnNames.Count; }
        }

        public IEnumerable<ColumnValue> ColumnValues {
            get { return _columnNames.Select(name => new ColumnValue(TableName, name, _values[name])); }
        }

        public IEnumerable<KeyValuePair<string, string>> Properties {
            get { return _properties; }
        }

        public IEnumerable<ConditionalReference> ConditionalReferences {
            get { return _conditionalReferences; }
        }

        public IEnumerable<Guid> ConditionalLinks {
            get { return _conditionalLinks; }
        }

        /// <summary>Reading a column the row does not have is refused; setting one adds it.</summary>
        public object this[string columnName] {
            get {
                object value;
                if (!TryGetValue(columnName, out value)) {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Table '{0}' has no column '{1}' in this row.", TableName, columnName), nameof(columnName));
                }
                return value;
            }
            set {
                if (!_values.ContainsKey(columnName)) {
                    _columnNames.Add(columnName);
                }
                _values[columnName] = value;
            }
        }

        /// <summary>Adds a column; a column the row already has is refused.</summary>
        public void Add(string columnName, object value) {
            if (ContainsColumn(columnName)) {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Table '{0}' already has column '{1}' in this row.", TableName, columnName), nameof(columnName));
            }
            this[columnName] = value;
        }

        public void AddProperty(string name, string value) {
            _properties.Add(new KeyValuePair<string, string>(name, value));
        }

        public bool ContainsColumn(string columnName) {
            return columnName != null && _values.ContainsKey(columnName);
        }

        public bool TryGetValue(string columnName, out object value) {
            if (columnName == null) {
                value = null;
                return false;
            }
            return _values.TryGetValue(columnName, out value);
        }

        public string GetColumnAsString(string columnName) {
            object value = this[columnName];
            return value == null || value is DBNull ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public long GetColumnAsLong(string columnName) {
            object value = this[columnName];
            return value == null || value is DBNull ? 0L : Convert.ToInt64(value, CultureInfo.InvariantCulture);
        }
    }
}
