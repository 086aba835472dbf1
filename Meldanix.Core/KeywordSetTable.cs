using System;
using System.Collections.Generic;
using System.Globalization;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data;
using Meldanix.Data.DatabaseTableFactory;
using Meldanix.Keywords;
using FenteLor;

namespace Meldanix.Core
{
    /// <summary>
    /// Builds a key set, group or record table: the standard base columns and indexes come first,
    /// followed by the columns for each keyword.
    /// </summary>
    internal sealed class KeywordSetTable : IDynamicTable
    {
        private string _tableName;
        private TableDefinition _tableDef;

        private const int DEFAULT_KEYTYPE_LENGTH = 25;

        /// <summary>
        /// Creates a dynamic table definition for a keyword set, group or record table.
        /// </summary>
        /// <param name="keysetID">The id for the key set, group or record.</param>
        /// <param name="keywords">The list of keywords that should be included in the table.</param>
        /// <param name="type">The type of table to create. Must be KeywordSetType.KeySet, KeywordSetType.Group or
        /// KeywordSetType.Record.</param>
        /// <param name="includeDocumentDate">Whether or not the document date should be included in the table</param>
        /// <param name="isInstitutional">Whether or not the set is institutional, in which case a third column
        /// should be included that reflects the institutional item count.</param>
        public KeywordSetTable(long keysetID, IEnumerable<keytypetable> keywords, KeywordSetType type, bool includeDocumentDate, bool isInstitutional)
        {
            ColumnDefinition dateColumn = null;
            List<IndexDefinition> indexes = new List<IndexDefinition>();
            List<ColumnDefinition> columns = new List<ColumnDefinition>();
            IndexDefinition index;
            ColumnDefinition column;
            switch (type)
            {
                case KeywordSetType.KeySet:
                {
                    // KeySets always have a usage integer column, and the document id which comes from
                    // the index so we don't need to add it to the columns collection. And the institutional
                    // flag if this key set is institutional.
                    _tableDef = TableDefinitionManager.GetTableDefinition<keysetdata>(true);
                    _tableName = "keysetdata" + keysetID.ToString(CultureInfo.InvariantCulture);
                    ColumnDefinition usageColumn = new ColumnDefinition("usagecount", DataType.Number);
                    // The usage count starts as the only column, so each keyword column inserted
                    // before it keeps it last.
                    columns.Add(usageColumn);

                    // the key set index uses the first keyword. Get the data from the first item.
                    if (!EnumerableUtils.TryGetFirstItem(keywords, out var firstKeyword))
                    {
                        throw new InvalidOperationException("Keyword list must not be empty");
                    }

                    // A length of 0 or less falls back to 25.
                    long keywordLength = firstKeyword.keytypelen > 0 ? firstKeyword.keytypelen : DEFAULT_KEYTYPE_LENGTH;
                    column = new ColumnDefinition("ks" + firstKeyword.keytypenum.ToString(CultureInfo.InvariantCulture), DataType.Character, keywordLength);
                    // The set id goes just before the first underscore, for example "keysetdata_1"
                    // becomes "keysetdata12_1" for set 12. If the name has no underscore, IndexOf
                    // returns -1 and Insert throws.
                    _tableDef.Indexes[0].IndexName = _tableDef.Indexes[0].IndexName.Insert(_tableDef.Indexes[0].IndexName.IndexOf('_'), keysetID.ToString(CultureInfo.InvariantCulture));
                    if (isInstitutional)
                    {
                        // The item count column is used in this index and is added ahead of the
                        // keyword columns so the usage count stays last.
                        ColumnDefinition itemCountColumn = new ColumnDefinition("ks54", DataType.Number, 0);
                        columns.Insert(0, itemCountColumn);
                        index = new IndexDefinition(_tableName + "_3", new[] { column, itemCountColumn }, _tableDef.Indexes[0].DbSpace);
                    }
                    else {
                        // Both index branches rebuild the first-keyword column separately from the
                        // one the loop adds, so the index refers to a different instance with the
                        // same name.
                        index = new IndexDefinition("A" + _tableName, new[] { column}, _tableDef.Indexes[0].DbSpace);
                    }
                    indexes.Add(index);
                    break;
                }
                case KeywordSetType.Group:
                {
                    _tableDef = TableDefinitionManager.GetTableDefinition<keygroupdata>(true);
                    _tableName = "keygroupdata" + keysetID.ToString(CultureInfo.InvariantCulture);
                    _tableDef.Indexes[0].IndexName = _tableDef.Indexes[0].IndexName.Insert(_tableDef.Indexes[0].IndexName.IndexOf('_'), keysetID.ToString(CultureInfo.InvariantCulture));
                    if (includeDocumentDate)
                    {
                        dateColumn = new ColumnDefinition("itemdate", DataType.Date);
                        columns.Add(dateColumn);
                    }

                    break;
                }
                case KeywordSetType.Record:
                {
                    _tableDef = TableDefinitionManager.GetTableDefinition<keyrecorddata>().Clone();
                    _tableName = "keyrecorddata" + keysetID.ToString(CultureInfo.InvariantCulture);
                    _tableDef.Indexes[0].IndexName = _tableDef.Indexes[0].IndexName.Insert(_tableDef.Indexes[0].IndexName.IndexOf('_'), keysetID.ToString(CultureInfo.InvariantCulture));
                    if (includeDocumentDate)
                    {
                        dateColumn = new ColumnDefinition("itemdate", DataType.Date);
                        columns.Add(dateColumn);
                    }
                    break;
                }
            }

            // Add the keyword fields
            foreach (keytypetable keyword in keywords)
            {
                string keywordTypeNumber = keyword.keytypenum.ToString(CultureInfo.InvariantCulture);

                if (type == KeywordSetType.KeySet)
                {
                    // key set keyword columns go before the usage count column
                    long keysetKeywordLength = keyword.keytypelen > 0 ? keyword.keytypelen : DEFAULT_KEYTYPE_LENGTH;
                    column = new ColumnDefinition("ks" + keywordTypeNumber, DataType.Character, keysetKeywordLength);
                    // Count - 1 is the position of the usage count column. For a key set, the
                    // first keyword is added again here as a column.
                    columns.Insert(columns.Count - 1, column);
                    continue;
                }
                else if (type == KeywordSetType.Group || type == KeywordSetType.Record)
                {
                    ColumnDefinition secondaryColumn = null;
                    bool useCharCaseSensitiveColumn = false;
                    KeywordDataType keywordDataType = (KeywordDataType)keyword.datatype;
                    // Unlike the folder version, this uses the shared keyword type conversion.
                    DataType dataType = KeywordTypeUtility.ConvertKeywordDataType(keywordDataType);
                    column = new ColumnDefinition("kg" + keywordTypeNumber, dataType, keyword.keytypelen);
                    columns.Add(column);
                    if (keywordDataType == KeywordDataType.Integer)
                    {
                        column.SetPrecisionAndScale(20, 0);
                    }
                    else if (keywordDataType == KeywordDataType.Currency)
                    {
                        column.SetPrecisionAndScale(20, 2);
                    }
                    else if (keywordDataType == KeywordDataType.CurrencyEx)
                    {
                        column.SetPrecisionAndScale(20, 2);
                        secondaryColumn = new ColumnDefinition("cf" + keywordTypeNumber, DataType.Number);
                        secondaryColumn.SetPrecisionAndScale(20, 2);
                        columns.Add(secondaryColumn);
                        useCharCaseSensitiveColumn = true;
                    }
                    else if (keywordDataType == KeywordDataType.AlphaNumericCaseSensitive ||
                        keywordDataType == KeywordDataType.MixedCaseAlphaNumeric)
                    {
                        secondaryColumn = new ColumnDefinition("kgcs" + keywordTypeNumber, DataType.Character, keyword.keytypelen);
                        columns.Add(secondaryColumn);
                    }

                    // Default index order for seed tables:
                    // If the keyword data type is currency ex the cf field should come before the itemdate.
                    // Includes itemdate if it is included in the table.
                    // The first column of the table definition is the last field.

                    if (includeDocumentDate && useCharCaseSensitiveColumn)
                    {
                        // The last index column is the first base column of the definition, for
                        // example the document key of the seed table.
                        index = new IndexDefinition("A" + _tableName + "_" + keywordTypeNumber, new[] { column, secondaryColumn, dateColumn, _tableDef.Columns[0] }, _tableDef.DbSpace);
                        useCharCaseSensitiveColumn = false;
                    }
                    else if (includeDocumentDate)
                        index = new IndexDefinition("A" + _tableName + "_" + keywordTypeNumber, new[] { column, dateColumn, _tableDef.Columns[0] }, _tableDef.DbSpace);
                    else if (!includeDocumentDate && useCharCaseSensitiveColumn)
                    {
                        index = new IndexDefinition("A" + _tableName + "_" + keywordTypeNumber, new[] { column, secondaryColumn, _tableDef.Columns[0] }, _tableDef.DbSpace);
                        useCharCaseSensitiveColumn = false;
                    }
                    else
                    {
                        index = new IndexDefinition("A" + _tableName + "_" + keywordTypeNumber, new[] { column, _tableDef.Columns[0] }, _tableDef.DbSpace);
                    }

                    indexes.Add(index);
                }
            }

            // The final table columns and indexes need the standard columns and indexes from the
            // file's definition first, followed by the dynamic ones added above.
            for (int i = 0; i < _tableDef.Columns.Length; i++)
            {
                // Inserting at index i, in order, puts the base columns ahead of the dynamic ones
                // while keeping their original order.
                columns.Insert(i, _tableDef.Columns[i]);
            }

            // we also need to add the indexes from the file definition...
            for (int i = 0; i < _tableDef.Indexes.Length; i++)
            {
                // The base indexes go first in the same way; they were renamed above with the set
                // id.
                indexes.Insert(i, _tableDef.Indexes[i]);
            }

            _tableDef = new TableDefinition(_tableName, columns.ToArray(), indexes.ToArray(), _tableDef.DbSpace, null, "dranerel");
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
            get { return _tableDef.Columns; }
        }

        /// <summary>
        /// The indexes for the dynamic table
        /// </summary>
        public IndexDefinition[] Indexes
        {
            get { return _tableDef.Indexes; }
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
