using System;
using System.Collections.Generic;
using System.Globalization;

using Meldanix.Data;
using Meldanix.Data.DatabaseTableFactory;
using Meldanix.Keywords;
using FenteLor;

namespace Meldanix.Core
{
    /// <summary>
    /// Builds the definition for a folder keyword group or record table, named from the set id,
    /// with one "kg" column and one index per keyword.
    /// </summary>
    internal sealed class FolderKeywordSetTable : IDynamicTable
    {
        private string _tableName;
        private TableDefinition _tableDef;

        /// <summary>
        /// Creates a dynamic table definition for a keyword group or record table.
        /// </summary>
        /// <param name="keysetID">The id for the key group or record.</param>
        /// <param name="keywords">The list of keywords that should be included in the table.</param>
        /// <param name="type">The type of table to create. Must be either KeywordSetType.Group or
        /// KeywordSetType.Record.</param>
        /// <param name="includeDocumentDate">Whether or not the document date should be included in the table</param>
        /// <exception cref="ArgumentException">if the type is not KeywordSetType.Group or KeywordSetType.Record.</exception>
        public FolderKeywordSetTable(long keysetID, IEnumerable<keytypetable> keywords, KeywordSetType type, bool includeDocumentDate)
        {
            // Only Group and Record are handled below; any other type would leave the table name
            // and base definition unset.
            if (type != KeywordSetType.Group && type != KeywordSetType.Record)
            {
                throw new ArgumentException("KeywordSetType not supported");
            }

            // The folder number column is shared by the unique index and every per-keyword index,
            // so one instance is built up front.
            ColumnDefinition folderIDColumn = new ColumnDefinition("foldernum", DataType.Number);
            ColumnDefinition dateColumn = null;
            List<IndexDefinition> indexes = new List<IndexDefinition>();
            List<ColumnDefinition> columns = new List<ColumnDefinition>();
            IndexDefinition index;
            ColumnDefinition column;
            switch (type)
            {
                case KeywordSetType.Group:
                    {
                        // The base definition is cloned and used here only for its db space; its
                        // columns and indexes are not carried into the final table.
                        _tableDef = TableDefinitionManager.GetTableDefinition<keygroupdata>().Clone();
                        _tableName = "foldergroup" + keysetID.ToString(CultureInfo.InvariantCulture);
                        // Group tables hold at most one row per folder, so the folder number alone
                        // is unique. For set 12 this index is "foldergroup12_2".
                        IndexDefinition folderIndex = new IndexDefinition(_tableName + "_2", new[] { folderIDColumn }, _tableDef.DbSpace) { IsUnique = true };
                        columns.Add(folderIDColumn);
                        indexes.Add(folderIndex);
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
                        _tableName = "folderrecord" + keysetID.ToString(CultureInfo.InvariantCulture);
                        // A record table may hold several records per folder, so uniqueness needs
                        // both the folder and the record number.
                        ColumnDefinition recordIDColumn = new ColumnDefinition("recordnum", DataType.Number, 0);
                        columns.Add(folderIDColumn);
                        columns.Add(recordIDColumn);
                        if (includeDocumentDate)
                        {
                            dateColumn = new ColumnDefinition("itemdate", DataType.Date);
                            columns.Add(dateColumn);
                        }

                        IndexDefinition folderIndex = new IndexDefinition(_tableName + "_2", new[] { folderIDColumn, recordIDColumn }, _tableDef.DbSpace) { IsUnique = true };
                        indexes.Add(folderIndex);
                        break;
                    }
            }

            // Add the folder keyword fields
            foreach (keytypetable keyword in keywords)
            {
                string keywordTypeNumber = keyword.keytypenum.ToString(CultureInfo.InvariantCulture);
                ColumnDefinition secondaryColumn = null;
                bool useCharCaseSensitiveColumn = false;
                // The column size comes from the keyword length. Integer and currency keywords map
                // to KeywordChar, so they still need the precision set below.
                column = new ColumnDefinition("kg" + keywordTypeNumber, convertKeywordDataType(keyword.datatype), keyword.keytypelen);
                columns.Add(column);
                if (keyword.datatype == (long)Keywords.KeywordDataType.Integer)
                {
                    // Integer keywords get 20 digits with no scale.
                    column.SetPrecisionAndScale(20);
                }
                else if (keyword.datatype == (long)Keywords.KeywordDataType.Currency)
                {
                    // Currency keeps two decimal places, for example 20 digits of which 2 follow
                    // the point.
                    column.SetPrecisionAndScale(20, 2);
                }
                else if (keyword.datatype == (long)Keywords.KeywordDataType.CurrencyEx)
                {
                    column.SetPrecisionAndScale(20, 2);
                    // Extended currency stores a second numeric value in a "cf" column with the
                    // same precision as the keyword column.
                    secondaryColumn = new ColumnDefinition("cf" + keywordTypeNumber, DataType.Number);
                    secondaryColumn.SetPrecisionAndScale(20, 2);
                    columns.Add(secondaryColumn);
                    // The flag only means that a secondary column goes into the index.
                    // Case-sensitive text also adds a "kgcs" column, but this flag stays false for
                    // it, so that column is not indexed.
                    useCharCaseSensitiveColumn = true;
                }
                else if (keyword.datatype == (long)Keywords.KeywordDataType.AlphaNumericCaseSensitive ||
                    keyword.datatype == (long)Keywords.KeywordDataType.MixedCaseAlphaNumeric)
                {
                    secondaryColumn = new ColumnDefinition("kgcs" + keywordTypeNumber, DataType.Character, keyword.keytypelen);
                    columns.Add(secondaryColumn);
                }

                // index order is as follows:
                // the keyword column first.
                // if the keyword data type is currency ex the cf field should come before the itemdate.
                // the itemdate column if it is included in the table.
                // folder num is the last field.
                if (includeDocumentDate && useCharCaseSensitiveColumn)
                {
                    // Each index name is "A", the table name, "_" and the keyword number, for
                    // example "Afoldergroup12_7" for keyword 7.
                    index = new IndexDefinition("A" + _tableName + "_" + keywordTypeNumber, new[] { column, secondaryColumn, dateColumn, folderIDColumn }, _tableDef.DbSpace);
                    // The reset is redundant because the flag is declared again for each keyword,
                    // but it keeps the flag from reaching the next iteration.
                    useCharCaseSensitiveColumn = false;
                }
                else if (includeDocumentDate)
                {
                    index = new IndexDefinition("A" + _tableName + "_" + keywordTypeNumber, new[] { column, dateColumn, folderIDColumn }, _tableDef.DbSpace);
                }
                else if (!includeDocumentDate && useCharCaseSensitiveColumn)
                {
                    index = new IndexDefinition("A" + _tableName + "_" + keywordTypeNumber, new[] { column, secondaryColumn, folderIDColumn }, _tableDef.DbSpace);
                    useCharCaseSensitiveColumn = false;
                }
                else
                {
                    index = new IndexDefinition("A" + _tableName + "_" + keywordTypeNumber, new[] { column, folderIDColumn }, _tableDef.DbSpace);
                }

                indexes.Add(index);
            }

            // The final definition is rebuilt from the lists gathered here, keeping only the base
            // db space; the table owner is "dranerel".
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

        /// <summary>
        /// Converts an OnBase keyword property to a DataType
        /// </summary>
        /// <param name="datatype">the keyword data type id</param>
        /// <returns>a datatype</returns>
        private DataType convertKeywordDataType(long datatype)
        {
            // Maps the keyword data type id to a column type. Ids that are not listed return
            // Unsupported and do not throw.
            switch ((KeywordDataType)datatype)
            {
                case KeywordDataType.Integer:
                case KeywordDataType.Currency:
                case KeywordDataType.CurrencyEx:
                    // Integer and both currency types use KeywordChar; their numeric precision is
                    // applied separately by the caller.
                    return DataType.KeywordChar;
                case KeywordDataType.Date:
                case KeywordDataType.DateTime:
                    return DataType.Date;
                case KeywordDataType.Double:
                    return DataType.Double;
                case KeywordDataType.SmallInteger:
                    return DataType.Number;
                case KeywordDataType.AlphaNumeric:
                case KeywordDataType.Geography:
                case KeywordDataType.AlphaNumericCaseSensitive:
                case KeywordDataType.MixedCaseAlphaNumeric:
                    return DataType.Character;
            }
            return DataType.Unsupported;
        }
    }
}
