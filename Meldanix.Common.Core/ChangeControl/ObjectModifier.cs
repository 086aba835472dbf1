using System;
using System.Globalization;

namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>
    /// How an import changed one row's identifying value: the row as exported (table, column and
    /// value) and the value it has after the import.
    /// </summary>
    public class ObjectModifier {
        /// <summary>The imported row's value of the identifying column is the updated value.</summary>
        public ObjectModifier(ObjectIdentifier original, IEGenericDataObject importedRow)
            : this(original, Convert.ToString(importedRow[original.ColumnName], CultureInfo.InvariantCulture)) { }

        public ObjectModifier(ObjectIdentifier original, string updatedColumnValue) {
            TableName = original.TableName;
            ColumnName = original.ColumnName;
            ColumnValue = original.ColumnValue;
            UpdatedColumnValue = updatedColumnValue;
        }

        public string TableName { get; }

        public string ColumnName { get; }

        public string ColumnValue { get; }

        public string UpdatedColumnValue { get; }
    }
}
