using System.Globalization;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core
{
    /// <summary>
    /// Cascading DataSet is a class in OnBase that will
    /// enables ordering and cascading data sets created
    /// (used in wildcard indexing)
    /// 
    /// This class will create a table that is a copy of the multidataset
    /// table and associate it with a specific dataset
    /// </summary>
    class CascadingDataSetTable : Meldanix.Data.DatabaseTableFactory.IDynamicTable
    {
        private string _tableName;
        private TableDefinition _tableDef;

        public CascadingDataSetTable(long datasetID)
        {
            // Each dataset gets its own copy of the multidataset layout, named by appending the
            // dataset id, e.g. multidataset plus 42.
            TableDefinition baseDef = Meldanix.Data.TableDefinitionManager.GetTableDefinition<multidataset>(true);
            this._tableName = baseDef.TableName + datasetID.ToString(CultureInfo.InvariantCulture);
            IndexDefinition[] indexDefintions = baseDef.Indexes;
            // The first index takes the id as a suffix; the second has it inserted before its last
            // two characters so its ending is kept.
            indexDefintions[0].IndexName += datasetID.ToString(CultureInfo.InvariantCulture);
            indexDefintions[1].IndexName = indexDefintions[1].IndexName.Insert(indexDefintions[1].IndexName.Length - 2, datasetID.ToString(CultureInfo.InvariantCulture));
            // The index array is the base definition's own array with renamed entries; it is not
            // copied before being passed on.
            this._tableDef = new TableDefinition(_tableName, baseDef.Columns, baseDef.Indexes, baseDef.DbSpace, null, "dranerel");
        }

        #region IDynamicTable Members

        public string TableName
        {
            get { return _tableName; }
        }

        public ColumnDefinition[] Columns
        {
            get { return _tableDef.Columns; }
        }

        public IndexDefinition[] Indexes
        {
            get { return _tableDef.Indexes; }
        }

        public TableDefinition TableDefinition
        {
            get { return _tableDef; }
        }
        #endregion
    }
}
