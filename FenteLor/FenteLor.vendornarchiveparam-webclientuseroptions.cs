/*
 * Defines four serializable record classes, each mapping the rows of one database table onto
 * private fields through the DataObject base class. Each class builds its TableDefinition once, in
 * static initialization, through initTableDef. Its nested Columns class creates typed column
 * handles against that definition, and InitializeColumns registers a map action that binds each
 * field by reference to its handle. Property setters send writes through setFieldIfDifferent with
 * the column name instead of assigning directly. Three classes share a vendornarchivenum column
 * and define no index, while the user-options class defines one index on usernum.
 */
namespace FenteLor {
    using System;
    using Meldanix.Data;
    
    
    /// <summary>
    /// Holds one named setting for a vendornarchivenum: a settingname/settingvalue pair plus flags
    /// and a type code. It is the only class here whose definition marks primary key columns, and
    /// it marks two, so a row is identified by vendornarchivenum together with settingname.
    /// </summary>
    [Serializable()]
    public sealed class vendornarchiveparam : DataObject {
        /// <summary>
        /// Typed column handles that name this table's columns in queries and in the map action.
        /// Each handle is created against _tableDef, so the first read of any of them forces the
        /// outer class's static initialization.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn VENDORNARCHIVENUM = DatabaseColumn.Create<IntegerColumn>("vendornarchivenum", _tableDef);
            
            public static readonly CharColumn SETTINGNAME = DatabaseColumn.Create<CharColumn>("settingname", _tableDef);
            
            public static readonly CharColumn SETTINGVALUE = DatabaseColumn.Create<CharColumn>("settingvalue", _tableDef);
            
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            
            public static readonly IntegerColumn VENDORNARCHPARAMTYPE = DatabaseColumn.Create<IntegerColumn>("vendornarchparamtype", _tableDef);
            
            /// <summary>
            /// All lists the five columns in the same order as the ColumnDefinition array in
            /// initTableDef and the map action in InitializeColumns. Adding a column means updating
            /// all three places as well as ColumnNames.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(VENDORNARCHIVENUM, SETTINGNAME, SETTINGVALUE, FLAGS, VENDORNARCHPARAMTYPE);
        }
        
        /// <summary>
        /// Plain string constants with the same names as the Columns handles, usable where a
        /// compile-time constant is required, such as attribute arguments or switch labels. They
        /// are separate literals, so a column rename must also be made here.
        /// </summary>
        public static class ColumnNames {
            public const string VENDORNARCHIVENUM = "vendornarchivenum";
            public const string SETTINGNAME = "settingname";
            public const string SETTINGVALUE = "settingvalue";
            public const string FLAGS = "flags";
            public const string VENDORNARCHPARAMTYPE = "vendornarchparamtype";
        }
        
		/// <summary>
		/// Built once per type by initTableDef during static initialization. initTableDef uses only
		/// ColumnDefinition literals and never touches Columns. If it did, Columns would be
		/// initialized while this field is still null, and its handles would be created against
		/// null.
		/// </summary>
		[NonSerializedAttribute()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// The backing fields are long although the columns are declared DataType.Integer. The map
        /// action binds these fields directly by reference, not the public properties.
        /// </summary>
        private long _vendornarchivenum;
        /// <summary>
        /// The strings start at the shared default string constant rather than null, so a new
        /// object reports that value until it is set or mapped from a row.
        /// </summary>
        private string _settingname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _settingvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private long _vendornarchparamtype;

        /// <summary>
        /// The base class reaches the table layout through this override. It returns the shared
        /// static definition, so every instance of the class sees the same object.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
           return _tableDef;
        }
        
        public long vendornarchivenum {
            get {
                return this._vendornarchivenum;
            }
            // The setter passes the column name as a string to setFieldIfDifferent, spelled the
            // same as in initTableDef and ColumnNames. It does not use the Columns handle, so a
            // rename must change this string as well.
            set {
                this.setFieldIfDifferent(ref this._vendornarchivenum, value, "vendornarchivenum");
            }
        }
        
        public string settingname {
            get {
                return this._settingname;
            }
            set {
                // settingname forms the primary key together with vendornarchivenum, and the
                // definition sizes it as Char of 50 characters, against 255 for settingvalue.
                this.setFieldIfDifferent(ref this._settingname, value, "settingname");
            }
        }
        
