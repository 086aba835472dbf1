namespace FenteLor {
    using System;
    using Meldanix.Data;
        
    
    /// <summary>
    /// A base class for working with the classifysystemtools table.
    /// </summary>
    [Serializable]
    public sealed class classifysystemtools : DataObject {
        private long _clsystemtoolnum;
        
        private long _cltoolnum;
        
        /// <summary>
        /// Refers to classifysystems.clsystemnum. It is not declared as a key or index here, so the
        /// link between the tables is not enforced in this definition.
        /// </summary>
        private long _clsystemnum;

        private static string _tableName;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Instantiates a new <see cref="classifysystemtools"/>.
        /// </summary>
        public classifysystemtools() {
        }
        
        /// <summary>
        /// Gets the <see cref="TableDefinition"/> for this data object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        /// <summary>
        /// Get or set the <c>clsystemtoolnum</c> column on the underlying data row.
        /// </summary>
        /// <value>
        /// The value read from the the <c>clsystemtoolnum</c> column in the underlying data row, as an <see cref="long"/>.
        /// </value>
        public long clsystemtoolnum {
            get {
                return _clsystemtoolnum;
            }
            set {
                this.setFieldIfDifferent<long>(ref _clsystemtoolnum, value, "clsystemtoolnum");
            }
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
        /// Get the name of the backing table as a static value on this class.
        /// </summary>
        /// <value>
        /// The name of this table in the data source as defined in the <see cref="TableDefinition"/> for this class.
        /// </value>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(classifysystemtools).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// A container class for <see cref="DatabaseColumn"/> objects that describe each column in this
        /// table for use in query statements and C# code.
        /// </summary>
        public static class Columns {

            public readonly static IntegerColumn CLSYSTEMTOOLNUM = DatabaseColumn.Create<IntegerColumn>("clsystemtoolnum", _tableDef);

            public readonly static IntegerColumn CLTOOLNUM = DatabaseColumn.Create<IntegerColumn>("cltoolnum", _tableDef);

            public readonly static IntegerColumn CLSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>("clsystemnum", _tableDef);

            public readonly static AllColumns All = DatabaseColumn.Create(
                new DatabaseColumn[] {
                    CLSYSTEMTOOLNUM,
                    CLTOOLNUM,
                    CLSYSTEMNUM
                });
        }
        
        /// <summary>
        /// A container class with the names of each column in this table as constant variables for
        /// use in query statements.
        /// </summary>
        public static class ColumnNames {

            public const string CLSYSTEMTOOLNUM = "clsystemtoolnum";

            public const string CLTOOLNUM = "cltoolnum";

            public const string CLSYSTEMNUM = "clsystemnum";
        }

        // Method called from a DataObject's constructor to create and populate the map of 
        // DB columns and associated properties
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref _clsystemtoolnum, (Columns.CLSYSTEMTOOLNUM));
                objectMapper.MapColumn(ref _cltoolnum, (Columns.CLTOOLNUM));
                objectMapper.MapColumn(ref _clsystemnum, (Columns.CLSYSTEMNUM));
            });
        }

        // Set the Key for the legacy maxnums table inserts for this data object.
        // This function is used rather than getMaxnumKey, since those functions return different values based on the DB Type.
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only auto-generate key if a value has not already been set explicitly
            if ((this.clsystemtoolnum == 0))
            {
              // Each link row gets its own key from the ClassifySystemToolNum counter. Nothing in
              // this definition stops the same tool and system pair from being stored twice.
              this.clsystemtoolnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ClassifySystemToolNum);
            }
        }

        // Property returns if the data object uses non-standard key generation - used for maxnum table entries/calls.
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef() {
            ColumnDefinition[] columns = new ColumnDefinition[3];
            columns[0] = (new Meldanix.Data.ColumnDefinition("clsystemtoolnum", (Meldanix.Data.DataType)(1)));
            columns[0].Property = ("_clsystemtoolnum");
            columns[0].IsPrimary = (true);
            columns[0].IsIdentity = (false);
            columns[0].MaxNumKey = (1099);
            columns[1] = (new Meldanix.Data.ColumnDefinition("cltoolnum", (Meldanix.Data.DataType)(1)));
            columns[1].Property = ("_cltoolnum");
            columns[1].IsPrimary = (false);
            columns[1].IsIdentity = (false);
            columns[1].MaxNumKey = (0);
            columns[2] = (new Meldanix.Data.ColumnDefinition("clsystemnum", (Meldanix.Data.DataType)(1)));
            columns[2].Property = ("_clsystemnum");
            columns[2].IsPrimary = (false);
            columns[2].IsIdentity = (false);
            columns[2].MaxNumKey = (0);
            var indexes = new IndexDefinition[1];
            // The only index is on the link's own key, so lookups by cltoolnum or clsystemnum have
            // no index defined here.
            indexes[0] = (new Meldanix.Data.IndexDefinition("classifysystemtools1", new ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.Data));
            indexes[0].IsUnique = (true);
            return new TableDefinition("classifysystemtools", columns, indexes, (Meldanix.Data.DbSpace)(8), typeof(classifysystemtools), ("dranerel"));
        }
    }
}
