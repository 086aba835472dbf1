using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Sets and maintains the primary key field for this datasource.
    /// </summary>
    [Serializable]
    public sealed class aemultipartblob : DataObject
    {

        private long _aerevisionnum;
        private long _sequence;
        /// <summary>
        /// The default keeps unset parts from appearing as nulls in serialized output.
        /// </summary>
        private string _xmldata = Common.Default.ONBASE_DEFAULT_STRING; // Setting the default is unnecessary, but keeps the XML from having a lot more noise in it

        /// <summary>
        /// This is the shared static definition for every aemultipartblob instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// One XML document is split across rows that share this revision number. The parts are
        /// told apart by sequence.
        /// </summary>
        public long aerevisionnum
        {
            get { return _aerevisionnum; }
            set { setFieldIfDifferent(ref _aerevisionnum, value, "aerevisionnum"); }
        }

        /// <summary>
        /// Together with aerevisionnum, this must be unique; index aemultipartblob1 enforces it.
        /// Putting the parts in sequence order rebuilds the XML.
        /// </summary>
        public long sequence
        {
            get { return _sequence; }
            set { setFieldIfDifferent(ref _sequence, value, "sequence"); }
        }

        public string xmldata
        {
            get { return _xmldata; }
            set { setFieldIfDifferent(ref _xmldata, value, "xmldata"); }
        }

        #region Table Definition Support

        /// <summary>
        /// This must run before Columns reads it, so initTableDef must not refer to Columns.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        private static string _tableName;
        /// <summary>
        /// This returns the CLR type name, which matches the "aemultipartblob" table string only
        /// while the two stay the same.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(aemultipartblob).Name;
                }

                return _tableName;
            }

        }

        /// <summary>
        /// Creates the column definitions for the table and sets mapping actions.
        /// </summary>
        /// <param name="builder">The object to build the columns definitions for the table.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // A field left out of this mapping is not saved or loaded.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _aerevisionnum, Columns.AEREVISIONNUM);
                objectMapper.MapColumn(ref _sequence, Columns.SEQUENCE);
                objectMapper.MapColumn(ref _xmldata, Columns.XMLDATA);
            });
        }

        /// <summary>
        /// Creates the maximum numeric key value and stores it in the legacy table.
        /// </summary>
        /// <param name="dataSourceName">Name of data source.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // This object has a compound key; no key generation is available.
        }

        /// <summary>
        /// Gets a value indicating whether or not to use non-standard key generation.
        /// Non-standard key generation is a bit faster, but can't be as easily used in transaction.
        /// This defaults to false for safety.  You can override in your derived classes
        /// if you know it's more appropriate for your use.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        // Define the table.
        internal static TableDefinition initTableDef()
        {
            // Define the columns.
            ColumnDefinition[] cols = new  ColumnDefinition[3];
            cols[0] = new ColumnDefinition("aerevisionnum", DataType.Integer);
            cols[0].Property = "_aerevisionnum";
            cols[0].IsPrimary = false;
            cols[0].IsIdentity = false;
            cols[0].MaxNumKey = 0;
            cols[1] = new ColumnDefinition("sequence", DataType.Integer);
            cols[1].Property = "_sequence";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;
            // Each part holds at most 64000 characters. Longer XML needs more rows with higher
            // sequence numbers.
            cols[2] = new ColumnDefinition("xmldata", DataType.Varchar, 64000);
            cols[2].Property = "_xmldata";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;
        
            // Define the indexes.
            IndexDefinition[] indexes = new IndexDefinition[1];
            indexes[0] = new IndexDefinition("aemultipartblob1", new ColumnDefinition[] {cols[0], cols[1]}, DbSpace.Data);
            indexes[0].IsUnique = true;

            // Create the table definition.
            return new TableDefinition("aemultipartblob", cols, indexes, DbSpace.Data, typeof(aemultipartblob), "dranerel");
        }

        public static class Columns
        {
            public static readonly IntegerColumn AEREVISIONNUM = DatabaseColumn.Create<IntegerColumn>("aerevisionnum", _tableDef);
            public static readonly IntegerColumn SEQUENCE = DatabaseColumn.Create<IntegerColumn>("sequence", _tableDef);
            public static readonly VarcharColumn XMLDATA = DatabaseColumn.Create<VarcharColumn>("xmldata", _tableDef);

            /// <summary>
            /// All lists the columns in the same order as cols. Keep both in step.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { AEREVISIONNUM, SEQUENCE, XMLDATA });
        }

        public static class ColumnNames
        {
            /// <summary>
            /// These must equal the column names in initTableDef.
            /// </summary>
            public const string AEREVISIONNUM = "aerevisionnum";
            public const string SEQUENCE = "sequence";
            public const string XMLDATA = "xmldata";
        }

        #endregion
    }
}