        public string settingvalue {
            get {
                return this._settingvalue;
            }
            set {
                this.setFieldIfDifferent(ref this._settingvalue, value, "settingvalue");
            }
        }
        
        public long flags {
            get {
                return this._flags;
            }
            set {
                this.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }
        
        public long vendornarchparamtype {
            get {
                return this._vendornarchparamtype;
            }
            set {
                this.setFieldIfDifferent(ref this._vendornarchparamtype, value, "vendornarchparamtype");
            }
        }

	    private static string _tableName;

        /// <summary>
        /// Lazily caches typeof(...).Name, which yields "vendornarchiveparam", the same text passed
        /// as the table name to TableDefinition. There is no lock, so concurrent first reads may
        /// each compute and store the same string.
        /// </summary>
        public static string TableName {
		    get {
				if( _tableName == null ) {
					_tableName = typeof( vendornarchiveparam ).Name;
			    }
				return _tableName;
			}
	    }

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
			// The map action receives an object mapper and binds each private field by ref to its
			// column handle. Values moved by the mapper therefore go through the fields, not
			// through the property setters and their setFieldIfDifferent calls.
			builder.SetMapAction((objectMapper) =>  {
          objectMapper.MapColumn(ref this._vendornarchivenum, Columns.VENDORNARCHIVENUM);
          objectMapper.MapColumn(ref this._settingname, Columns.SETTINGNAME);
          objectMapper.MapColumn(ref this._settingvalue, Columns.SETTINGVALUE);
          objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
          objectMapper.MapColumn(ref this._vendornarchparamtype, Columns.VENDORNARCHPARAMTYPE);
			});
        }

