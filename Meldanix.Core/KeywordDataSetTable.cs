using System.Globalization;

using Meldanix.Data;
using Meldanix.Data.DatabaseTableFactory;
using Meldanix.Keywords;
using FenteLor;

namespace Meldanix.Core
{
    /// <summary>
    /// A class which defines a dynamic table based on a OnBase keyword.
    /// </summary>
    public class KeywordDataSetTable : IDynamicTable
    {
        private string _tableName;
        private TableDefinition _tableDef;

        private const int DEFAULT_KEYTYPE_LENGTH = 25;

        /// <summary>
        /// Constructor building the table definition for the inner type using the keytype.
        /// </summary>
        /// <param name="keyword">The keytypetable for the key we are building this for</param>
        public KeywordDataSetTable(keytypetable keyword)
        {
            // Only keywords flagged as Enum have a data set table.
            if ((keyword.keytypeflags & (long)KeywordFlag.Enum) != (long)KeywordFlag.Enum)
            {
                throw new System.InvalidOperationException("Keyword Type is not configured to use a DataSet");
            }

            //calc the length of the data value column
            long keyTypeLength = DEFAULT_KEYTYPE_LENGTH;
            switch ((KeywordDataType)keyword.datatype)
            {
                case KeywordDataType.Currency:
                case KeywordDataType.Date:
                case KeywordDataType.Double:
                case KeywordDataType.DateTime:
                case KeywordDataType.CurrencyEx:
                    // These types cannot be stored as data set values, so building a table for
                    // them fails at once.
                    throw new System.InvalidOperationException("Keyword Type does not support the use of DataSets");
                case KeywordDataType.AlphaNumeric:
                case KeywordDataType.AlphaNumericCaseSensitive:
                case KeywordDataType.Geography:
                case KeywordDataType.MixedCaseAlphaNumeric:
                    keyTypeLength = keyword.keytypelen;
                    break;
            }

            //We need to use the base table definition so that we can copy over the correct db space(s)
            //for the table and the index.
            TableDefinition baseTableDef = TableDefinitionManager.GetTableDefinition<keytablecharcs>();

            // For example, keyword 8 gives "keydataset8", and its unique index becomes
            // "keydataset81".
            _tableName = "keydataset" + keyword.keytypenum.ToString(CultureInfo.InvariantCulture);


            ColumnDefinition[] columns;

            if ((keyword.datatype == (long)KeywordDataType.AlphaNumericCaseSensitive) ||
                (keyword.datatype == (long)KeywordDataType.MixedCaseAlphaNumeric))
            {
                // Case-sensitive types also store the value with case kept in a second column, in
                // addition to "keyvaluechar".
                columns = new ColumnDefinition[] {   new ColumnDefinition("keywordnum", DataType.Number),
                                                    new ColumnDefinition("keyvaluechar", DataType.Character, keyTypeLength),
                                                    new ColumnDefinition("keyvaluecharcs", DataType.Character, keyTypeLength) };
            }
            else
            {
                columns = new ColumnDefinition[] {   new ColumnDefinition("keywordnum", DataType.Number),
                                                    new ColumnDefinition("keyvaluechar", DataType.Character, keyTypeLength) };
            }

            IndexDefinition[] indexes = new IndexDefinition[1];
            // Only the "keyvaluechar" column is unique, so duplicate values are rejected no matter
            // what their case is.
            indexes[0] = new IndexDefinition(_tableName + "1", new ColumnDefinition[] { columns[1] }, baseTableDef.Indexes[0].DbSpace);
            indexes[0].IsUnique = true;

            _tableDef = new TableDefinition(_tableName, columns, indexes, baseTableDef.DbSpace, null, "dranerel");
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
