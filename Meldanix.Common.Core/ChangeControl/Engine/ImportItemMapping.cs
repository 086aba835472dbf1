using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Meldanix.Common.Core.ChangeControl.Engine {
    /// <summary>
    /// Which id each exported row of an import has in the target system: the imported row's key,
    /// or the key of the row it is mapped to.
    /// </summary>
    public class ImportItemMapping {
        private readonly List<ImportRow> _rows;

        public ImportItemMapping(IEnumerable<ImportRow> rows) {
            _rows = rows.ToList();
        }

        /// <summary>
        /// The id in the target system of the table's exported row with the max-number key
        /// <paramref name="exportedId"/>; a row the import does not hold keeps its id.
        /// </summary>
        public long GetImportingId(string tableName, long exportedId) {
            ImportRow row = _rows.FirstOrDefault(r => string.Equals(r.DataObject.TableName, tableName, StringComparison.OrdinalIgnoreCase)
                && r.MaxNumIdColumnName.Length > 0
                && r.DataObject.ContainsColumn(r.MaxNumIdColumnName)
                && r.DataObject.GetColumnAsLong(r.MaxNumIdColumnName) == exportedId);
            if (row == null) {
                return exportedId;
            }
            if (row.MapTarget != null) {
                return Convert.ToInt64(row.MapTarget.ColumnValue, CultureInfo.InvariantCulture);
            }
            if (row.ImportedDataObject != null && row.ImportedDataObject.ContainsColumn(row.MaxNumIdColumnName)) {
                return row.ImportedDataObject.GetColumnAsLong(row.MaxNumIdColumnName);
            }
            return exportedId;
        }
    }
}