        /// <summary>
        /// Empty for this table. Every column is defined with MaxNumKey = 0 and IsIdentity = false,
        /// and UseNonStandardKeyGeneration returns false, so nothing in this class produces a key
        /// value.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
  }

     public override bool UseNonStandardKeyGeneration {
        get {
					return false;
        }
     }
        

        /// <summary>
        /// Builds the table layout from five ColumnDefinitions. Each ties a database column name,
        /// type and size to a backing field through Property, which holds the private field's name
        /// as a string (for example "_settingvalue"), not the public property's name.
        /// </summary>
        internal static TableDefinition initTableDef() {
            // The Property strings must match the private field names exactly. They are plain
            // strings, so the compiler does not check them when a field is renamed.
            ColumnDefinition[] columns = new ColumnDefinition[] {
                        new ColumnDefinition("vendornarchivenum", DataType.Integer) { Property = "_vendornarchivenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("settingname", DataType.Char, 50) { Property = "_settingname", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("settingvalue", DataType.Char, 255) { Property = "_settingvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("vendornarchparamtype", DataType.Integer) { Property = "_vendornarchparamtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                    };
            // This table has no secondary index and lives in DbSpace8. "dranerel" is passed as the last
            // argument, and all four tables pass the same value.
            return new TableDefinition(
                "vendornarchiveparam",
                columns,
                new IndexDefinition[] {
                    },
                Meldanix.Data.DbSpace.DbSpace8,
                typeof(FenteLor.vendornarchiveparam),
                "dranerel");
        }
    }
    
    /// <summary>
    /// Stores a template URL for a vendornarchivenum, together with flags. No column is marked
    /// primary, so the definition gives rows no key, and nothing in this class stops two rows from
    /// sharing a vendornarchivenum.
    /// </summary>
    [Serializable()]
    public sealed class vendornarchivesrctmpl : DataObject {
        /// <summary>
        /// Same handle pattern as in the other classes: each handle is created against _tableDef,
        /// so the first use forces initTableDef to run.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn VENDORNARCHIVENUM = DatabaseColumn.Create<IntegerColumn>("vendornarchivenum", _tableDef);
            
            public static readonly VarcharColumn TEMPLATEURL = DatabaseColumn.Create<VarcharColumn>("templateurl", _tableDef);
            
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            
            public static readonly AllColumns All = DatabaseColumn.Create(VENDORNARCHIVENUM, TEMPLATEURL, FLAGS);
        }
        
        public static class ColumnNames {
            public const string VENDORNARCHIVENUM = "vendornarchivenum";
            public const string TEMPLATEURL = "templateurl";
            public const string FLAGS = "flags";
        }
        
		[NonSerializedAttribute()]
        private static TableDefinition _tableDef = initTableDef();

        private long _vendornarchivenum;
        /// <summary>
        /// templateurl starts at the shared default string rather than null. Its column is Varchar
        /// of 64000, unlike the fixed-length Char columns of vendornarchiveparam.
        /// </summary>
        private string _templateurl = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
           return _tableDef;
        }
        
        public long vendornarchivenum {
            get {
                return this._vendornarchivenum;
            }
            set {
                this.setFieldIfDifferent(ref this._vendornarchivenum, value, "vendornarchivenum");
            }
        }
        
        public string templateurl {
            get {
                return this._templateurl;
            }
            set {
                this.setFieldIfDifferent(ref this._templateurl, value, "templateurl");
            }
        }
        
        public long flags {
            get {
                return this._flags;
            }
            set {
                this.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }

	    private static string _tableName;

        /// <summary>
        /// Lazily caches "vendornarchivesrctmpl", which matches the table name given to
        /// TableDefinition. The typeof argument must name this class, or the property would report
        /// another class's name.
        /// </summary>
        public static string TableName {
		    get {
				if( _tableName == null ) {
					_tableName = typeof( vendornarchivesrctmpl ).Name;
			    }
				return _tableName;
			}
	    }

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
			// Binds three fields in the same order as Columns.All and the definition array.
			builder.SetMapAction((objectMapper) =>  {
          objectMapper.MapColumn(ref this._vendornarchivenum, Columns.VENDORNARCHIVENUM);
          objectMapper.MapColumn(ref this._templateurl, Columns.TEMPLATEURL);
          objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
			});
        }

        /// <summary>
        /// Empty, as in the other classes, because all three columns have MaxNumKey = 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
  }

     public override bool UseNonStandardKeyGeneration {
        get {
					return false;
        }
     }
        

        /// <summary>
        /// Defines three columns, none primary or identity. This layout and the one for
        /// vendornarchivetemplate differ only by encryptiontype, which only the latter has.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] columns = new ColumnDefinition[] {
                        new ColumnDefinition("vendornarchivenum", DataType.Integer) { Property = "_vendornarchivenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("templateurl", DataType.Varchar, 64000) { Property = "_templateurl", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                    };
            // The index array is empty, so this definition gives lookups by vendornarchivenum no
            // index.
            return new TableDefinition(
                "vendornarchivesrctmpl",
                columns,
                new IndexDefinition[] {
                    },
                Meldanix.Data.DbSpace.DbSpace8,
                typeof(FenteLor.vendornarchivesrctmpl),
                "dranerel");
        }
    }
    
    /// <summary>
    /// Stores a template URL with an encryptiontype code and flags for each vendornarchivenum. Like
    /// vendornarchivesrctmpl, it marks no primary key and defines no index.
    /// </summary>
    [Serializable()]
    public sealed class vendornarchivetemplate : DataObject {
        public static class Columns {
            public static readonly IntegerColumn VENDORNARCHIVENUM = DatabaseColumn.Create<IntegerColumn>("vendornarchivenum", _tableDef);
            
            public static readonly VarcharColumn TEMPLATEURL = DatabaseColumn.Create<VarcharColumn>("templateurl", _tableDef);
            
            public static readonly IntegerColumn ENCRYPTIONTYPE = DatabaseColumn.Create<IntegerColumn>("encryptiontype", _tableDef);
            
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            
            public static readonly AllColumns All = DatabaseColumn.Create(VENDORNARCHIVENUM, TEMPLATEURL, ENCRYPTIONTYPE, FLAGS);
        }
        
        public static class ColumnNames {
            public const string VENDORNARCHIVENUM = "vendornarchivenum";
            public const string TEMPLATEURL = "templateurl";
            public const string ENCRYPTIONTYPE = "encryptiontype";
            public const string FLAGS = "flags";
        }
        
		[NonSerializedAttribute()]
        private static TableDefinition _tableDef = initTableDef();

        private long _vendornarchivenum;
        private string _templateurl = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// encryptiontype is an integer code stored as long. No values for it are defined in this
        /// class.
        /// </summary>
        private long _encryptiontype;
        private long _flags;

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
           return _tableDef;
        }
        
        public long vendornarchivenum {
            get {
                return this._vendornarchivenum;
            }
            set {
                this.setFieldIfDifferent(ref this._vendornarchivenum, value, "vendornarchivenum");
            }
        }
        
        public string templateurl {
            get {
                return this._templateurl;
            }
            set {
                this.setFieldIfDifferent(ref this._templateurl, value, "templateurl");
            }
        }
        
        public long encryptiontype {
            get {
                return this._encryptiontype;
            }
            set {
                this.setFieldIfDifferent(ref this._encryptiontype, value, "encryptiontype");
            }
        }
        
        public long flags {
            get {
                return this._flags;
            }
            set {
                this.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }

	    private static string _tableName;

        public static string TableName {
		    get {
				if( _tableName == null ) {
					_tableName = typeof( vendornarchivetemplate ).Name;
			    }
				return _tableName;
			}
	    }

        /// <summary>
        /// Binds four fields by ref. The lambda captures this, so the map action works on the
        /// instance that registered it.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
			builder.SetMapAction((objectMapper) =>  {
          objectMapper.MapColumn(ref this._vendornarchivenum, Columns.VENDORNARCHIVENUM);
          objectMapper.MapColumn(ref this._templateurl, Columns.TEMPLATEURL);
          objectMapper.MapColumn(ref this._encryptiontype, Columns.ENCRYPTIONTYPE);
          objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
			});
        }

        public override void SetMaxnumKey(string dataSourceName) {
  }

     public override bool UseNonStandardKeyGeneration {
        get {
					return false;
        }
     }
        

        /// <summary>
        /// The ColumnDefinition array, Columns.All and the map action all follow the same order:
        /// vendornarchivenum, templateurl, encryptiontype, flags.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] columns = new ColumnDefinition[] {
                        new ColumnDefinition("vendornarchivenum", DataType.Integer) { Property = "_vendornarchivenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("templateurl", DataType.Varchar, 64000) { Property = "_templateurl", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("encryptiontype", DataType.Integer) { Property = "_encryptiontype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                    };
            return new TableDefinition(
                "vendornarchivetemplate",
                columns,
                new IndexDefinition[] {
                    },
                Meldanix.Data.DbSpace.DbSpace8,
                typeof(FenteLor.vendornarchivetemplate),
                "dranerel");
        }
    }
    
    /// <summary>
    /// Holds web client layout options for a user: one usernum plus eleven integer settings whose
    /// names cover tabs, panels, filters and view modes. Unlike the other three classes, it is
    /// placed in DbSpace1 and defines an index on usernum.
    /// </summary>
    [Serializable()]
    public sealed class webclientuseroptions : DataObject {
        public static class Columns {
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            
            public static readonly IntegerColumn TABORIENTATION = DatabaseColumn.Create<IntegerColumn>("taborientation", _tableDef);
            
            public static readonly IntegerColumn TABSCOLLAPSED = DatabaseColumn.Create<IntegerColumn>("tabscollapsed", _tableDef);
            
            public static readonly IntegerColumn CONTEXTPANELWIDTH = DatabaseColumn.Create<IntegerColumn>("contextpanelwidth", _tableDef);
            
            public static readonly IntegerColumn BANNERCOLLAPSED = DatabaseColumn.Create<IntegerColumn>("bannercollapsed", _tableDef);
            
            public static readonly IntegerColumn FILTERHEIGHT = DatabaseColumn.Create<IntegerColumn>("filterheight", _tableDef);
            
            public static readonly IntegerColumn FILTERSCOLLAPSED = DatabaseColumn.Create<IntegerColumn>("filterscollapsed", _tableDef);
            
            public static readonly IntegerColumn DOCUMENTVIEW = DatabaseColumn.Create<IntegerColumn>("documentview", _tableDef);
            
            public static readonly IntegerColumn DEFAULTMODE = DatabaseColumn.Create<IntegerColumn>("defaultmode", _tableDef);
            
            public static readonly IntegerColumn PERSONALIZENEWTAB = DatabaseColumn.Create<IntegerColumn>("personalizenewtab", _tableDef);
            
            public static readonly IntegerColumn DOCUMENTLISTHEIGHT = DatabaseColumn.Create<IntegerColumn>("documentlistheight", _tableDef);
            
            public static readonly IntegerColumn EXPANDEDMODE = DatabaseColumn.Create<IntegerColumn>("expandedmode", _tableDef);
            
            /// <summary>
            /// Lists twelve columns in the order of the definition array. usernum comes first
            /// there, and that position decides which column the index in initTableDef covers.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(USERNUM, TABORIENTATION, TABSCOLLAPSED, CONTEXTPANELWIDTH, BANNERCOLLAPSED, FILTERHEIGHT, FILTERSCOLLAPSED, DOCUMENTVIEW, DEFAULTMODE, PERSONALIZENEWTAB, DOCUMENTLISTHEIGHT, EXPANDEDMODE);
        }
        
        public static class ColumnNames {
            public const string USERNUM = "usernum";
            public const string TABORIENTATION = "taborientation";
            public const string TABSCOLLAPSED = "tabscollapsed";
            public const string CONTEXTPANELWIDTH = "contextpanelwidth";
            public const string BANNERCOLLAPSED = "bannercollapsed";
            public const string FILTERHEIGHT = "filterheight";
            public const string FILTERSCOLLAPSED = "filterscollapsed";
            public const string DOCUMENTVIEW = "documentview";
            public const string DEFAULTMODE = "defaultmode";
            public const string PERSONALIZENEWTAB = "personalizenewtab";
            public const string DOCUMENTLISTHEIGHT = "documentlistheight";
            public const string EXPANDEDMODE = "expandedmode";
        }
        
		[NonSerializedAttribute()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// usernum carries no primary flag in the definition. The only tie between rows and users
        /// given here is this column and its index.
        /// </summary>
        private long _usernum;
        private long _taborientation;
        /// <summary>
        /// The collapsed settings (tabscollapsed, bannercollapsed, filterscollapsed) are stored as
        /// long rather than bool, so callers read and compare them as numbers.
        /// </summary>
        private long _tabscollapsed;
        /// <summary>
        /// The width and height settings (contextpanelwidth, filterheight, documentlistheight) are
        /// plain longs with no range check in this class, so zero and negative values pass through
        /// these properties unchanged.
        /// </summary>
        private long _contextpanelwidth;
        private long _bannercollapsed;
        private long _filterheight;
        private long _filterscollapsed;
        private long _documentview;
        private long _defaultmode;
        private long _personalizenewtab;
        private long _documentlistheight;
        private long _expandedmode;

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
           return _tableDef;
        }
        
        public long usernum {
            get {
                return this._usernum;
            }
            set {
                this.setFieldIfDifferent(ref this._usernum, value, "usernum");
            }
        }
        
        public long taborientation {
            get {
                return this._taborientation;
            }
            set {
                this.setFieldIfDifferent(ref this._taborientation, value, "taborientation");
            }
        }
        
        public long tabscollapsed {
            get {
                return this._tabscollapsed;
            }
            set {
                this.setFieldIfDifferent(ref this._tabscollapsed, value, "tabscollapsed");
            }
        }
        
        public long contextpanelwidth {
            get {
                return this._contextpanelwidth;
            }
            set {
                this.setFieldIfDifferent(ref this._contextpanelwidth, value, "contextpanelwidth");
            }
        }
        
        public long bannercollapsed {
            get {
                return this._bannercollapsed;
            }
            set {
                this.setFieldIfDifferent(ref this._bannercollapsed, value, "bannercollapsed");
            }
        }
        
        public long filterheight {
            get {
                return this._filterheight;
            }
            set {
                this.setFieldIfDifferent(ref this._filterheight, value, "filterheight");
            }
        }
        
        public long filterscollapsed {
            get {
                return this._filterscollapsed;
            }
            set {
                this.setFieldIfDifferent(ref this._filterscollapsed, value, "filterscollapsed");
            }
        }
        
        public long documentview {
            get {
                return this._documentview;
            }
            set {
                this.setFieldIfDifferent(ref this._documentview, value, "documentview");
            }
        }
        
        public long defaultmode {
            get {
                return this._defaultmode;
            }
            set {
                this.setFieldIfDifferent(ref this._defaultmode, value, "defaultmode");
            }
        }
        
        public long personalizenewtab {
            get {
                return this._personalizenewtab;
            }
            set {
                this.setFieldIfDifferent(ref this._personalizenewtab, value, "personalizenewtab");
            }
        }
        
        public long documentlistheight {
            get {
                return this._documentlistheight;
            }
            set {
                this.setFieldIfDifferent(ref this._documentlistheight, value, "documentlistheight");
            }
        }
        
        public long expandedmode {
            get {
                return this._expandedmode;
            }
            set {
                this.setFieldIfDifferent(ref this._expandedmode, value, "expandedmode");
            }
        }

	    private static string _tableName;

        /// <summary>
        /// Lazily caches "webclientuseroptions", the same text passed to TableDefinition in
        /// initTableDef.
        /// </summary>
        public static string TableName {
		    get {
				if( _tableName == null ) {
					_tableName = typeof( webclientuseroptions ).Name;
			    }
				return _tableName;
			}
	    }

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
			// Each field of the class appears here exactly once, paired with the Columns handle of
			// the same name, in definition order.
			builder.SetMapAction((objectMapper) =>  {
          objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
          objectMapper.MapColumn(ref this._taborientation, Columns.TABORIENTATION);
          objectMapper.MapColumn(ref this._tabscollapsed, Columns.TABSCOLLAPSED);
          objectMapper.MapColumn(ref this._contextpanelwidth, Columns.CONTEXTPANELWIDTH);
          objectMapper.MapColumn(ref this._bannercollapsed, Columns.BANNERCOLLAPSED);
          objectMapper.MapColumn(ref this._filterheight, Columns.FILTERHEIGHT);
          objectMapper.MapColumn(ref this._filterscollapsed, Columns.FILTERSCOLLAPSED);
          objectMapper.MapColumn(ref this._documentview, Columns.DOCUMENTVIEW);
          objectMapper.MapColumn(ref this._defaultmode, Columns.DEFAULTMODE);
          objectMapper.MapColumn(ref this._personalizenewtab, Columns.PERSONALIZENEWTAB);
          objectMapper.MapColumn(ref this._documentlistheight, Columns.DOCUMENTLISTHEIGHT);
          objectMapper.MapColumn(ref this._expandedmode, Columns.EXPANDEDMODE);
			});
        }

        /// <summary>
        /// Empty like the others. This class assigns no usernum itself; the value comes from the
        /// setter or from a mapped row.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
  }

     public override bool UseNonStandardKeyGeneration {
        get {
					return false;
        }
     }
        

        /// <summary>
        /// Builds twelve Integer columns, none of them primary or identity.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] columns = new ColumnDefinition[] {
                        new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("taborientation", DataType.Integer) { Property = "_taborientation", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("tabscollapsed", DataType.Integer) { Property = "_tabscollapsed", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("contextpanelwidth", DataType.Integer) { Property = "_contextpanelwidth", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("bannercollapsed", DataType.Integer) { Property = "_bannercollapsed", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("filterheight", DataType.Integer) { Property = "_filterheight", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("filterscollapsed", DataType.Integer) { Property = "_filterscollapsed", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("documentview", DataType.Integer) { Property = "_documentview", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("defaultmode", DataType.Integer) { Property = "_defaultmode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("personalizenewtab", DataType.Integer) { Property = "_personalizenewtab", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("documentlistheight", DataType.Integer) { Property = "_documentlistheight", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("expandedmode", DataType.Integer) { Property = "_expandedmode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                    };
            // The single index "webclientuseroptions1" covers columns[0] and is placed in
            // DbSpace1, like the table. columns[0] is usernum only because it comes first in the
            // array above, so reordering that array would move the index to a different column.
            return new TableDefinition(
                "webclientuseroptions",
                columns,
                new IndexDefinition[] {
                        new IndexDefinition("webclientuseroptions1", new ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.DbSpace1)
                    },
                Meldanix.Data.DbSpace.DbSpace1,
                typeof(webclientuseroptions),
                "dranerel");
        }
    }
}
