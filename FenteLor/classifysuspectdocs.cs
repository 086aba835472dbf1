namespace FenteLor {
    using System;
    using Meldanix.Data;
        
    
    /// <summary>
    /// A base class for working with the classifysuspectdocs table.
    /// </summary>
    [Serializable]
    public sealed class classifysuspectdocs : DataObject {
        /// <summary>
        /// Primary key. Zero means no key yet, so SetMaxnumKey generates one on insert; any nonzero
        /// value set beforehand is kept.
        /// </summary>
        private long _clsuspectdocnum;
        
        /// <summary>
        /// Starts at the shared default date rather than DateTime.MinValue, so a row that never had
        /// entrydate set carries the product's default date.
        /// </summary>
        private System.DateTime _entrydate = Common.Default.ONBASE_DEFAULT_DATETIME;
        
        private long _itemnum;
        
        private long _originalitemnum;
        
        private long _originaldocposition;
        
        private long _batchnum;
        
        private long _clsystemnum;
        
        private long _imageoffset;
        
        private long _suspectreason;

        private static string _tableName;

        /// <summary>
        /// Static initializers run in textual order, so _tableDef is built before the nested
        /// Columns class reads it. Columns must not be touched from inside initTableDef, or it
        /// would see a null table definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Instantiates a new <see cref="classifysuspectdocs"/>.
        /// </summary>
        public classifysuspectdocs() {
        }
        
        /// <summary>
        /// Gets the <see cref="TableDefinition"/> for this data object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        /// <summary>
        /// Get or set the <c>clsuspectdocnum</c> column on the underlying data row.
        /// </summary>
        /// <value>
        /// The value read from the the <c>clsuspectdocnum</c> column in the underlying data row, as an <see cref="long"/>.
        /// </value>
        public long clsuspectdocnum {
            get {
                return _clsuspectdocnum;
            }
            set {
                // setFieldIfDifferent takes the column name, which must equal the name given in
                // initTableDef and ColumnNames. Renaming a column means changing all three.
                this.setFieldIfDifferent<long>(ref _clsuspectdocnum, value, "clsuspectdocnum");
            }
        }
        
        /// <summary>
        /// Get or set the <c>entrydate</c> column on the underlying data row.
        /// </summary>
        /// <value>
        /// The value read from the the <c>entrydate</c> column in the underlying data row, as an <see cref="System.DateTime"/>.
        /// </value>
        public System.DateTime entrydate {
            get {
                return _entrydate;
            }
            set {
                this.setFieldIfDifferent<System.DateTime>(ref _entrydate, value, "entrydate");
            }
        }
        
        /// <summary>
        /// Get or set the <c>itemnum</c> column on the underlying data row.
        /// </summary>
        /// <value>
        /// The value read from the the <c>itemnum</c> column in the underlying data row, as an <see cref="long"/>.
        /// </value>
        public long itemnum {
            get {
                return _itemnum;
            }
            set {
                this.setFieldIfDifferent<long>(ref _itemnum, value, "itemnum");
            }
        }
        
        /// <summary>
        /// Get or set the <c>originalitemnum</c> column on the underlying data row.
        /// </summary>
        /// <value>
        /// The value read from the the <c>originalitemnum</c> column in the underlying data row, as an <see cref="long"/>.
        /// </value>
        public long originalitemnum {
            get {
                return _originalitemnum;
            }
            set {
                this.setFieldIfDifferent<long>(ref _originalitemnum, value, "originalitemnum");
            }
        }
        
        /// <summary>
        /// Get or set the <c>originaldocposition</c> column on the underlying data row.
        /// </summary>
        /// <value>
        /// The value read from the the <c>originaldocposition</c> column in the underlying data row, as an <see cref="long"/>.
        /// </value>
        public long originaldocposition {
            get {
                return _originaldocposition;
            }
            set {
                this.setFieldIfDifferent<long>(ref _originaldocposition, value, "originaldocposition");
            }
        }
        
        /// <summary>
        /// Get or set the <c>batchnum</c> column on the underlying data row.
        /// </summary>
        /// <value>
        /// The value read from the the <c>batchnum</c> column in the underlying data row, as an <see cref="long"/>.
        /// </value>
        public long batchnum {
            get {
                return _batchnum;
            }
            set {
                this.setFieldIfDifferent<long>(ref _batchnum, value, "batchnum");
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
        /// Get or set the <c>imageoffset</c> column on the underlying data row.
        /// </summary>
        /// <value>
        /// The value read from the the <c>imageoffset</c> column in the underlying data row, as an <see cref="long"/>.
        /// </value>
        public long imageoffset {
            get {
                return _imageoffset;
            }
            set {
                this.setFieldIfDifferent<long>(ref _imageoffset, value, "imageoffset");
            }
        }
        
        /// <summary>
        /// Get or set the <c>suspectreason</c> column on the underlying data row.
        /// </summary>
        /// <value>
        /// The value read from the the <c>suspectreason</c> column in the underlying data row, as an <see cref="long"/>.
        /// </value>
        public long suspectreason {
            get {
                return _suspectreason;
            }
            set {
                this.setFieldIfDifferent<long>(ref _suspectreason, value, "suspectreason");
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
                // Lazy and unsynchronized. A race only assigns the same string twice, so it is
                // harmless. The value comes from the class name, so renaming the class changes the
                // table name returned here.
                if ((_tableName == null)) {
                    _tableName = typeof(classifysuspectdocs).Name;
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
            /// Each column object is bound to _tableDef by name, so the name must match an entry in
            /// initTableDef.
            /// </summary>
            public readonly static IntegerColumn CLSUSPECTDOCNUM = DatabaseColumn.Create<IntegerColumn>("clsuspectdocnum", _tableDef);

            public readonly static DateTimeColumn ENTRYDATE = DatabaseColumn.Create<DateTimeColumn>("entrydate", _tableDef);

            public readonly static IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);

            public readonly static IntegerColumn ORIGINALITEMNUM = DatabaseColumn.Create<IntegerColumn>("originalitemnum", _tableDef);

            public readonly static IntegerColumn ORIGINALDOCPOSITION = DatabaseColumn.Create<IntegerColumn>("originaldocposition", _tableDef);

            public readonly static IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);

            public readonly static IntegerColumn CLSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>("clsystemnum", _tableDef);

            public readonly static IntegerColumn IMAGEOFFSET = DatabaseColumn.Create<IntegerColumn>("imageoffset", _tableDef);

            public readonly static IntegerColumn SUSPECTREASON = DatabaseColumn.Create<IntegerColumn>("suspectreason", _tableDef);

            /// <summary>
            /// The order here follows the column order in initTableDef. Keep the two lists in step
            /// when adding a column.
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create(
                new DatabaseColumn[] {
                    CLSUSPECTDOCNUM,
                    ENTRYDATE,
                    ITEMNUM,
                    ORIGINALITEMNUM,
                    ORIGINALDOCPOSITION,
                    BATCHNUM,
                    CLSYSTEMNUM,
                    IMAGEOFFSET,
                    SUSPECTREASON
                });
        }
        
        /// <summary>
        /// A container class with the names of each column in this table as constant variables for
        /// use in query statements.
        /// </summary>
        public static class ColumnNames {

            public const string CLSUSPECTDOCNUM = "clsuspectdocnum";

            public const string ENTRYDATE = "entrydate";

            public const string ITEMNUM = "itemnum";

            public const string ORIGINALITEMNUM = "originalitemnum";

            public const string ORIGINALDOCPOSITION = "originaldocposition";

            public const string BATCHNUM = "batchnum";

            public const string CLSYSTEMNUM = "clsystemnum";

            public const string IMAGEOFFSET = "imageoffset";

            public const string SUSPECTREASON = "suspectreason";
        }

        // Method called from a DataObject's constructor to create and populate the map of 
        // DB columns and associated properties
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // Each mapped field is passed by ref, so the mapper reads and writes the backing
            // fields directly and the property setters are not called.
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref _clsuspectdocnum, (Columns.CLSUSPECTDOCNUM));
                objectMapper.MapColumn(ref _entrydate, (Columns.ENTRYDATE));
                objectMapper.MapColumn(ref _itemnum, (Columns.ITEMNUM));
                objectMapper.MapColumn(ref _originalitemnum, (Columns.ORIGINALITEMNUM));
                objectMapper.MapColumn(ref _originaldocposition, (Columns.ORIGINALDOCPOSITION));
                objectMapper.MapColumn(ref _batchnum, (Columns.BATCHNUM));
                objectMapper.MapColumn(ref _clsystemnum, (Columns.CLSYSTEMNUM));
                objectMapper.MapColumn(ref _imageoffset, (Columns.IMAGEOFFSET));
                objectMapper.MapColumn(ref _suspectreason, (Columns.SUSPECTREASON));
            });
        }

        // Set the Key for the legacy maxnums table inserts for this data object.
        // This function is used rather than getMaxnumKey, since those functions return different values based on the DB Type.
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only auto-generate key if a value has not already been set explicitly
            if ((this.clsuspectdocnum == 0))
            {
              // Draws the next value from the legacy key counter for this table. The counter must
              // be the same one that MaxNumKey 1251 identifies in initTableDef.
              this.clsuspectdocnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ClassificationSuspectDocumentNum);
            }
        }

        // Property returns if the data object uses non-standard key generation - used for maxnum table entries/calls.
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef() {
            // The array size must equal the number of column definitions filled in below. Nine
            // here, indexes 0 through 8.
            ColumnDefinition[] columns = new ColumnDefinition[9];
            // DataType 1 is the type used for every long field in these files, and IntegerColumn
            // is paired with it.
            columns[0] = (new Meldanix.Data.ColumnDefinition("clsuspectdocnum", (Meldanix.Data.DataType)(1)));
            columns[0].Property = ("_clsuspectdocnum");
            columns[0].IsPrimary = (true);
            columns[0].IsIdentity = (false);
            // A nonzero MaxNumKey marks the column whose value comes from the legacy key counter.
            // Zero means no generated key.
            columns[0].MaxNumKey = (1251);
            columns[1] = (new Meldanix.Data.ColumnDefinition("entrydate", (Meldanix.Data.DataType)(5)));
            columns[1].Property = ("_entrydate");
            columns[1].IsPrimary = (false);
            columns[1].IsIdentity = (false);
            columns[1].MaxNumKey = (0);
            columns[2] = (new Meldanix.Data.ColumnDefinition("itemnum", (Meldanix.Data.DataType)(1)));
            columns[2].Property = ("_itemnum");
            columns[2].IsPrimary = (false);
            columns[2].IsIdentity = (false);
            columns[2].MaxNumKey = (0);
            columns[3] = (new Meldanix.Data.ColumnDefinition("originalitemnum", (Meldanix.Data.DataType)(1)));
            columns[3].Property = ("_originalitemnum");
            columns[3].IsPrimary = (false);
            columns[3].IsIdentity = (false);
            columns[3].MaxNumKey = (0);
            columns[4] = (new Meldanix.Data.ColumnDefinition("originaldocposition", (Meldanix.Data.DataType)(1)));
            columns[4].Property = ("_originaldocposition");
            columns[4].IsPrimary = (false);
            columns[4].IsIdentity = (false);
            columns[4].MaxNumKey = (0);
            columns[5] = (new Meldanix.Data.ColumnDefinition("batchnum", (Meldanix.Data.DataType)(1)));
            columns[5].Property = ("_batchnum");
            columns[5].IsPrimary = (false);
            columns[5].IsIdentity = (false);
            columns[5].MaxNumKey = (0);
            columns[6] = (new Meldanix.Data.ColumnDefinition("clsystemnum", (Meldanix.Data.DataType)(1)));
            columns[6].Property = ("_clsystemnum");
            columns[6].IsPrimary = (false);
            columns[6].IsIdentity = (false);
            columns[6].MaxNumKey = (0);
            columns[7] = (new Meldanix.Data.ColumnDefinition("imageoffset", (Meldanix.Data.DataType)(1)));
            columns[7].Property = ("_imageoffset");
            columns[7].IsPrimary = (false);
            columns[7].IsIdentity = (false);
            columns[7].MaxNumKey = (0);
            columns[8] = (new Meldanix.Data.ColumnDefinition("suspectreason", (Meldanix.Data.DataType)(1)));
            columns[8].Property = ("_suspectreason");
            columns[8].IsPrimary = (false);
            columns[8].IsIdentity = (false);
            columns[8].MaxNumKey = (0);
            // Index 0 is the unique index on the primary key. Index 1 is a non-unique index on
            // batchnum (columns[5]), for lookups by batch.
            var indexes = new IndexDefinition[2];
            indexes[0] = (new Meldanix.Data.IndexDefinition("classifysuspectdocs1", new ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.Index));
            indexes[0].IsUnique = (true);
            indexes[1] = (new Meldanix.Data.IndexDefinition("classifysuspectdocs2", new ColumnDefinition[] { columns[5] }, Meldanix.Data.DbSpace.Index));
            // Rows are stored in DbSpace 1 and the indexes in DbSpace.Index. The last argument is
            // the schema group for all five tables.
            return new TableDefinition("classifysuspectdocs", columns, indexes, (Meldanix.Data.DbSpace)(1), typeof(classifysuspectdocs), ("dranerel"));
        }
    }
}
