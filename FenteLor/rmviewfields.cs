/*
 * Defines four sealed DataObject row classes, one per table, each pairing typed public properties
 * with private backing fields and a static table description built once by initTableDef. When a
 * class is first used, its static initializer builds the TableDefinition. Its nested Columns class
 * later wraps each column of that same definition into typed column objects, so _tableDef has to
 * exist before Columns is touched. InitializeColumns ties each private field by reference to its
 * Columns entry through the mapper, while property setters send writes through the inherited
 * setFieldIfDifferent with the column name. In all four tables the first column is an integer
 * primary key with a single-column index on it, no column is an identity or has a maxnum key, and
 * each class opts into non-standard key generation.
 */
namespace FenteLor {
    using System;
    using Meldanix.Data;
    using System.Data.Common;
    
    /// <summary>
    /// Row class for the rmviewfields table with seven columns: the key viewfieldid, two 255-wide
    /// character columns and four integer columns. It is sealed, so the overrides below are the
    /// final behaviour for this table.
    /// </summary>
    [Serializable()]
    public sealed class rmviewfields : DataObject {
        /// <summary>
        /// Every instance returns the same static definition built once by initTableDef, so changes
        /// to the column layout belong there and not in instance code.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        /// <summary>
        /// Primary key of the row, the first entry in initTableDef and the only column in the
        /// rmviewfields1 index. The setter, like every setter in these classes, passes the backing
        /// field by reference, the new value and the column name to the inherited
        /// setFieldIfDifferent, which decides how the field changes.
        /// </summary>
        public long viewfieldid {
            get {
                   return _viewfieldid;
             }
            set {
                setFieldIfDifferent(ref this._viewfieldid, value, "viewfieldid");
            }
        }

        /// <summary>
        /// The name string passed to setFieldIfDifferent is a plain literal that the compiler does
        /// not check. It has to match the column name in initTableDef and ColumnNames, here
        /// "changeresourceid".
        /// </summary>
        public long changeresourceid {
            get {
                   return _changeresourceid;
             }
            set {
                setFieldIfDifferent(ref this._changeresourceid, value, "changeresourceid");
            }
        }

        /// <summary>
        /// Character column declared with width 255 in initTableDef. The setter passes the string
        /// on as given, and nothing in this class checks its length against that width or rejects
        /// null.
        /// </summary>
        public string dataaddress {
            get {
                   return _dataaddress;
             }
            set {
                setFieldIfDifferent(ref this._dataaddress, value, "dataaddress");
            }
        }

        public string displayname {
            get {
                   return _displayname;
             }
            set {
                setFieldIfDifferent(ref this._displayname, value, "displayname");
            }
        }

        public long screenid {
            get {
                   return _screenid;
             }
            set {
                setFieldIfDifferent(ref this._screenid, value, "screenid");
            }
        }

        /// <summary>
        /// Stored in an Integer4 column even though the property is a long, so values outside the
        /// 32-bit range are not limited by this class itself.
        /// </summary>
        public long sequenceid {
            get {
                   return _sequenceid;
             }
            set {
                setFieldIfDifferent(ref this._sequenceid, value, "sequenceid");
            }
        }

        /// <summary>
        /// Plain integer column with no index or constraint declared here, although rmviewitem has
        /// a column with the same name.
        /// </summary>
        public long viewid {
            get {
                   return _viewid;
             }
            set {
                setFieldIfDifferent(ref this._viewid, value, "viewid");
            }
        }

        /// <summary>
        /// Backing fields for the seven columns. InitializeColumns hands them to the mapper by
        /// reference, so they have to stay fields and cannot become auto-properties.
        /// </summary>
        private long _viewfieldid;
        private long _changeresourceid;
        /// <summary>
        /// New rows start both string columns at the shared default string constant rather than
        /// null, and the integer fields start at 0.
        /// </summary>
        private string _dataaddress = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _displayname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _screenid;
        private long _sequenceid;
        private long _viewid;
        /// <summary>
        /// Cache for TableName, filled on first read. It starts null because static reference
        /// fields default to null.
        /// </summary>
        private static string _tableName;
        
