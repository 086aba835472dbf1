using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

using Meldanix.Data;
using Meldanix.Data.DatabaseTableFactory;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core
{
    /// <summary>
    /// A class which defines a dynamic table based on a OnBase folder key.
    /// </summary>
    /// <typeparam name="T">The dataobject which has the same definition as the table with table name and columns defined at construction</typeparam>
    internal class FolderTable<T> : IDynamicTable where T : DataObject, new()
    {
        /// <summary>
        /// Strips every non-digit, so only the numeric suffix of an index name is kept, for example
        /// "folderkeyitem1" becomes "1".
        /// </summary>
        private static Regex _regex = new Regex("[^0-9]");
        /// <summary>
        /// Maps each keyword item type to its folder table template. Any type T not listed here
        /// makes the constructor throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<System.Type, TableDefinition> _folderTypes = new Dictionary<System.Type, TableDefinition>()
        {
            { typeof(keyitembig), TableDefinitionManager.GetTableDefinition<folderkeyitembig>() },
            { typeof(keyitemchar), TableDefinitionManager.GetTableDefinition<folderkeyitemchar2>() },
            { typeof(keyitemcharcs), TableDefinitionManager.GetTableDefinition<folderkeyitemcharcs>() },
            { typeof(keyxitemchar), TableDefinitionManager.GetTableDefinition<folderkeyitemchar>() },
            { typeof(keyitemcurr), TableDefinitionManager.GetTableDefinition<folderkeyitemcurr>() },
            { typeof(keyitemcurr2), TableDefinitionManager.GetTableDefinition<folderkeyitemcurr2>() },
            { typeof(keyitemdate), TableDefinitionManager.GetTableDefinition<folderkeyitemdate>() },
            { typeof(keyitemfloat), TableDefinitionManager.GetTableDefinition<folderkeyitemfloat>() },
            { typeof(keyitemsmall), TableDefinitionManager.GetTableDefinition<folderkeyitemsmall>() },
            { typeof(keyitemtime), TableDefinitionManager.GetTableDefinition<folderkeyitemtime>() },
            { typeof(keyitemtod), TableDefinitionManager.GetTableDefinition<folderkeyitemtod>() },
        };
        private string _tableName;
        private TableDefinition _tableDef;
        private ColumnDefinition[] _columns;
        private IndexDefinition[] _indexes;

        /// <summary>
        /// Constructor building the table definition for the inner type using the keytypeid.
        /// </summary>
        /// <param name="keytypeID">the key type we are building this for</param>
        public FolderTable(long keytypeID)
        {
            // The template is cloned because index names and column precision are changed in place
            // below.
            TableDefinition def = _folderTypes[typeof(T)].Clone();
            // The indexes of these two templates keep an extra leading digit in their names, which
            // is dropped below.
            bool isCurrency2 = string.Compare(def.TableName, "folderkeyitemchar2", System.StringComparison.Ordinal) == 0 ||
                string.Compare(def.TableName, "folderkeyitemcurr2", System.StringComparison.Ordinal) == 0;

            if (def.TableName.Equals("folderkeyitemchar", System.StringComparison.OrdinalIgnoreCase))
            {
                // Only the "folderkeyitemchar" template, which keyxitemchar maps to, gets the
                // "folderxkey" prefix.
                _tableName = "folderxkey" + keytypeID.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                _tableName = "folderkey" + keytypeID.ToString(CultureInfo.InvariantCulture);
            }

            foreach (IndexDefinition index in def.Indexes)
            {
                string s = _regex.Replace(index.IndexName, string.Empty);
                if (isCurrency2)
                {
                    // For example, an index suffix "21" becomes "1", so the renamed index becomes
                    // "folderkey5" + "1" for key type 5.
                    s = s.Remove(0, 1);
                }

                index.IndexName = _tableName + s;
            }

            if (typeof(T) == typeof(keyitembig))
            {
                // The value column is assumed to be at index 1 of the template. Big integer values
                // get 20 digits of precision.
                def.Columns[1].SetPrecisionAndScale(20);
            }
            else if (typeof(T) == typeof(keyitemcurr) || typeof(T) == typeof(keyitemcurr2))
            {
                def.Columns[1].SetPrecisionAndScale(20, 2);
            }

            _tableDef = new TableDefinition(_tableName, def.Columns, def.Indexes, def.DbSpace, null, "dranerel");
            _columns = def.Columns;
            _indexes = def.Indexes;
        }

        /// <summary>
        /// Constructor building the table definition for the inner type using the keytypeid and length for data sets.
        /// </summary>
        /// <param name="keytypeID">the key type we are building this for</param>
        /// <param name="length">For types that have a variable keytype length, the length can be specified here.</param>
        public FolderTable(long keytypeID, long length)
            : this(keytypeID)
        {
            if (length > 0)
            {
                for (int i = 0; i < _columns.Length; i++)
                {
                    ColumnDefinition def = _columns[i];
                    if (def.DataType == DataType.Character || def.DataType == DataType.Numstr)
                    {
                        // Character and numeric-string columns are replaced with copies of the
                        // given length. Only the Columns array is updated; the TableDefinition
                        // built earlier keeps its original columns.
                        _columns[i] = new ColumnDefinition(def.ColumnName, def.DataType, length, def.Alias);
                    }
                }
            }
        }

        /// <summary>
        /// The dynamic table's table name
        /// </summary>
        public string TableName
        {
            get { return _tableName; }
        }

        /// <summary>
        /// The columns for the dynamic table
        /// </summary>
        public ColumnDefinition[] Columns
        {
            get { return _columns; }
        }

        /// <summary>
        /// The indexes for the dynamic table
        /// </summary>
        public IndexDefinition[] Indexes
        {
            get { return _indexes; }
        }

        /// <summary>
        /// The table definition for the dynamic table
        /// </summary>
        public TableDefinition TableDefinition
        {
            get { return _tableDef; }
        }
    }
}
