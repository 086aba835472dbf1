namespace FenteLor {
    using System;
    using Meldanix.Data;
        
    
    /// <summary>
    /// A base class for working with the classifytools table.
    /// </summary>
    [Serializable]
    public sealed class classifytools : DataObject {
        private long _cltoolnum;
        
        /// <summary>
        /// Stored as a plain integer, with no list of allowed values in this code.
        /// </summary>
        private long _cltooltype;
        
        private string _cltoolname = Common.Default.ONBASE_DEFAULT_STRING;
        
        private string _cltoolsettings = Common.Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// Declared as a long column and not a bool, so any integer value is stored as given.
        /// </summary>
        private long _ishint;
        
        private long _clversion;

        private static string _tableName;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Instantiates a new <see cref="classifytools"/>.
        /// </summary>
        public classifytools() {
        }
        
        /// <summary>
        /// Gets the <see cref="TableDefinition"/> for this data object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        /// <summary>
        /// Get or set the <c>cltoolnum</c> column on the underlying data row.
        /// </summary>
        /// <value>
        /// The value read from the the <c>cltoolnum</c> column in the underlying data row, as an <see cref="long"/>.
        /// </value>
        public long cltoolnum {
            get {
                return _cltoolnum;
            }
            set {
                this.setFieldIfDifferent<long>(ref _cltoolnum, value, "cltoolnum");
            }
        }
        
        /// <summary>
        /// Get or set the <c>cltooltype</c> column on the underlying data row.
        /// </summary>
        /// <value>
        /// The value read from the the <c>cltooltype</c> column in the underlying data row, as an <see cref="long"/>.
        /// </value>
        public long cltooltype {
            get {
                return _cltooltype;
            }
            set {
                this.setFieldIfDifferent<long>(ref _cltooltype, value, "cltooltype");
            }
        }
        
        /// <summary>
        /// Get or set the <c>cltoolname</c> column on the underlying data row.
        /// </summary>
        /// <value>
        /// The value read from the the <c>cltoolname</c> column in the underlying data row, as an <see cref="string"/>.
        /// </value>
        public string cltoolname {
            get {
                return _cltoolname;
            }
            set {
                this.setFieldIfDifferent<string>(ref _cltoolname, value, "cltoolname");
            }
        }
        
        /// <summary>
        /// Get or set the <c>cltoolsettings</c> column on the underlying data row.
        /// </summary>
        /// <value>
        /// The value read from the the <c>cltoolsettings</c> column in the underlying data row, as an <see cref="string"/>.
        /// </value>
        public string cltoolsettings {
            get {
                return _cltoolsettings;
            }
            set {
                this.setFieldIfDifferent<string>(ref _cltoolsettings, value, "cltoolsettings");
            }
        }
        
        /// <summary>
        /// Get or set the <c>ishint</c> column on the underlying data row.
        /// </summary>
        /// <value>
        /// The value read from the the <c>ishint</c> column in the underlying data row, as an <see cref="long"/>.
        /// </value>
        public long ishint {
            get {
                return _ishint;
            }
            set {
                this.setFieldIfDifferent<long>(ref _ishint, value, "ishint");
            }
        }
        
        /// <summary>
        /// Get or set the <c>clversion</c> column on the underlying data row.
        /// </summary>
        /// <value>
        /// The value read from the the <c>clversion</c> column in the underlying data row, as an <see cref="long"/>.
        /// </value>
        public long clversion {
            get {
                return _clversion;
            }
            set {
                this.setFieldIfDifferent<long>(ref _clversion, value, "clversion");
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
                    _tableName = typeof(classifytools).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// A container class for <see cref="DatabaseColumn"/> objects that describe each column in this
        /// table for use in query statements and C# code.
        /// </summary>
        public static class Columns {

            public readonly static IntegerColumn CLTOOLNUM = DatabaseColumn.Create<IntegerColumn>("cltoolnum", _tableDef);

            public readonly static IntegerColumn CLTOOLTYPE = DatabaseColumn.Create<IntegerColumn>("cltooltype", _tableDef);

            public readonly static CharColumn CLTOOLNAME = DatabaseColumn.Create<CharColumn>("cltoolname", _tableDef);

            public readonly static VarcharColumn CLTOOLSETTINGS = DatabaseColumn.Create<VarcharColumn>("cltoolsettings", _tableDef);

            public readonly static IntegerColumn ISHINT = DatabaseColumn.Create<IntegerColumn>("ishint", _tableDef);

            public readonly static IntegerColumn CLVERSION = DatabaseColumn.Create<IntegerColumn>("clversion", _tableDef);

            public readonly static AllColumns All = DatabaseColumn.Create(
                new DatabaseColumn[] {
                    CLTOOLNUM,
                    CLTOOLTYPE,
                    CLTOOLNAME,
                    CLTOOLSETTINGS,
                    ISHINT,
                    CLVERSION
                });
        }
        
        /// <summary>
        /// A container class with the names of each column in this table as constant variables for
        /// use in query statements.
        /// </summary>
        public static class ColumnNames {

            public const string CLTOOLNUM = "cltoolnum";

            public const string CLTOOLTYPE = "cltooltype";

            public const string CLTOOLNAME = "cltoolname";

            public const string CLTOOLSETTINGS = "cltoolsettings";

            public const string ISHINT = "ishint";

            public const string CLVERSION = "clversion";
        }

        // Method called from a DataObject's constructor to create and populate the map of 
        // DB columns and associated properties
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref _cltoolnum, (Columns.CLTOOLNUM));
                objectMapper.MapColumn(ref _cltooltype, (Columns.CLTOOLTYPE));
                objectMapper.MapColumn(ref _cltoolname, (Columns.CLTOOLNAME));
                objectMapper.MapColumn(ref _cltoolsettings, (Columns.CLTOOLSETTINGS));
                objectMapper.MapColumn(ref _ishint, (Columns.ISHINT));
                objectMapper.MapColumn(ref _clversion, (Columns.CLVERSION));
            });
        }

        // Set the Key for the legacy maxnums table inserts for this data object.
        // This function is used rather than getMaxnumKey, since those functions return different values based on the DB Type.
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only auto-generate key if a value has not already been set explicitly
            if ((this.cltoolnum == 0))
            {
              // Generated only when cltoolnum is zero. The same key value is used as cltoolnum in
              // classifysystemtools and classifytoolstrainer.
              this.cltoolnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ClassifyToolNum);
            }
        }

        // Property returns if the data object uses non-standard key generation - used for maxnum table entries/calls.
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef() {
            ColumnDefinition[] columns = new ColumnDefinition[6];
            columns[0] = (new Meldanix.Data.ColumnDefinition("cltoolnum", (Meldanix.Data.DataType)(1)));
            columns[0].Property = ("_cltoolnum");
            columns[0].IsPrimary = (true);
            columns[0].IsIdentity = (false);
            columns[0].MaxNumKey = (1100);
            columns[1] = (new Meldanix.Data.ColumnDefinition("cltooltype", (Meldanix.Data.DataType)(1)));
            columns[1].Property = ("_cltooltype");
            columns[1].IsPrimary = (false);
            columns[1].IsIdentity = (false);
            columns[1].MaxNumKey = (0);
            // The name is limited to 60 characters, the same as clsysname.
            columns[2] = (new Meldanix.Data.ColumnDefinition("cltoolname", (Meldanix.Data.DataType)(3), (60)));
            columns[2].Property = ("_cltoolname");
            columns[2].IsPrimary = (false);
            columns[2].IsIdentity = (false);
            columns[2].MaxNumKey = (0);
            columns[3] = (new Meldanix.Data.ColumnDefinition("cltoolsettings", (Meldanix.Data.DataType)(2), (64000)));
            columns[3].Property = ("_cltoolsettings");
            columns[3].IsPrimary = (false);
            columns[3].IsIdentity = (false);
            columns[3].MaxNumKey = (0);
            columns[4] = (new Meldanix.Data.ColumnDefinition("ishint", (Meldanix.Data.DataType)(1)));
            columns[4].Property = ("_ishint");
            columns[4].IsPrimary = (false);
            columns[4].IsIdentity = (false);
            columns[4].MaxNumKey = (0);
            columns[5] = (new Meldanix.Data.ColumnDefinition("clversion", (Meldanix.Data.DataType)(1)));
            columns[5].Property = ("_clversion");
            columns[5].IsPrimary = (false);
            columns[5].IsIdentity = (false);
            columns[5].MaxNumKey = (0);
            var indexes = new IndexDefinition[1];
            // A unique index on the primary key, placed in DbSpace.Data like the other system and
            // tool tables.
            indexes[0] = (new Meldanix.Data.IndexDefinition("classifytools1", new ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.Data));
            indexes[0].IsUnique = (true);
            return new TableDefinition("classifytools", columns, indexes, (Meldanix.Data.DbSpace)(8), typeof(classifytools), ("dranerel"));
        }
    }
}