        /// <summary>
        /// Built by the static initializer the first time the type is used. Columns reads this
        /// field when it initializes, and reaching an outer static field forces the outer
        /// initializer to run first, so Columns never sees it unset.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Empty constructor: a new row takes only the field initializer values, meaning 0 for
        /// numbers and the default string for text.
        /// </summary>
        public rmviewfields() {
        }
        /// <summary>
        /// Derived from the CLR type name, not from the literal in initTableDef. The first read
        /// finds null and stores "rmviewfields", and later reads return that cached string, so
        /// renaming the class would change this value without changing the table name in the
        /// definition.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(rmviewfields).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Typed handles for each column, all created against the same _tableDef. The lookup goes
        /// by the column name string, so each name has to match a ColumnDefinition name in
        /// initTableDef.
        /// </summary>
        public static class Columns {
            
            public static readonly IntegerColumn VIEWFIELDID = 
                DatabaseColumn.Create<IntegerColumn>(
                        "viewfieldid",
                        _tableDef);
            
            public static readonly IntegerColumn CHANGERESOURCEID = 
                DatabaseColumn.Create<IntegerColumn>(
                        "changeresourceid",
                        _tableDef);
            
            public static readonly CharColumn DATAADDRESS = 
                DatabaseColumn.Create<CharColumn>(
                        "dataaddress",
                        _tableDef);
            
            public static readonly CharColumn DISPLAYNAME = 
                DatabaseColumn.Create<CharColumn>(
                        "displayname",
                        _tableDef);
            
            public static readonly IntegerColumn SCREENID = 
                DatabaseColumn.Create<IntegerColumn>(
                        "screenid",
                        _tableDef);
            
            public static readonly IntegerColumn SEQUENCEID = 
                DatabaseColumn.Create<IntegerColumn>(
                        "sequenceid",
                        _tableDef);
            
            public static readonly IntegerColumn VIEWID = 
                DatabaseColumn.Create<IntegerColumn>(
                        "viewid",
                        _tableDef);
            
