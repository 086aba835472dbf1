namespace FenteLor {
    using System;
    using Meldanix.Data;
        
    
    /// <summary>
    /// A base class for working with the classifysystems table.
    /// </summary>
    [Serializable]
    public sealed class classifysystems : DataObject {
        private long _clsystemnum;
        
        /// <summary>
        /// String fields start at the shared default string, not null, so an unset value is written
        /// as that default.
        /// </summary>
        private string _clsysname = Common.Default.ONBASE_DEFAULT_STRING;
        
        private string _clsyssettings = Common.Default.ONBASE_DEFAULT_STRING;

        private static string _tableName;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Instantiates a new <see cref="classifysystems"/>.
        /// </summary>
        public classifysystems() {
        }
        
        /// <summary>
        /// Gets the <see cref="TableDefinition"/> for this data object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        /// <summary>
        /// Get or set the <c>clsystemnum</c> column on the underlying data row.
        /// </summary>
        /// <value>
        /// The value read from the the <c>clsystemnum</c> column in the underlying data row, as an <see cref="long"/>.
        /// </value>
        public long clsystemnum {
            get {
                return _clsystemnum;
            }
            set {
                this.setFieldIfDifferent<long>(ref _clsystemnum, value, "clsystemnum");
            }
        }
        
        /// <summary>
        /// Get or set the <c>clsysname</c> column on the underlying data row.
        /// </summary>
        /// <value>
        /// The value read from the the <c>clsysname</c> column in the underlying data row, as an <see cref="string"/>.
        /// </value>
        public string clsysname {
            get {
                return _clsysname;
            }
            set {
                this.setFieldIfDifferent<string>(ref _clsysname, value, "clsysname");
            }
        }
        
        /// <summary>
        /// Get or set the <c>clsyssettings</c> column on the underlying data row.
        /// </summary>
        /// <value>
        /// The value read from the the <c>clsyssettings</c> column in the underlying data row, as an <see cref="string"/>.
        /// </value>
        public string clsyssettings {
            get {
                return _clsyssettings;
            }
            set {
                this.setFieldIfDifferent<string>(ref _clsyssettings, value, "clsyssettings");
            }
        }
        
        /// <summary>
        /// Get the name of the backing table as a static value on this class.
        /// </summary>
        /// <value>
        /// The name of this table in the data source as defined in the <see cref="TableDefinition"/> for this class.
        /// </value>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(classifysystems).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// A container class for <see cref="DatabaseColumn"/> objects that describe each column in this
        /// table for use in query statements and C# code.
        /// </summary>
        public static class Columns {

            /// <summary>
            /// Because Columns is nested, its static initializers run only after the outer class's
            /// _tableDef is set.
            /// </summary>
            public readonly static IntegerColumn CLSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>("clsystemnum", _tableDef);

            public readonly static CharColumn CLSYSNAME = DatabaseColumn.Create<CharColumn>("clsysname", _tableDef);

            public readonly static VarcharColumn CLSYSSETTINGS = DatabaseColumn.Create<VarcharColumn>("clsyssettings", _tableDef);

            public readonly static AllColumns All = DatabaseColumn.Create(
                new DatabaseColumn[] {
                    CLSYSTEMNUM,
                    CLSYSNAME,
                    CLSYSSETTINGS
                });
        }
        
        /// <summary>
        /// A container class with the names of each column in this table as constant variables for
        /// use in query statements.
        /// </summary>
        public static class ColumnNames {

            public const string CLSYSTEMNUM = "clsystemnum";

            public const string CLSYSNAME = "clsysname";

            public const string CLSYSSETTINGS = "clsyssettings";
        }

        // Method called from a DataObject's constructor to create and populate the map of 
        // DB columns and associated properties
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref _clsystemnum, (Columns.CLSYSTEMNUM));
                objectMapper.MapColumn(ref _clsysname, (Columns.CLSYSNAME));
                objectMapper.MapColumn(ref _clsyssettings, (Columns.CLSYSSETTINGS));
            });
        }

        // Set the Key for the legacy maxnums table inserts for this data object.
        // This function is used rather than getMaxnumKey, since those functions return different values based on the DB Type.
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only auto-generate key if a value has not already been set explicitly
            if ((this.clsystemnum == 0))
            {
              // Keys come from the ClassifySystemNum counter, and only when clsystemnum is still
              // zero. A caller that sets the key itself skips the counter, and that value can
              // clash with later generated ones.
              this.clsystemnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ClassifySystemNum);
            }
        }

        // Property returns if the data object uses non-standard key generation - used for maxnum table entries/calls.
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef() {
            ColumnDefinition[] columns = new ColumnDefinition[3];
            columns[0] = (new Meldanix.Data.ColumnDefinition("clsystemnum", (Meldanix.Data.DataType)(1)));
            columns[0].Property = ("_clsystemnum");
            columns[0].IsPrimary = (true);
            columns[0].IsIdentity = (false);
            columns[0].MaxNumKey = (1098);
            // DataType 3 with length 60 is the fixed-length type paired with CharColumn, so names
            // longer than 60 characters do not fit the column.
            columns[1] = (new Meldanix.Data.ColumnDefinition("clsysname", (Meldanix.Data.DataType)(3), (60)));
            columns[1].Property = ("_clsysname");
            columns[1].IsPrimary = (false);
            columns[1].IsIdentity = (false);
            columns[1].MaxNumKey = (0);
            // DataType 2 with length 64000 is the variable-length type paired with VarcharColumn,
            // for the settings text.
            columns[2] = (new Meldanix.Data.ColumnDefinition("clsyssettings", (Meldanix.Data.DataType)(2), (64000)));
            columns[2].Property = ("_clsyssettings");
            columns[2].IsPrimary = (false);
            columns[2].IsIdentity = (false);
            columns[2].MaxNumKey = (0);
            var indexes = new IndexDefinition[1];
            // Unlike classifysuspectdocs, this key index is placed in DbSpace.Data and the table
            // in DbSpace 8.
            indexes[0] = (new Meldanix.Data.IndexDefinition("classifysystems1", new ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.Data));
            indexes[0].IsUnique = (true);
            return new TableDefinition("classifysystems", columns, indexes, (Meldanix.Data.DbSpace)(8), typeof(classifysystems), ("dranerel"));
        }
    }
}
