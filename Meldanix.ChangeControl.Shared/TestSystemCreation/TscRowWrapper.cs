/*
 * Wraps one data row together with its table definition so callers can resolve columns by name and
 * derive the row's numeric id and unique name. Columns are mapped only on the first GetColumn
 * call. The name lookup goes through the tags that TableTagManager registers for the table.
 */
using Meldanix.ChangeControl.Shared;
using Meldanix.ChangeControl.Shared.Tags;
using Meldanix.Data;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.ChangeControl.Shared.TestSystemCreation
{
    /// <summary>
    /// A wrapper for a datarow providing additional functions to do specialized type checks i.e IsFilter
    /// </summary>
    public class TscRowWrapper
    {
        public string TableName { get { return TableDefinition.TableName; } }

        public TableDefinition TableDefinition { get; }
        public DataObject Data { get; }

        private Lazy<Dictionary<string, DatabaseColumn>> _allColumns;

        public TscRowWrapper(TableDefinition tableDef, DataObject row)
        {
            TableDefinition = tableDef;
            Data = row;
            // The map is built on first use. ToDictionary throws if the row has two columns with
            // the same name, and GetColumn throws KeyNotFoundException for an unknown name.
            _allColumns = new Lazy<Dictionary<string, DatabaseColumn>>(InitializeColumnMap);
        }
        
        private Dictionary<string, DatabaseColumn> InitializeColumnMap()
        {
            return Data.DatabaseColumns.ToDictionary(c => c.Name);
        }
        
        public DatabaseColumn GetColumn(string columnName)
        {
            return _allColumns.Value[columnName];
        }

        public bool IsTable(string tableToCheck)
        {
            return StringUtils.EqualsIgnoreCultureIgnoreCase(TableName, tableToCheck);
        }
        
        public long GetIdForRow()
        {
            long rowId = 0;
            
            // Only a primary column with MaxNumKey above 0 counts. If there is none, the id stays
            // 0, and SingleOrDefault throws if more than one qualifies.
            if (TableDefinition.GetPrimaryColumnDefs().Where(colDef => colDef.MaxNumKey > 0).SingleOrDefault() is ColumnDefinition primaryColDef)
            {
                rowId = Data.GetValueAsLong(primaryColDef.ColumnName);
            }

            return rowId;
        }

        public bool TryGetNameForRow(out string rowName)
        {
            bool foundName = false;
            rowName = string.Empty;
            // Returns false when the table has no tags, has no UniqueName column, or the value is
            // empty. rowName can end up null if the column or its value is missing.
            if (TableTagManager.TryGetTagsForTable(TableName, out TableTag? tag) && tag.TryGetUniqueNameColumn(out DatabaseColumn dbCol))
            {
                rowName = Data.GetColumn(dbCol.Name)?.GetValue()?.ToString();
                foundName = StringUtils.IsNotNullOrEmpty(rowName);
            }
            return foundName;
        }
    }
}