            /// <summary>
            /// Collects the seven columns in the same order they are declared in initTableDef, so
            /// adding a column means updating this array as well as the definition and the map
            /// action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        VIEWFIELDID, 
                        CHANGERESOURCEID, 
                        DATAADDRESS, 
                        DISPLAYNAME, 
                        SCREENID, 
                        SEQUENCEID, 
                        VIEWID});
        }
        
        /// <summary>
        /// Compile-time constants repeating the column names. Code compiled against them keeps the
        /// old string if a name changes here, and nothing ties them to initTableDef except matching
        /// text.
        /// </summary>
        public static class ColumnNames {
            
            public const string VIEWFIELDID = "viewfieldid";

            public const string CHANGERESOURCEID = "changeresourceid";

            public const string DATAADDRESS = "dataaddress";

            public const string DISPLAYNAME = "displayname";

            public const string SCREENID = "screenid";

            public const string SEQUENCEID = "sequenceid";

            public const string VIEWID = "viewid";
        }
        
        /// <summary>
        /// Registers a callback instead of mapping right away. The lambda captures this, so each
        /// call maps this instance's fields. Each MapColumn pairs a field, by reference, with its
        /// typed column, and touching Columns here is what triggers its static setup.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref this._viewfieldid, Columns.VIEWFIELDID);
                objectMapper.MapColumn(ref this._changeresourceid, Columns.CHANGERESOURCEID);
                objectMapper.MapColumn(ref this._dataaddress, Columns.DATAADDRESS);
                objectMapper.MapColumn(ref this._displayname, Columns.DISPLAYNAME);
                objectMapper.MapColumn(ref this._screenid, Columns.SCREENID);
                objectMapper.MapColumn(ref this._sequenceid, Columns.SEQUENCEID);
                objectMapper.MapColumn(ref this._viewid, Columns.VIEWID);
            });
        }

		/// <summary>
		/// Overridden as a no-op, so whatever the base class does for maxnum keys is skipped for
		/// this table.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// No maxnum key requried; using non-standard key generation
		}

		/// <summary>
		/// Reports true for every instance. This goes with the empty SetMaxnumKey and with
		/// MaxNumKey = 0 and IsIdentity = false on every column below.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => true;

		/// <summary>
		/// Builds the full table description once, during static initialization: the column list,
		/// one index and the table-level settings. It runs before any Columns field exists, so it
		/// must not read Columns.
		/// </summary>
		internal static TableDefinition initTableDef() {
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[] {
                    new ColumnDefinition("viewfieldid", DataType.Integer4) {
                            // Property names the private backing field as a string literal. The
                            // compiler does not check it against the field, so renaming
                            // _viewfieldid needs a matching change here.
                            Property = "_viewfieldid",
                            IsPrimary = true,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new ColumnDefinition("changeresourceid", DataType.Integer4) {
                            Property = "_changeresourceid",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new ColumnDefinition("dataaddress", DataType.Char, 255) {
                            Property = "_dataaddress",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new ColumnDefinition("displayname", DataType.Char, 255) {
                            Property = "_displayname",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new ColumnDefinition("screenid", DataType.Integer4) {
                            Property = "_screenid",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new ColumnDefinition("sequenceid", DataType.Integer4) {
                            Property = "_sequenceid",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new ColumnDefinition("viewid", DataType.Integer4) {
                            Property = "_viewid",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0}};
            // The index refers to columnDefinitions[0], the viewfieldid column, by position.
            // Reordering the array above would silently move the index to another column.
            IndexDefinition[] indexDefinitions = new IndexDefinition[] {
                    new IndexDefinition("rmviewfields1", new ColumnDefinition[] {
                                        columnDefinitions[0]}, DbSpace.Default) {
                            // Only this table sets IsUnique on its key index; the three other
                            // tables in this file leave it unset.
                            IsUnique = true}};
            // The table name literal, the column and index arrays, the default space, the row type
            // and a final string argument make up the definition. The type argument ties the
            // definition back to this class.
            return new TableDefinition("rmviewfields", columnDefinitions, indexDefinitions, DbSpace.Default, typeof(rmviewfields), "dranerel");
        }
    }
    
    /// <summary>
    /// Row class for the rmviewitem table with nine columns: key viewitemid, three character
    /// columns and five integer columns, laid out the same way as rmviewfields.
    /// </summary>
    [Serializable()]
    public sealed class rmviewitem : DataObject {
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        /// <summary>
        /// Primary key of the row and the only column in the rmviewitem1 index. The setter hands
        /// field, value and column name to setFieldIfDifferent, like the other setters.
        /// </summary>
        public long viewitemid {
            get {
                   return _viewitemid;
             }
            set {
                setFieldIfDifferent(ref this._viewitemid, value, "viewitemid");
            }
        }

        public string displayname {
            get {
                   return _displayname;
             }
            set {
                setFieldIfDifferent(ref this._displayname, value, "displayname");
            }
        }

        /// <summary>
        /// Integer column stored as Integer4 and held in a long. This class sets no range or
        /// meaning on the number.
        /// </summary>
        public long displaynamepos {
            get {
                   return _displaynamepos;
             }
            set {
                setFieldIfDifferent(ref this._displaynamepos, value, "displaynamepos");
            }
        }

        /// <summary>
        /// Declared 250 wide in initTableDef, while the other character columns in these tables are
        /// 255 wide.
        /// </summary>
        public string helptext {
            get {
                   return _helptext;
             }
            set {
                setFieldIfDifferent(ref this._helptext, value, "helptext");
            }
        }

        public string itemname {
            get {
                   return _itemname;
             }
            set {
                setFieldIfDifferent(ref this._itemname, value, "itemname");
            }
        }

        public long rmviewitemtype {
            get {
                   return _rmviewitemtype;
             }
            set {
                setFieldIfDifferent(ref this._rmviewitemtype, value, "rmviewitemtype");
            }
        }

        public long sequenceid {
            get {
                   return _sequenceid;
             }
            set {
                setFieldIfDifferent(ref this._sequenceid, value, "sequenceid");
            }
        }

        public long viewid {
            get {
                   return _viewid;
             }
            set {
                setFieldIfDifferent(ref this._viewid, value, "viewid");
            }
        }

        /// <summary>
        /// Integer column with no bit layout defined in this class. Any flag meanings are set by
        /// callers, not enforced here.
        /// </summary>
        public long flags {
            get {
                   return _flags;
             }
            set {
                setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }

        /// <summary>
        /// Nine backing fields, one per column, each passed by reference in InitializeColumns. The
        /// three strings start at the default string constant and the numbers start at 0.
        /// </summary>
        private long _viewitemid;
        private string _displayname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _displaynamepos;
        private string _helptext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _itemname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _rmviewitemtype;
        private long _sequenceid;
        private long _viewid;
        private long _flags;
        private static string _tableName;
        
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        public rmviewitem() {
        }
        /// <summary>
        /// Lazily cached type name: the first read stores "rmviewitem", which happens to equal the
        /// literal passed to TableDefinition.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(rmviewitem).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Column handles looked up by name in _tableDef. A name missing from initTableDef would
        /// surface when this class is first initialized, not at compile time.
        /// </summary>
        public static class Columns {
            
            public static readonly IntegerColumn VIEWITEMID = 
                DatabaseColumn.Create<IntegerColumn>(
                        "viewitemid",
                        _tableDef);
            
            public static readonly CharColumn DISPLAYNAME = 
                DatabaseColumn.Create<CharColumn>(
                        "displayname",
                        _tableDef);
            
            public static readonly IntegerColumn DISPLAYNAMEPOS = 
                DatabaseColumn.Create<IntegerColumn>(
                        "displaynamepos",
                        _tableDef);
            
            public static readonly CharColumn HELPTEXT = 
                DatabaseColumn.Create<CharColumn>(
                        "helptext",
                        _tableDef);
            
            public static readonly CharColumn ITEMNAME = 
                DatabaseColumn.Create<CharColumn>(
                        "itemname",
                        _tableDef);
            
            public static readonly IntegerColumn RMVIEWITEMTYPE = 
                DatabaseColumn.Create<IntegerColumn>(
                        "rmviewitemtype",
                        _tableDef);
            
            public static readonly IntegerColumn SEQUENCEID = 
                DatabaseColumn.Create<IntegerColumn>(
                        "sequenceid",
                        _tableDef);
            
            public static readonly IntegerColumn VIEWID = 
                DatabaseColumn.Create<IntegerColumn>(
                        "viewid",
                        _tableDef);
            
            public static readonly IntegerColumn FLAGS = 
                DatabaseColumn.Create<IntegerColumn>(
                        "flags",
                        _tableDef);
            
            /// <summary>
            /// Lists all nine columns in definition order, from VIEWITEMID through FLAGS.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        VIEWITEMID, 
                        DISPLAYNAME, 
                        DISPLAYNAMEPOS, 
                        HELPTEXT, 
                        ITEMNAME, 
                        RMVIEWITEMTYPE, 
                        SEQUENCEID, 
                        VIEWID, 
                        FLAGS});
        }
        
        /// <summary>
        /// Name constants that repeat the literals used in the Columns lookups and in initTableDef.
        /// </summary>
        public static class ColumnNames {
            
            public const string VIEWITEMID = "viewitemid";

            public const string DISPLAYNAME = "displayname";

            public const string DISPLAYNAMEPOS = "displaynamepos";

            public const string HELPTEXT = "helptext";

            public const string ITEMNAME = "itemname";

            public const string RMVIEWITEMTYPE = "rmviewitemtype";

            public const string SEQUENCEID = "sequenceid";

            public const string VIEWID = "viewid";

            public const string FLAGS = "flags";
        }
        
        /// <summary>
        /// Maps the nine fields to their columns in declaration order. A column added to
        /// initTableDef but left out here would have no field bound to it by this map action.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref this._viewitemid, Columns.VIEWITEMID);
                objectMapper.MapColumn(ref this._displayname, Columns.DISPLAYNAME);
                objectMapper.MapColumn(ref this._displaynamepos, Columns.DISPLAYNAMEPOS);
                objectMapper.MapColumn(ref this._helptext, Columns.HELPTEXT);
                objectMapper.MapColumn(ref this._itemname, Columns.ITEMNAME);
                objectMapper.MapColumn(ref this._rmviewitemtype, Columns.RMVIEWITEMTYPE);
                objectMapper.MapColumn(ref this._sequenceid, Columns.SEQUENCEID);
                objectMapper.MapColumn(ref this._viewid, Columns.VIEWID);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }

		/// <summary>
		/// No-op override, as in the other tables. Key values are not tied to a maxnum key for
		/// rmviewitem.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// No maxnum key requried; using non-standard key generation
		}

		/// <summary>
		/// True for every rmviewitem, so any branch that checks this flag takes its non-standard
		/// key path.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => true;

		/// <summary>
		/// Builds the nine-column description. Only viewitemid has IsPrimary = true, and every
		/// column has IsIdentity = false and MaxNumKey = 0.
		/// </summary>
		internal static TableDefinition initTableDef() {
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[] {
                    new ColumnDefinition("viewitemid", DataType.Integer4) {
                            // String link to the _viewitemid field, which the compiler does not
                            // check, like the other Property values.
                            Property = "_viewitemid",
                            IsPrimary = true,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new ColumnDefinition("displayname", DataType.Char, 255) {
                            Property = "_displayname",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new ColumnDefinition("displaynamepos", DataType.Integer4) {
                            Property = "_displaynamepos",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new ColumnDefinition("helptext", DataType.Char, 250) {
                            Property = "_helptext",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new ColumnDefinition("itemname", DataType.Char, 255) {
                            Property = "_itemname",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new ColumnDefinition("rmviewitemtype", DataType.Integer4) {
                            Property = "_rmviewitemtype",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new ColumnDefinition("sequenceid", DataType.Integer4) {
                            Property = "_sequenceid",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new ColumnDefinition("viewid", DataType.Integer4) {
                            Property = "_viewid",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new ColumnDefinition("flags", DataType.Integer4) {
                            Property = "_flags",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0}};
            // Single-column index on columnDefinitions[0], viewitemid. Unlike rmviewfields1, it
            // does not set IsUnique.
            IndexDefinition[] indexDefinitions = new IndexDefinition[] {
                    new IndexDefinition("rmviewitem1", new ColumnDefinition[] {
                                        columnDefinitions[0]}, DbSpace.Default)};
            // Passes the same table-level arguments as the other classes, with "rmviewitem" as the
            // table name and this class as the row type.
            return new TableDefinition("rmviewitem", columnDefinitions, indexDefinitions, DbSpace.Default, typeof(rmviewitem), "dranerel");
        }
    }
    
    /// <summary>
    /// Row class for rmviewitemattribute with five columns: key viewitemattrid, one 255-wide
    /// character column and three more integer columns.
    /// </summary>
    [Serializable()]
    public sealed class rmviewitemattribute : DataObject {
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        /// <summary>
        /// Primary key and the only indexed column of this table. The setter goes through
        /// setFieldIfDifferent with the literal column name.
        /// </summary>
        public long viewitemattrid {
            get {
                   return _viewitemattrid;
             }
            set {
                setFieldIfDifferent(ref this._viewitemattrid, value, "viewitemattrid");
            }
        }

        public string dataaddress {
            get {
                   return _dataaddress;
             }
            set {
                setFieldIfDifferent(ref this._dataaddress, value, "dataaddress");
            }
        }

        /// <summary>
        /// Integer column with no index or constraint declared here, so this class does not check
        /// that the number refers to an existing row elsewhere.
        /// </summary>
        public long lookupfilterid {
            get {
                   return _lookupfilterid;
             }
            set {
                setFieldIfDifferent(ref this._lookupfilterid, value, "lookupfilterid");
            }
        }

        /// <summary>
        /// Holds a value with the same column name as the rmviewitem key. No foreign key or index
        /// on it is declared in this definition, so lookups by it are not backed by an index here.
        /// </summary>
        public long viewitemid {
            get {
                   return _viewitemid;
             }
            set {
                setFieldIfDifferent(ref this._viewitemid, value, "viewitemid");
            }
        }

        public long flags {
            get {
                   return _flags;
             }
            set {
                setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }

        /// <summary>
        /// Five backing fields passed by reference in InitializeColumns. Only _dataaddress has an
        /// explicit initializer; the rest start at 0.
        /// </summary>
        private long _viewitemattrid;
        private string _dataaddress = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _lookupfilterid;
        private long _viewitemid;
        private long _flags;
        private static string _tableName;
        
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        public rmviewitemattribute() {
        }
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(rmviewitemattribute).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Typed handles for the five columns, each resolved by name against this class's own
        /// _tableDef, not against another table's definition with the same column names.
        /// </summary>
        public static class Columns {
            
            public static readonly IntegerColumn VIEWITEMATTRID = 
                DatabaseColumn.Create<IntegerColumn>(
                        "viewitemattrid",
                        _tableDef);
            
            public static readonly CharColumn DATAADDRESS = 
                DatabaseColumn.Create<CharColumn>(
                        "dataaddress",
                        _tableDef);
            
            public static readonly IntegerColumn LOOKUPFILTERID = 
                DatabaseColumn.Create<IntegerColumn>(
                        "lookupfilterid",
                        _tableDef);
            
            public static readonly IntegerColumn VIEWITEMID = 
                DatabaseColumn.Create<IntegerColumn>(
                        "viewitemid",
                        _tableDef);
            
            public static readonly IntegerColumn FLAGS = 
                DatabaseColumn.Create<IntegerColumn>(
                        "flags",
                        _tableDef);
            
            /// <summary>
            /// The five columns in definition order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        VIEWITEMATTRID, 
                        DATAADDRESS, 
                        LOOKUPFILTERID, 
                        VIEWITEMID, 
                        FLAGS});
        }
        
        /// <summary>
        /// Compile-time copies of the five column names.
        /// </summary>
        public static class ColumnNames {
            
            public const string VIEWITEMATTRID = "viewitemattrid";

            public const string DATAADDRESS = "dataaddress";

            public const string LOOKUPFILTERID = "lookupfilterid";

            public const string VIEWITEMID = "viewitemid";

            public const string FLAGS = "flags";
        }
        
        /// <summary>
        /// Binds the five fields to their columns through the captured instance, in the same order
        /// as All.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref this._viewitemattrid, Columns.VIEWITEMATTRID);
                objectMapper.MapColumn(ref this._dataaddress, Columns.DATAADDRESS);
                objectMapper.MapColumn(ref this._lookupfilterid, Columns.LOOKUPFILTERID);
                objectMapper.MapColumn(ref this._viewitemid, Columns.VIEWITEMID);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }

		/// <summary>
		/// Empty override, so no maxnum key is set up for this table.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// No maxnum key requried; using non-standard key generation
		}

		/// <summary>
		/// Always true for this type, consistent with the five columns all having MaxNumKey = 0.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => true;

		/// <summary>
		/// Builds the five-column description used by every instance and by Columns.
		/// </summary>
		internal static TableDefinition initTableDef() {
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[] {
                    new ColumnDefinition("viewitemattrid", DataType.Integer4) {
                            // Backing field name as a string literal; it has to match
                            // _viewitemattrid exactly.
                            Property = "_viewitemattrid",
                            IsPrimary = true,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new ColumnDefinition("dataaddress", DataType.Char, 255) {
                            Property = "_dataaddress",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new ColumnDefinition("lookupfilterid", DataType.Integer4) {
                            Property = "_lookupfilterid",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new ColumnDefinition("viewitemid", DataType.Integer4) {
                            Property = "_viewitemid",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new ColumnDefinition("flags", DataType.Integer4) {
                            Property = "_flags",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0}};
            // Index on the first column only, viewitemattrid, without IsUnique.
            IndexDefinition[] indexDefinitions = new IndexDefinition[] {
                    new IndexDefinition("rmviewitemattribute1", new ColumnDefinition[] {
                                        columnDefinitions[0]}, DbSpace.Default)};
            // Ties the "rmviewitemattribute" table name and its definitions to this row type.
            return new TableDefinition("rmviewitemattribute", columnDefinitions, indexDefinitions, DbSpace.Default, typeof(rmviewitemattribute), "dranerel");
        }
    }
    
    /// <summary>
    /// Row class for rmviewitembutton, whose five columns are all integers: key viewitembuttonid
    /// plus four reference or mode values.
    /// </summary>
    [Serializable()]
    public sealed class rmviewitembutton : DataObject {
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        /// <summary>
        /// Primary key and the only indexed column of this table.
        /// </summary>
        public long viewitembuttonid {
            get {
                   return _viewitembuttonid;
             }
            set {
                setFieldIfDifferent(ref this._viewitembuttonid, value, "viewitembuttonid");
            }
        }

        /// <summary>
        /// Integer column held in a long and stored as Integer4, with no range checks in this
        /// class.
        /// </summary>
        public long actionid {
            get {
                   return _actionid;
             }
            set {
                setFieldIfDifferent(ref this._actionid, value, "actionid");
            }
        }

        /// <summary>
        /// Integer mode value. This class defines no set of allowed numbers, so any long passes
        /// through the setter.
        /// </summary>
        public long buttonmode {
            get {
                   return _buttonmode;
             }
            set {
                setFieldIfDifferent(ref this._buttonmode, value, "buttonmode");
            }
        }

        /// <summary>
        /// Integer column with no index declared on it in initTableDef.
        /// </summary>
        public long scriptid {
            get {
                   return _scriptid;
             }
            set {
                setFieldIfDifferent(ref this._scriptid, value, "scriptid");
            }
        }

        /// <summary>
        /// Carries a value with the same column name as the rmviewitem key. Nothing in this
        /// definition enforces that link.
        /// </summary>
        public long viewitemid {
            get {
                   return _viewitemid;
             }
            set {
                setFieldIfDifferent(ref this._viewitemid, value, "viewitemid");
            }
        }

        /// <summary>
        /// Five long backing fields, all starting at 0, since this table has no string columns and
        /// so no default string.
        /// </summary>
        private long _viewitembuttonid;
        private long _actionid;
        private long _buttonmode;
        private long _scriptid;
        private long _viewitemid;
        private static string _tableName;
        
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        public rmviewitembutton() {
        }
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(rmviewitembutton).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Integer column handles for all five columns, created against this class's _tableDef once
        /// the outer type is initialized.
        /// </summary>
        public static class Columns {
            
            public static readonly IntegerColumn VIEWITEMBUTTONID = 
                DatabaseColumn.Create<IntegerColumn>(
                        "viewitembuttonid",
                        _tableDef);
            
            public static readonly IntegerColumn ACTIONID = 
                DatabaseColumn.Create<IntegerColumn>(
                        "actionid",
                        _tableDef);
            
            public static readonly IntegerColumn BUTTONMODE = 
                DatabaseColumn.Create<IntegerColumn>(
                        "buttonmode",
                        _tableDef);
            
            public static readonly IntegerColumn SCRIPTID = 
                DatabaseColumn.Create<IntegerColumn>(
                        "scriptid",
                        _tableDef);
            
            public static readonly IntegerColumn VIEWITEMID = 
                DatabaseColumn.Create<IntegerColumn>(
                        "viewitemid",
                        _tableDef);
            
            /// <summary>
            /// The five columns in definition order, starting with the key.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        VIEWITEMBUTTONID, 
                        ACTIONID, 
                        BUTTONMODE, 
                        SCRIPTID, 
                        VIEWITEMID});
        }
        
        /// <summary>
        /// Name constants that repeat the literals in initTableDef.
        /// </summary>
        public static class ColumnNames {
            
            public const string VIEWITEMBUTTONID = "viewitembuttonid";

            public const string ACTIONID = "actionid";

            public const string BUTTONMODE = "buttonmode";

            public const string SCRIPTID = "scriptid";

            public const string VIEWITEMID = "viewitemid";
        }
        
        /// <summary>
        /// Maps the five fields by reference through the captured instance. Every entry uses
        /// MapColumn with a long field, because the table has no character columns.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref this._viewitembuttonid, Columns.VIEWITEMBUTTONID);
                objectMapper.MapColumn(ref this._actionid, Columns.ACTIONID);
                objectMapper.MapColumn(ref this._buttonmode, Columns.BUTTONMODE);
                objectMapper.MapColumn(ref this._scriptid, Columns.SCRIPTID);
                objectMapper.MapColumn(ref this._viewitemid, Columns.VIEWITEMID);
            });
        }

		/// <summary>
		/// No-op, matching the other three tables.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// No maxnum key requried; using non-standard key generation
		}

		/// <summary>
		/// True for every rmviewitembutton, consistent with MaxNumKey = 0 and IsIdentity = false on
		/// all its columns.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => true;

		/// <summary>
		/// Builds the five-column integer-only description once, during static initialization.
		/// </summary>
		internal static TableDefinition initTableDef() {
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[] {
                    new ColumnDefinition("viewitembuttonid", DataType.Integer4) {
                            // String link to the _viewitembuttonid field, which has to be kept in
                            // step when renaming it.
                            Property = "_viewitembuttonid",
                            IsPrimary = true,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new ColumnDefinition("actionid", DataType.Integer4) {
                            Property = "_actionid",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new ColumnDefinition("buttonmode", DataType.Integer4) {
                            Property = "_buttonmode",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new ColumnDefinition("scriptid", DataType.Integer4) {
                            Property = "_scriptid",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new ColumnDefinition("viewitemid", DataType.Integer4) {
                            Property = "_viewitemid",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0}};
            // Index on columnDefinitions[0], viewitembuttonid, without IsUnique, like rmviewitem1
            // and rmviewitemattribute1.
            IndexDefinition[] indexDefinitions = new IndexDefinition[] {
                    new IndexDefinition("rmviewitembutton1", new ColumnDefinition[] {
                                        columnDefinitions[0]}, DbSpace.Default)};
            // Completes the definition with the "rmviewitembutton" table name and this class as
            // the row type.
            return new TableDefinition("rmviewitembutton", columnDefinitions, indexDefinitions, DbSpace.Default, typeof(rmviewitembutton), "dranerel");
        }
    }
}
