namespace Meldanix.Common.Core.ChangeControl.Engine {
    /// <summary>
    /// One package row as the import writes it: the decision's action, the row as exported, the row
    /// to import, the row it is mapped to (null when none), and the table's max-number key column
    /// (empty when the table has none).
    /// </summary>
    public class ImportRow {
        public ImportRow(ImportAction action, IReadOnlyRow dataObject, IEGenericDataObject importedDataObject, ObjectIdentifier mapTarget, string maxNumIdColumnName) {
            Action = action;
            DataObject = dataObject;
            ImportedDataObject = importedDataObject;
            MapTarget = mapTarget;
            MaxNumIdColumnName = maxNumIdColumnName ?? string.Empty;
        }

        public ImportAction Action { get; }

        public IReadOnlyRow DataObject { get; }

        public IEGenericDataObject ImportedDataObject { get; }

        public ObjectIdentifier MapTarget { get; }

        public string MaxNumIdColumnName { get; }

        /// <summary>The table the row belongs to, as exported.</summary>
        public string TableName => DataObject.TableName;
    }
}
