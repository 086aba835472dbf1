using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

using Meldanix.Data;
using Meldanix.Data.DatabaseTableFactory;
using FenteLor;

namespace Meldanix.Core
{
    /// <summary>
    /// A class which defines a dynamic table based on a OnBase keyword.
    /// </summary>
    /// <typeparam name="T">The dataobject which has the same definition as the table with table name and columns defined at construction</typeparam>
    internal class KeywordTable<T> : IDynamicTable where T : DataObject, new()
    {
        private static Regex _regex = new Regex("[^0-9]");
        private string _tableName;
        private TableDefinition _tableDef;
        private ColumnDefinition[] _columns;
        private IndexDefinition[] _indexes;

        /// <summary>
        /// Constructor building the table definition for the inner type using the keytypeid.
        /// </summary>
        /// <param name="keytypeID">the key type we are building this for</param>
        private KeywordTable(long keytypeID, bool isSynonym)
        {
            System.Type t = typeof(T);
            // cloned so that the keyword prefixes don't modify the original table definitions
            TableDefinition def = TableDefinitionManager.GetTableDefinition<T>().Clone();
            List<ColumnDefinition> columns;
            List<IndexDefinition> indexes;
            // A synonym keyword on a char table gets an "lcid" column and a replaced set of
            // indexes. Columns 0 to 2 must exist in the template.
            if (isSynonym && t == typeof(keytablechar))
            {
                columns = new List<ColumnDefinition>(def.Columns.Length + 1);
                columns.AddRange(def.Columns);
                columns.Add(new ColumnDefinition("lcid", DataType.Number));
                indexes = new List<IndexDefinition>(3);
                indexes.Add(new IndexDefinition("keytable1", new[] { columns[0] }, def.DbSpace));
                indexes.Add(new IndexDefinition("keytable3", new[] { columns[2] }, def.DbSpace));
                // The unique index orders column 1, then column 0, then "lcid", so the same value
                // can appear once for each lcid.
                indexes.Add(new IndexDefinition("keytable4", new[] { columns[1], columns[0], columns[2]}, def.DbSpace) { IsUnique = true });
            }
            else
            {
                columns = new List<ColumnDefinition>(def.Columns.Length);
                indexes = new List<IndexDefinition>(def.Indexes.Length);
                columns.AddRange(def.Columns);
                indexes.AddRange(def.Indexes);
            }
            // Index names of this template carry an extra leading digit, which is removed below.
            bool isCurrency2 = string.Compare(def.TableName, "keyitemcurr2", System.StringComparison.Ordinal) == 0;
            // "keyitem" is checked before "keyxitem". If the template name matches none of the
            // three, the table name stays null.
            if (StringUtils.Contains(def.TableName, "keyitem", System.StringComparison.OrdinalIgnoreCase))
            {
                _tableName = "keyitem" + keytypeID.ToString(CultureInfo.InvariantCulture);
            }
            else if (StringUtils.Contains(def.TableName, "keyxitem", System.StringComparison.OrdinalIgnoreCase))
            {
                _tableName = "keyxitem" + keytypeID.ToString(CultureInfo.InvariantCulture);
            }
            else if (StringUtils.Contains(def.TableName, "keytable", System.StringComparison.OrdinalIgnoreCase))
            {
                _tableName = "keytable" + keytypeID.ToString(CultureInfo.InvariantCulture);
            }

            foreach (IndexDefinition index in indexes)
            {
                // Only the digits of the template's index name are kept and appended to the new
                // table name, for example "keytable3" becomes "keytable" + key type + "3".
                string s = _regex.Replace(index.IndexName, string.Empty);
                if (isCurrency2)
                {
                    s = s.Remove(0, 1);
                }

                index.IndexName = _tableName + s;
            }

            if (t == typeof(keyitembig))
            {
                // Assumes the value column is at index 1. The settings apply to shared column
                // objects, which are in the clone.
                columns[1].SetPrecisionAndScale(20);
            }
            else if (t == typeof(keyitemcurr) || t == typeof(keyitemcurr2))
            {
                columns[1].SetPrecisionAndScale(20, 2);
            }

            _tableDef = new TableDefinition(_tableName, columns.ToArray(), indexes.ToArray(), def.DbSpace, null, "dranerel");
            _columns = _tableDef.Columns;
            _indexes = _tableDef.Indexes;
        }

        /// <summary>
        /// Constructor building the table definition for the inner type using the keytypeid and length for data sets.
        /// </summary>
        /// <param name="table">the key type we are building this for</param>
        internal KeywordTable(keytypetable table)
            : this(table.keytypenum, (table.keytypeflags2 & (long)KeywordFlag2.Synonym) == (long)KeywordFlag2.Synonym)
        {
            long length = table.keytypelen;
            if (length > 0)
            {
                for (int i = 0; i < _columns.Length; i++)
                {
                    ColumnDefinition def = _columns[i];
                    if (def.DataType == DataType.Character || def.DataType == DataType.Numstr)
                    {
                        // When the length is positive, the text columns are resized. Only the
                        // exposed Columns array changes; the TableDefinition keeps its original
                        // columns.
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
