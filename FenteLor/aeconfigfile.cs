using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Sets and maintains the primary key field for this datasource.
    /// </summary>
    [Serializable]
    public sealed class aeconfigfile : DataObject
    {

        private long _aeconfignum;
        /// <summary>
        /// The default keeps unset names from appearing as nulls in serialized output. The column
        /// is Char of width 100, so longer names won't fit the column as defined.
        /// </summary>
        private string _aeconfigname = Common.Default.ONBASE_DEFAULT_STRING; // Setting the default is unnecessary, but keeps the XML from having a lot more noise in it
        private System.DateTime _lastmodified = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _flags;

        /// <summary>
        /// All instances share one static definition, so a change made to it affects every
        /// aeconfigfile object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Each setter passes its own column name to setFieldIfDifferent, and that name must match
        /// the name defined in initTableDef. Renaming one without the other breaks the link between
        /// the property and its column.
        /// </summary>
        public long aeconfignum
        {
            get { return _aeconfignum; }
            set { setFieldIfDifferent(ref _aeconfignum, value, "aeconfignum"); }
        }

        public string aeconfigname
        {
            get { return _aeconfigname; }
            set { setFieldIfDifferent(ref _aeconfigname, value, "aeconfigname"); }
        }

        public System.DateTime lastmodified
        {
            get { return _lastmodified; }
            set { setFieldIfDifferent(ref _lastmodified, value, "lastmodified"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        #region Table Definition Support

        /// <summary>
        /// This static initializer runs before any Columns field can read _tableDef. That holds
        /// only while initTableDef itself never touches Columns or ColumnNames.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        private static string _tableName;
        /// <summary>
        /// This is the CLR type name, which is the same as the "aeconfigfile" string passed to
        /// TableDefinition. Renaming the class changes this value but not the table name.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(aeconfigfile).Name;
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
            // Each field is bound by ref to its column object. A field left out here is not read
            // from or written to the database.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _aeconfignum, Columns.AECONFIGNUM);
                objectMapper.MapColumn(ref _aeconfigname, Columns.AECONFIGNAME);
                objectMapper.MapColumn(ref _lastmodified, Columns.LASTMODIFIED);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Creates the maximum numeric key value and stores it in the legacy table.
        /// </summary>
        /// <param name="dataSourceName">Name of data source.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Set the primary key of this table to the nexthighest value diven the current database values.
            if (this.aeconfignum == 0)
            {
                // The key comes from the shared legacy key source named by LegacyKeys.AEConfigNum,
                // not from the database identity. IsIdentity is false, so the row depends on this
                // call to get a key.
                this.aeconfignum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AEConfigNum);
            }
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
            ColumnDefinition[] cols = new  ColumnDefinition[4];
            // This is the only primary column, and it is the only column with a nonzero MaxNumKey.
            // The unique index aeconfigfile1 enforces it.
            cols[0] = new ColumnDefinition("aeconfignum", DataType.Integer);
            cols[0].Property = "_aeconfignum";
            cols[0].IsPrimary = true;
            cols[0].IsIdentity = false;
            cols[0].MaxNumKey = 365;
            cols[1] = new ColumnDefinition("aeconfigname", DataType.Char, 100);
            cols[1].Property = "_aeconfigname";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;
            cols[2] = new ColumnDefinition("lastmodified", DataType.Timestamp);
            cols[2].Property = "_lastmodified";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;
            cols[3] = new ColumnDefinition("flags", DataType.Integer);
            cols[3].Property = "_flags";
            cols[3].IsPrimary = false;
            cols[3].IsIdentity = false;
            cols[3].MaxNumKey = 0;
        
            // Define the indexes.
            IndexDefinition[] indexes = new IndexDefinition[1];
            indexes[0] = new IndexDefinition("aeconfigfile1", new ColumnDefinition[] {cols[0]}, DbSpace.Data);
            indexes[0].IsUnique = true;

            // Create the table definition.
            return new TableDefinition("aeconfigfile", cols, indexes, DbSpace.Data, typeof(aeconfigfile), "dranerel");
        }

        public static class Columns
        {
            public static readonly IntegerColumn AECONFIGNUM = DatabaseColumn.Create<IntegerColumn>("aeconfignum", _tableDef);
            public static readonly CharColumn AECONFIGNAME = DatabaseColumn.Create<CharColumn>("aeconfigname", _tableDef);
            public static readonly DateTimeColumn LASTMODIFIED = DatabaseColumn.Create<DateTimeColumn>("lastmodified", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// All lists the columns in the same order as cols. Keep both in step when adding a
            /// column.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { AECONFIGNUM, AECONFIGNAME, LASTMODIFIED, FLAGS });
        }

        public static class ColumnNames
        {
            /// <summary>
            /// These constants must equal the names in initTableDef. They are compile-time strings,
            /// so code using them is not updated by a rename here.
            /// </summary>
            public const string AECONFIGNUM = "aeconfignum";
            public const string AECONFIGNAME = "aeconfigname";
            public const string LASTMODIFIED = "lastmodified";
            public const string FLAGS = "flags";
        }

        #endregion
    }
}
