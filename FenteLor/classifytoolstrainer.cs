namespace FenteLor {
    using System;
    using Meldanix.Data;
        
    
    /// <summary>
    /// A base class for working with the classifytoolstrainer table.
    /// </summary>
    [Serializable]
    public sealed class classifytoolstrainer : DataObject {
        /// <summary>
        /// This is not a primary key and has no MaxNumKey, so nothing generates it. The caller must
        /// set it to an existing tool's cltoolnum before inserting.
        /// </summary>
        private long _cltoolnum;
        
        private string _cltrainsettings = Common.Default.ONBASE_DEFAULT_STRING;

        private static string _tableName;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Instantiates a new <see cref="classifytoolstrainer"/>.
        /// </summary>
        public classifytoolstrainer() {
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
        /// Get or set the <c>cltrainsettings</c> column on the underlying data row.
        /// </summary>
        /// <value>
        /// The value read from the the <c>cltrainsettings</c> column in the underlying data row, as an <see cref="string"/>.
        /// </value>
        public string cltrainsettings {
            get {
                return _cltrainsettings;
            }
            set {
                this.setFieldIfDifferent<string>(ref _cltrainsettings, value, "cltrainsettings");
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
                    _tableName = typeof(classifytoolstrainer).Name;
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

            public readonly static VarcharColumn CLTRAINSETTINGS = DatabaseColumn.Create<VarcharColumn>("cltrainsettings", _tableDef);

            public readonly static AllColumns All = DatabaseColumn.Create(
                new DatabaseColumn[] {
                    CLTOOLNUM,
                    CLTRAINSETTINGS
                });
        }
        
        /// <summary>
        /// A container class with the names of each column in this table as constant variables for
        /// use in query statements.
        /// </summary>
        public static class ColumnNames {

            public const string CLTOOLNUM = "cltoolnum";

            public const string CLTRAINSETTINGS = "cltrainsettings";
        }

        // Method called from a DataObject's constructor to create and populate the map of 
        // DB columns and associated properties
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref _cltoolnum, (Columns.CLTOOLNUM));
                objectMapper.MapColumn(ref _cltrainsettings, (Columns.CLTRAINSETTINGS));
            });
        }

        // Set the Key for the legacy maxnums table inserts for this data object.
        // This function is used rather than getMaxnumKey, since those functions return different values based on the DB Type.
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        // Property returns if the data object uses non-standard key generation - used for maxnum table entries/calls.
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef() {
            ColumnDefinition[] columns = new ColumnDefinition[2];
            columns[0] = (new Meldanix.Data.ColumnDefinition("cltoolnum", (Meldanix.Data.DataType)(1)));
            columns[0].Property = ("_cltoolnum");
            // The row is identified only through the unique index below, not through a primary key
            // flag.
            columns[0].IsPrimary = (false);
            columns[0].IsIdentity = (false);
            columns[0].MaxNumKey = (0);
            columns[1] = (new Meldanix.Data.ColumnDefinition("cltrainsettings", (Meldanix.Data.DataType)(2), (64000)));
            columns[1].Property = ("_cltrainsettings");
            columns[1].IsPrimary = (false);
            columns[1].IsIdentity = (false);
            columns[1].MaxNumKey = (0);
            var indexes = new IndexDefinition[1];
            // This unique index on cltoolnum allows at most one training settings row per tool. A
            // second insert for the same tool fails at the database.
            indexes[0] = (new Meldanix.Data.IndexDefinition("classifytoolstrainer1", new ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.Index));
            indexes[0].IsUnique = (true);
            return new TableDefinition("classifytoolstrainer", columns, indexes, (Meldanix.Data.DbSpace)(1), typeof(classifytoolstrainer), ("dranerel"));
        }
    }
}
