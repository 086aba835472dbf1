namespace FenteLor
{
    using Meldanix.Data;
    using System;

    /// <summary>
    /// Row type for the check21accounts table. It holds only two CHAR columns and defines no
    /// primary key.
    /// </summary>
    [Serializable]
    public sealed class check21accounts : DataObject
    {
        /// <summary>
        /// Both fields start from the shared default string instead of null.
        /// </summary>
        private string _institutionaba = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _accountnum = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// CHAR(10)
        /// </summary>
        public string institutionaba
        {
            get
            {
                return this._institutionaba;
            }
            set
            {
                // The value is stored only when it differs from the current one.
                base.setFieldIfDifferent(ref _institutionaba, value, "institutionaba");
            }
        }

        /// <summary>
        /// CHAR(20)
        /// </summary>
        public string accountnum
        {
            get
            {
                return this._accountnum;
            }
            set
            {
                base.setFieldIfDifferent(ref _accountnum, value, "accountnum");
            }
        }

        /// <summary>
        /// Database table name.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null) {
                    // Taken from the class name, which must stay equal to the "check21accounts"
                    // table name used in initTableDef.
                    _tableName = typeof(check21accounts).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Method called from the generated constructors to initialize column objects.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Both fields are mapped. A field missing here would not be read or written.
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref this._institutionaba, Columns.INSTITUTIONABA);
                objectMapper.MapColumn(ref this._accountnum, Columns.ACCOUNTNUM);
            });
        }

        /// <summary>
        /// Method to determine and set the next MAXNUM-key value into a new row.
        /// </summary>
        /// <param name="dataSourceName">
        /// Name of the data source to be used for database operations.
        /// </param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Indicates whether or not this object uses a non-standard key generation method
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Defines how this object's table and events.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[2];
            columns[0] = new ColumnDefinition("institutionaba", DataType.Char, 10L);
            columns[0].Property = "_institutionaba";
            // Neither column is primary or identity, so no column identifies a row on its own.
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("accountnum", DataType.Char, 20L);
            columns[1].Property = "_accountnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            // An empty array rather than null: this table has no indexes.
            IndexDefinition[] indexes = new IndexDefinition[0];
            // This table is stored in the System space, unlike chargeback.
            return new TableDefinition("check21accounts", columns, indexes, DbSpace.System, typeof(check21accounts), "dranerel");
        }

        public check21accounts()
        {
        }

        /// <summary>
        /// Static table definition object.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Column holder classes.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Names must match the ColumnDefinition names in initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn INSTITUTIONABA = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("institutionaba", check21accounts._tableDef);
            public static readonly Meldanix.Data.CharColumn ACCOUNTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("accountnum", check21accounts._tableDef);
            /// <summary>
            /// All holds both columns in definition order.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                    INSTITUTIONABA,
                    ACCOUNTNUM});
        }

        /// <summary>
        /// Column holder name constants.
        /// </summary>
        public static class ColumnNames
        {
            public const string INSTITUTIONABA = "institutionaba";
            public const string ACCOUNTNUM = "accountnum";
        }
    }
}
