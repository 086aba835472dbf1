#pragma warning disable 219, 162

namespace FenteLor{
	using Meldanix.Data;
	using System;
    
    /// <summary>
    /// Object for table: CLASSIFYCRAWLER
    /// </summary>
    [Serializable()]
    public sealed class classifycrawler : Meldanix.Data.DataObject {
        // initialize the table definition
        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Column definitions
        /// </summary>
        public static class Columns {
            /// <summary>
            /// Column: To schedule the classification of an item.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn CLCRAWLERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("clcrawlernum", _tableDef);
            /// <summary>
            /// Column: Item number of an item to schedule for classification.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", _tableDef);
            /// <summary>
            /// Column for the full path of the file to classify. The table definition gives it a
            /// Char width of 255, so longer paths cannot be stored as they are.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn FULLFILEPATH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("fullfilepath", _tableDef);
            /// <summary>
            /// Column: Scheduled status of this item.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn STATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("status", _tableDef);
            /// <summary>
            /// Column: Document type assigned by the document classifier to the scheduled item.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn CLDOCTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("cldoctypenum", _tableDef);
            /// <summary>
            /// Column: num key of the classifysystem who submitted the Crawler
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn CLSYSTEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("clsystemnum", _tableDef);
            /// <summary>
            /// Column: Bit mask specifying which engines have already tried to classify this item.  The value is a bitmask, can be combined with the flag values in _ClassifyConstants (TOOL_TRIED
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn TOOLSTRIEDFLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("toolstriedflags", _tableDef);
            /// <summary>
            /// Column: time the crawler item was created
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn TIMESCHEDULED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("timescheduled", _tableDef);
            /// <summary>
            /// Column: Page number from which the crawler row is being scheduled
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn PAGENUMBER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("pagenumber", _tableDef);
            /// <summary>
            /// Column: Identifies which Training Set file set to use to classify the item.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn TRAININGSETNUMBER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("trainingsetnumber", _tableDef);
            /// <summary>
            /// Returns all the columns
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                        CLCRAWLERNUM, 
                        ITEMNUM, 
                        FULLFILEPATH, 
                        STATUS, 
                        CLDOCTYPENUM, 
                        CLSYSTEMNUM, 
                        TOOLSTRIEDFLAGS, 
                        TIMESCHEDULED, 
                        PAGENUMBER, 
                        TRAININGSETNUMBER});
        }
        
        /// <summary>
        /// Column names
        /// </summary>
        public static class ColumnNames {
            /// <summary>
            /// Column: To schedule the classification of an item.
            /// </summary>
            public const string CLCRAWLERNUM = "clcrawlernum";
            /// <summary>
            /// Column: Item number of an item to schedule for classification.
            /// </summary>
            public const string ITEMNUM = "itemnum";
            /// <summary>
            /// Name constant for the file path column. It must match the name passed to the column
            /// definition and to Columns.FULLFILEPATH.
            /// </summary>
            public const string FULLFILEPATH = "fullfilepath";
            /// <summary>
            /// Column: Scheduled status of this item.
            /// </summary>
            public const string STATUS = "status";
            /// <summary>
            /// Column: Document type assigned by the document classifier to the scheduled item.
            /// </summary>
            public const string CLDOCTYPENUM = "cldoctypenum";
            /// <summary>
            /// Column: num key of the classifysystem who submitted the Crawler
            /// </summary>
            public const string CLSYSTEMNUM = "clsystemnum";
            /// <summary>
            /// Column: Bit mask specifying which engines have already tried to classify this item.  The value is a bitmask, can be combined with the flag values in _ClassifyConstants (TOOL_TRIED
            /// </summary>
            public const string TOOLSTRIEDFLAGS = "toolstriedflags";
            /// <summary>
            /// Column: time the crawler item was created
            /// </summary>
            public const string TIMESCHEDULED = "timescheduled";
            /// <summary>
            /// Column: Page number from which the crawler row is being scheduled
            /// </summary>
            public const string PAGENUMBER = "pagenumber";
            /// <summary>
            /// Column: Identifies which Training Set file set to use to classify the item.
            /// </summary>
            public const string TRAININGSETNUMBER = "trainingsetnumber";
        }
        
        /// <summary>
        /// Primary key field. It stays at 0 until SetMaxnumKey fills it from the legacy key
        /// generator on insert.
        /// </summary>
        private long _clcrawlernum;
        
        private long _itemnum;
        
        /// <summary>
        /// String fields start from the shared default string rather than null, so a new row holds
        /// that default until it is set.
        /// </summary>
        private string _fullfilepath = Common.Default.ONBASE_DEFAULT_STRING;
        
        private long _status;
        
        private long _cldoctypenum;
        
        private long _clsystemnum;
        
        private long _toolstriedflags;
        
        private long _timescheduled;
        
        private long _pagenumber;
        
        private long _trainingsetnumber;
        
        /// <summary>
        /// Cached table name. It is filled on first read of TableName and never cleared.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Get the sql table definition
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            // Every instance returns the same static definition, built once when the type is first
            // used.
            return _tableDef;
        }

        /// <summary>
        /// Column: To schedule the classification of an item.
        /// </summary>
        public long clcrawlernum {
            // Returns the key. A value of 0 means no key has been assigned yet, which SetMaxnumKey
            // relies on.
            get {
                return this._clcrawlernum;
            }
            set {
                // Assigning the value it already holds does not count as a change, because the
                // setter only stores values that differ.
                this.setFieldIfDifferent<long>(ref this._clcrawlernum, value, "clcrawlernum");
            }
        }

        /// <summary>
        /// Column: Item number of an item to schedule for classification.
        /// </summary>
        public long itemnum {
            get {
                return this._itemnum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._itemnum, value, "itemnum");
            }
        }

        /// <summary>
        /// File path of the scheduled item, limited to 255 characters by the table definition.
        /// </summary>
        public string fullfilepath {
            get {
                return this._fullfilepath;
            }
            set {
                this.setFieldIfDifferent<string>(ref this._fullfilepath, value, "fullfilepath");
            }
        }

        /// <summary>
        /// Column: Scheduled status of this item.
        /// </summary>
        public long status {
            get {
                return this._status;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._status, value, "status");
            }
        }

        /// <summary>
        /// Column: Document type assigned by the document classifier to the scheduled item.
        /// </summary>
        public long cldoctypenum {
            get {
                return this._cldoctypenum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._cldoctypenum, value, "cldoctypenum");
            }
        }

        /// <summary>
        /// Column: num key of the classifysystem who submitted the Crawler
        /// </summary>
        public long clsystemnum {
            get {
                return this._clsystemnum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._clsystemnum, value, "clsystemnum");
            }
        }

        /// <summary>
        /// Column: Bit mask specifying which engines have already tried to classify this item.  The value is a bitmask, can be combined with the flag values in _ClassifyConstants (TOOL_TRIED
        /// </summary>
        public long toolstriedflags {
            get {
                return this._toolstriedflags;
            }
            set {
                // The whole mask is replaced here. To record one more engine, OR its flag into the
                // current value before assigning, or earlier flags are lost.
                this.setFieldIfDifferent<long>(ref this._toolstriedflags, value, "toolstriedflags");
            }
        }

        /// <summary>
        /// Column: time the crawler item was created
        /// </summary>
        public long timescheduled {
            get {
                return this._timescheduled;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._timescheduled, value, "timescheduled");
            }
        }

        /// <summary>
        /// Column: Page number from which the crawler row is being scheduled
        /// </summary>
        public long pagenumber {
            get {
                return this._pagenumber;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._pagenumber, value, "pagenumber");
            }
        }

        /// <summary>
        /// Column: Identifies which Training Set file set to use to classify the item.
        /// </summary>
        public long trainingsetnumber {
            get {
                return this._trainingsetnumber;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._trainingsetnumber, value, "trainingsetnumber");
            }
        }
        
        /// <summary>
        /// The name comes from the CLR type name, "classifycrawler", so renaming the class changes
        /// the value this returns.
        /// </summary>
        public static string TableName {
            get {
                // The check is not synchronized. Two threads may both assign, but they assign the
                // same string.
                if ((_tableName == null)) {
                    _tableName = typeof(classifycrawler).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Get the data object model
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The mapper binds each field by reference to its column. Every field listed in
            // Columns.All needs a line here, or that column is never read or written.
            builder.SetMapAction((objectMapper) => {
                objectMapper.MapColumn(ref this._clcrawlernum, Columns.CLCRAWLERNUM);
                objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref this._fullfilepath, Columns.FULLFILEPATH);
                objectMapper.MapColumn(ref this._status, Columns.STATUS);
                objectMapper.MapColumn(ref this._cldoctypenum, Columns.CLDOCTYPENUM);
                objectMapper.MapColumn(ref this._clsystemnum, Columns.CLSYSTEMNUM);
                objectMapper.MapColumn(ref this._toolstriedflags, Columns.TOOLSTRIEDFLAGS);
                objectMapper.MapColumn(ref this._timescheduled, Columns.TIMESCHEDULED);
                objectMapper.MapColumn(ref this._pagenumber, Columns.PAGENUMBER);
                objectMapper.MapColumn(ref this._trainingsetnumber, Columns.TRAININGSETNUMBER);});
        }

        /// <summary>
        /// This method will be called when inserting a new row. Set the max number key for primary key columns with the max number key prefix.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            // A key is generated only when none is set. A nonzero key set by the caller is kept,
            // so the caller must make sure it is unique.
            if ((clcrawlernum == 0)) {
                // The key comes from the legacy counter for ClassifyCrawlerNum, which matches
                // MaxNumKey 1106 on the primary column.
                this.clcrawlernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ClassifyCrawlerNum);
            }
        }

        /// <summary>
        /// True if non-standard key generation, i.e. non-standard num key generation or custom guid key generation.
        /// </summary>        
        public override bool UseNonStandardKeyGeneration {
            get {
                // Returning false leaves key generation to the standard path, which SetMaxnumKey
                // supplies.
                return false;
            }
        }

        /// <summary>
        /// Create an instance of TableDefinition for the classifycrawler
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef() {
            // The array size must equal the number of columns defined below. Adding a column means
            // growing it and adding a mapping and a property.
            Meldanix.Data.ColumnDefinition[] cs = new Meldanix.Data.ColumnDefinition[10];
            cs[0] = new Meldanix.Data.ColumnDefinition("clcrawlernum", Meldanix.Data.DataType.Integer);
            cs[0].Property = "_clcrawlernum";
            // clcrawlernum is the only primary column. It is not an identity column, so the
            // database does not generate it and SetMaxnumKey must.
            cs[0].IsPrimary = true;
            cs[0].IsIdentity = false;
            // A nonzero MaxNumKey marks the column as drawing keys from the legacy counter. Every
            // other column uses 0.
            cs[0].MaxNumKey = 1106;
            cs[1] = new Meldanix.Data.ColumnDefinition("itemnum", Meldanix.Data.DataType.Integer);
            cs[1].Property = "_itemnum";
            cs[1].IsPrimary = false;
            cs[1].IsIdentity = false;
            cs[1].MaxNumKey = 0;
            // Char columns carry a length. Here it is 255.
            cs[2] = new Meldanix.Data.ColumnDefinition("fullfilepath", Meldanix.Data.DataType.Char, 255L);
            cs[2].Property = "_fullfilepath";
            cs[2].IsPrimary = false;
            cs[2].IsIdentity = false;
            cs[2].MaxNumKey = 0;
            cs[3] = new Meldanix.Data.ColumnDefinition("status", Meldanix.Data.DataType.Integer);
            cs[3].Property = "_status";
            cs[3].IsPrimary = false;
            cs[3].IsIdentity = false;
            cs[3].MaxNumKey = 0;
            cs[4] = new Meldanix.Data.ColumnDefinition("cldoctypenum", Meldanix.Data.DataType.Integer);
            cs[4].Property = "_cldoctypenum";
            cs[4].IsPrimary = false;
            cs[4].IsIdentity = false;
            cs[4].MaxNumKey = 0;
            cs[5] = new Meldanix.Data.ColumnDefinition("clsystemnum", Meldanix.Data.DataType.Integer);
            cs[5].Property = "_clsystemnum";
            cs[5].IsPrimary = false;
            cs[5].IsIdentity = false;
            cs[5].MaxNumKey = 0;
            cs[6] = new Meldanix.Data.ColumnDefinition("toolstriedflags", Meldanix.Data.DataType.Integer);
            cs[6].Property = "_toolstriedflags";
            cs[6].IsPrimary = false;
            cs[6].IsIdentity = false;
            cs[6].MaxNumKey = 0;
            cs[7] = new Meldanix.Data.ColumnDefinition("timescheduled", Meldanix.Data.DataType.Integer);
            cs[7].Property = "_timescheduled";
            cs[7].IsPrimary = false;
            cs[7].IsIdentity = false;
            cs[7].MaxNumKey = 0;
            cs[8] = new Meldanix.Data.ColumnDefinition("pagenumber", Meldanix.Data.DataType.Integer);
            cs[8].Property = "_pagenumber";
            cs[8].IsPrimary = false;
            cs[8].IsIdentity = false;
            cs[8].MaxNumKey = 0;
            cs[9] = new Meldanix.Data.ColumnDefinition("trainingsetnumber", Meldanix.Data.DataType.Integer);
            cs[9].Property = "_trainingsetnumber";
            cs[9].IsPrimary = false;
            cs[9].IsIdentity = false;
            cs[9].MaxNumKey = 0;
            Meldanix.Data.IndexDefinition[] isDefs = new Meldanix.Data.IndexDefinition[1];
            // Unique index on the primary key column alone.
            isDefs[0] = new Meldanix.Data.IndexDefinition("classifycrawler1", new Meldanix.Data.ColumnDefinition[] { cs[0] }, Meldanix.Data.DbSpace.Default);
            isDefs[0].IsUnique = true;
            // Creates the table in the default space under the "dranerel" owner, bound to this type.
            return new Meldanix.Data.TableDefinition("classifycrawler", cs, isDefs, Meldanix.Data.DbSpace.Default, typeof(classifycrawler), "dranerel");
        }
    }
}
