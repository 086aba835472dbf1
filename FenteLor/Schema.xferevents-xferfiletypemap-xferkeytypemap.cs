/*
 * Maps three database tables (xferevents, xferfiletypemap and xferkeytypemap) to serializable row
 * objects built on Meldanix.Data.DataObject. Each class builds one static TableDefinition in
 * initTableDef when the type is first initialized. GetTableDefinition, the nested Columns objects
 * and the InitializeColumns mapping all refer to that single instance. Property setters route
 * every change through setFieldIfDifferent with the field name, while InitializeColumns binds each
 * backing field by reference to its typed column. No column is marked primary or identity, and the
 * key-generation overrides do nothing, so rows here carry no generated key.
 */
namespace FenteLor {
	[System.Serializable]
	public sealed class xferevents : Meldanix.Data.DataObject {

		/// <summary>
		/// Integer backing fields hold 0 until a setter runs or the column mapping fills them.
		/// </summary>
		private long _itemnum;
		private long _actionnum;
		private long _itemtypenum;
		/// <summary>
		/// Cached type name; it stays null until TableName is first read.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Returns the shared static definition rather than building one, so every instance reports
		/// the same columns and indexes.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		/// <summary>
		/// Each setter passes the field by reference with a name string that matches the column
		/// name in initTableDef, Columns and ColumnNames. Renaming a column means changing all of
		/// these together.
		/// </summary>
		public long itemnum { get { return _itemnum; } set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); } }
		public long actionnum { get { return _actionnum; } set { setFieldIfDifferent(ref _actionnum, value, "actionnum"); } }
		public System.DateTime lastmodifieddate { get { return _lastmodifieddate; } set { setFieldIfDifferent(ref _lastmodifieddate, value, "lastmodifieddate"); } }
		public long itemtypenum { get { return _itemtypenum; } set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); } }
		/// <summary>
		/// The type name equals the table name given to TableDefinition, so the two agree only
		/// while the class keeps its name.
		/// </summary>
		public static string TableName {
			get {
				// If two threads read this first at the same time, both store the same string, so
				// the result does not change.
				if(_tableName == null)
					_tableName = typeof(xferevents).Name;
				return _tableName;
			}
		}

		/// <summary>
		/// Binds each backing field by reference to its typed column, in the same order as the cd
		/// array. A new column needs a MapColumn call here as well as a definition, or its field
		/// has no mapping.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
				objectMapper.MapColumn(ref _lastmodifieddate, Columns.LASTMODIFIEDDATE);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
			});
		}
		/// <summary>
		/// Empty because no column has a max-number key (MaxNumKey is 0 throughout), and
		/// non-standard key generation is switched off just below.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) { }
		public override bool UseNonStandardKeyGeneration { get { return false; } }
		/// <summary>
		/// Starts from the shared default date rather than DateTime.MinValue, so a new row that
		/// never sets lastmodifieddate still carries that default. Instance initializers run before
		/// the constructor body wherever they sit in the class.
		/// </summary>
		private System.DateTime _lastmodifieddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

		public xferevents() { }

		/// <summary>
		/// Built once during type initialization. When Columns reads this field first, that read
		/// starts xferevents' own static initialization, so the column objects see a built
		/// definition.
		/// </summary>
		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Builds the columns in the order used by InitializeColumns and Columns.All: cd[0]
		/// itemnum, cd[1] actionnum, cd[2] lastmodifieddate, cd[3] itemtypenum. Indexes below point
		/// at these array entries, so reordering cd changes which columns an index covers.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef() {
			Meldanix.Data.ColumnDefinition[] cd = new Meldanix.Data.ColumnDefinition[4];
			cd[0] = new Meldanix.Data.ColumnDefinition("itemnum", Meldanix.Data.DataType.INTEGER);
			cd[0].Property = "_itemnum";
			cd[0].IsPrimary = false;
			cd[0].IsIdentity = false;
			cd[0].MaxNumKey = 0;
			cd[1] = new Meldanix.Data.ColumnDefinition("actionnum", Meldanix.Data.DataType.INTEGER);
			cd[1].Property = "_actionnum";
			cd[1].IsPrimary = false;
			cd[1].IsIdentity = false;
			cd[1].MaxNumKey = 0;
			cd[2] = new Meldanix.Data.ColumnDefinition("lastmodifieddate", Meldanix.Data.DataType.DATETIME);
			cd[2].Property = "_lastmodifieddate";
			cd[2].IsPrimary = false;
			cd[2].IsIdentity = false;
			cd[2].MaxNumKey = 0;
			cd[3] = new Meldanix.Data.ColumnDefinition("itemtypenum", Meldanix.Data.DataType.INTEGER);
			cd[3].Property = "_itemtypenum";
			cd[3].IsPrimary = false;
			cd[3].IsIdentity = false;
			cd[3].MaxNumKey = 0;
			// The array size must match the number of entries filled in below, or the definition
			// receives a null slot.
			Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[2];
			// Composite index on itemnum and itemtypenum (cd[0] and cd[3], not adjacent in the
			// array). It lives in the DATA space like the table itself.
			indexes[0] = new Meldanix.Data.IndexDefinition("xferevents2", new Meldanix.Data.ColumnDefinition[] { cd[0] , cd[3] }, Meldanix.Data.DbSpace.DATA);
			// Second index on lastmodifieddate alone (cd[2]).
			indexes[1] = new Meldanix.Data.IndexDefinition("xferevents3", new Meldanix.Data.ColumnDefinition[] { cd[2] }, Meldanix.Data.DbSpace.DATA);
			return new Meldanix.Data.TableDefinition("xferevents", cd, indexes, Meldanix.Data.DbSpace.DATA, typeof(xferevents), "dranerel");
		}
		/// <summary>
		/// Typed column objects looked up by name in the shared definition, so each string must
		/// match a ColumnDefinition name in initTableDef.
		/// </summary>
		public static class Columns {
			public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ACTIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("actionnum", _tableDef);
			public static readonly Meldanix.Data.DateTimeColumn LASTMODIFIEDDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("lastmodifieddate", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);
			/// <summary>
			/// All lists the four columns in cd order.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(ITEMNUM, ACTIONNUM, LASTMODIFIEDDATE, ITEMTYPENUM);
		}

		/// <summary>
		/// Plain string constants for the same names. As const values they are copied into calling
		/// code at compile time, so a change here needs callers rebuilt.
		/// </summary>
		public static class ColumnNames {
			public const string ITEMNUM = "itemnum";
			public const string ACTIONNUM = "actionnum";
			public const string LASTMODIFIEDDATE = "lastmodifieddate";
			public const string ITEMTYPENUM = "itemtypenum";
		}
	}
}
namespace FenteLor {
	[System.Serializable]
	public sealed class xferfiletypemap : Meldanix.Data.DataObject {

		/// <summary>
		/// Three integer keys of the row; they hold 0 until set or mapped.
		/// </summary>
		private long _xfersitenum;
		private long _filetypenum;
		private long _remotefiletypenum;
		private static string _tableName;
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		public long xfersitenum { get { return _xfersitenum; } set { setFieldIfDifferent(ref _xfersitenum, value, "xfersitenum"); } }
		public long filetypenum { get { return _filetypenum; } set { setFieldIfDifferent(ref _filetypenum, value, "filetypenum"); } }
		public long remotefiletypenum { get { return _remotefiletypenum; } set { setFieldIfDifferent(ref _remotefiletypenum, value, "remotefiletypenum"); } }
		public string filetypestr { get { return _filetypestr; } set { setFieldIfDifferent(ref _filetypestr, value, "filetypestr"); } }
		public string extension { get { return _extension; } set { setFieldIfDifferent(ref _extension, value, "extension"); } }
		public string mimetype { get { return _mimetype; } set { setFieldIfDifferent(ref _mimetype, value, "mimetype"); } }
		public static string TableName {
			get {
				if(_tableName == null)
					_tableName = typeof(xferfiletypemap).Name;
				return _tableName;
			}
		}

		/// <summary>
		/// Same mapping scheme as xferevents: three integer fields, then three text fields,
		/// following cd order.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _xfersitenum, Columns.XFERSITENUM);
				objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
				objectMapper.MapColumn(ref _remotefiletypenum, Columns.REMOTEFILETYPENUM);
				objectMapper.MapColumn(ref _filetypestr, Columns.FILETYPESTR);
				objectMapper.MapColumn(ref _extension, Columns.EXTENSION);
				objectMapper.MapColumn(ref _mimetype, Columns.MIMETYPE);
			});
		}
		public override void SetMaxnumKey(string dataSourceName) { }
		public override bool UseNonStandardKeyGeneration { get { return false; } }
		/// <summary>
		/// The three text fields start from the shared default string rather than null.
		/// </summary>
		private string _filetypestr = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _extension = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _mimetype = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public xferfiletypemap() { }

		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		internal static Meldanix.Data.TableDefinition initTableDef() {
			// Six columns. Indexes 0 to 2 are integers and 3 to 5 are fixed-length text.
			Meldanix.Data.ColumnDefinition[] cd = new Meldanix.Data.ColumnDefinition[6];
			cd[0] = new Meldanix.Data.ColumnDefinition("xfersitenum", Meldanix.Data.DataType.INTEGER);
			cd[0].Property = "_xfersitenum";
			cd[0].IsPrimary = false;
			cd[0].IsIdentity = false;
			cd[0].MaxNumKey = 0;
			cd[1] = new Meldanix.Data.ColumnDefinition("filetypenum", Meldanix.Data.DataType.INTEGER);
			cd[1].Property = "_filetypenum";
			cd[1].IsPrimary = false;
			cd[1].IsIdentity = false;
			cd[1].MaxNumKey = 0;
			cd[2] = new Meldanix.Data.ColumnDefinition("remotefiletypenum", Meldanix.Data.DataType.INTEGER);
			cd[2].Property = "_remotefiletypenum";
			cd[2].IsPrimary = false;
			cd[2].IsIdentity = false;
			cd[2].MaxNumKey = 0;
			// Declared length 61 for filetypestr. The lengths given here for extension (20) and
			// mimetype (100) are the only size limits stated in this class.
			cd[3] = new Meldanix.Data.ColumnDefinition("filetypestr", Meldanix.Data.DataType.CHAR, 61);
			cd[3].Property = "_filetypestr";
			cd[3].IsPrimary = false;
			cd[3].IsIdentity = false;
			cd[3].MaxNumKey = 0;
			cd[4] = new Meldanix.Data.ColumnDefinition("extension", Meldanix.Data.DataType.CHAR, 20);
			cd[4].Property = "_extension";
			cd[4].IsPrimary = false;
			cd[4].IsIdentity = false;
			cd[4].MaxNumKey = 0;
			cd[5] = new Meldanix.Data.ColumnDefinition("mimetype", Meldanix.Data.DataType.CHAR, 100);
			cd[5].Property = "_mimetype";
			cd[5].IsPrimary = false;
			cd[5].IsIdentity = false;
			cd[5].MaxNumKey = 0;
			// One composite index, xferfiletypemap1, on xfersitenum and filetypenum (cd[0] and
			// cd[1]).
			Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[1];
			// Unlike xferevents, both this index and the table are placed in the INDEXES space.
			indexes[0] = new Meldanix.Data.IndexDefinition("xferfiletypemap1", new Meldanix.Data.ColumnDefinition[] { cd[0] , cd[1] }, Meldanix.Data.DbSpace.INDEXES);
			return new Meldanix.Data.TableDefinition("xferfiletypemap", cd, indexes, Meldanix.Data.DbSpace.INDEXES, typeof(xferfiletypemap), "dranerel");
		}
		public static class Columns {
			public static readonly Meldanix.Data.IntegerColumn XFERSITENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("xfersitenum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FILETYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("filetypenum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn REMOTEFILETYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("remotefiletypenum", _tableDef);
			public static readonly Meldanix.Data.CharColumn FILETYPESTR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("filetypestr", _tableDef);
			public static readonly Meldanix.Data.CharColumn EXTENSION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("extension", _tableDef);
			public static readonly Meldanix.Data.CharColumn MIMETYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("mimetype", _tableDef);
			/// <summary>
			/// All lists the six columns in cd order.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(XFERSITENUM, FILETYPENUM, REMOTEFILETYPENUM, FILETYPESTR, EXTENSION, MIMETYPE);
		}

		/// <summary>
		/// Constant copies of the column names, compiled into callers like those of xferevents.
		/// </summary>
		public static class ColumnNames {
			public const string XFERSITENUM = "xfersitenum";
			public const string FILETYPENUM = "filetypenum";
			public const string REMOTEFILETYPENUM = "remotefiletypenum";
			public const string FILETYPESTR = "filetypestr";
			public const string EXTENSION = "extension";
			public const string MIMETYPE = "mimetype";
		}
	}
}
namespace FenteLor {
	[System.Serializable]
	public sealed class xferkeytypemap : Meldanix.Data.DataObject {

		/// <summary>
		/// Six integer fields; the two text fields are declared further down with default values.
		/// </summary>
		private long _xferpackagenum;
		private long _itemtypenum;
		private long _keytypenum;
		private long _reckeytypenum;
		private long _fieldrequired;
		private long _defaultflags;
		private static string _tableName;
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		public long xferpackagenum { get { return _xferpackagenum; } set { setFieldIfDifferent(ref _xferpackagenum, value, "xferpackagenum"); } }
		public long itemtypenum { get { return _itemtypenum; } set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); } }
		public long keytypenum { get { return _keytypenum; } set { setFieldIfDifferent(ref _keytypenum, value, "keytypenum"); } }
		public long reckeytypenum { get { return _reckeytypenum; } set { setFieldIfDifferent(ref _reckeytypenum, value, "reckeytypenum"); } }
		public string reckeytypename { get { return _reckeytypename; } set { setFieldIfDifferent(ref _reckeytypename, value, "reckeytypename"); } }
		/// <summary>
		/// fieldrequired and defaultflags are stored as plain integers; nothing in this class
		/// limits their values.
		/// </summary>
		public long fieldrequired { get { return _fieldrequired; } set { setFieldIfDifferent(ref _fieldrequired, value, "fieldrequired"); } }
		public string defaultvalue { get { return _defaultvalue; } set { setFieldIfDifferent(ref _defaultvalue, value, "defaultvalue"); } }
		public long defaultflags { get { return _defaultflags; } set { setFieldIfDifferent(ref _defaultflags, value, "defaultflags"); } }
		public static string TableName {
			get {
				if(_tableName == null)
					_tableName = typeof(xferkeytypemap).Name;
				return _tableName;
			}
		}

		/// <summary>
		/// Maps eight fields in cd order, with text columns reckeytypename and defaultvalue at
		/// positions 4 and 6 among the integers.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _xferpackagenum, Columns.XFERPACKAGENUM);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
				objectMapper.MapColumn(ref _reckeytypenum, Columns.RECKEYTYPENUM);
				objectMapper.MapColumn(ref _reckeytypename, Columns.RECKEYTYPENAME);
				objectMapper.MapColumn(ref _fieldrequired, Columns.FIELDREQUIRED);
				objectMapper.MapColumn(ref _defaultvalue, Columns.DEFAULTVALUE);
				objectMapper.MapColumn(ref _defaultflags, Columns.DEFAULTFLAGS);
			});
		}
		public override void SetMaxnumKey(string dataSourceName) { }
		public override bool UseNonStandardKeyGeneration { get { return false; } }
		/// <summary>
		/// Both text fields start from the shared default string rather than null.
		/// </summary>
		private string _reckeytypename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _defaultvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public xferkeytypemap() { }

		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		internal static Meldanix.Data.TableDefinition initTableDef() {
			// Eight columns: integers at 0 to 3, 5 and 7, and text at 4 (length 100) and 6 (length
			// 255).
			Meldanix.Data.ColumnDefinition[] cd = new Meldanix.Data.ColumnDefinition[8];
			cd[0] = new Meldanix.Data.ColumnDefinition("xferpackagenum", Meldanix.Data.DataType.INTEGER);
			cd[0].Property = "_xferpackagenum";
			cd[0].IsPrimary = false;
			cd[0].IsIdentity = false;
			cd[0].MaxNumKey = 0;
			cd[1] = new Meldanix.Data.ColumnDefinition("itemtypenum", Meldanix.Data.DataType.INTEGER);
			cd[1].Property = "_itemtypenum";
			cd[1].IsPrimary = false;
			cd[1].IsIdentity = false;
			cd[1].MaxNumKey = 0;
			cd[2] = new Meldanix.Data.ColumnDefinition("keytypenum", Meldanix.Data.DataType.INTEGER);
			cd[2].Property = "_keytypenum";
			cd[2].IsPrimary = false;
			cd[2].IsIdentity = false;
			cd[2].MaxNumKey = 0;
			cd[3] = new Meldanix.Data.ColumnDefinition("reckeytypenum", Meldanix.Data.DataType.INTEGER);
			cd[3].Property = "_reckeytypenum";
			cd[3].IsPrimary = false;
			cd[3].IsIdentity = false;
			cd[3].MaxNumKey = 0;
			// reckeytypename is limited to 100 characters by this definition.
			cd[4] = new Meldanix.Data.ColumnDefinition("reckeytypename", Meldanix.Data.DataType.CHAR, 100);
			cd[4].Property = "_reckeytypename";
			cd[4].IsPrimary = false;
			cd[4].IsIdentity = false;
			cd[4].MaxNumKey = 0;
			cd[5] = new Meldanix.Data.ColumnDefinition("fieldrequired", Meldanix.Data.DataType.INTEGER);
			cd[5].Property = "_fieldrequired";
			cd[5].IsPrimary = false;
			cd[5].IsIdentity = false;
			cd[5].MaxNumKey = 0;
			// defaultvalue is the widest text column in these tables, at 255 characters.
			cd[6] = new Meldanix.Data.ColumnDefinition("defaultvalue", Meldanix.Data.DataType.CHAR, 255);
			cd[6].Property = "_defaultvalue";
			cd[6].IsPrimary = false;
			cd[6].IsIdentity = false;
			cd[6].MaxNumKey = 0;
			cd[7] = new Meldanix.Data.ColumnDefinition("defaultflags", Meldanix.Data.DataType.INTEGER);
			cd[7].Property = "_defaultflags";
			cd[7].IsPrimary = false;
			cd[7].IsIdentity = false;
			cd[7].MaxNumKey = 0;
			// One index only, so the array has a single slot.
			Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[1];
			// Composite index xferkeytypemap1 on xferpackagenum and itemtypenum (cd[0] and cd[1]).
			// Like xferfiletypemap, both index and table go in the INDEXES space.
			indexes[0] = new Meldanix.Data.IndexDefinition("xferkeytypemap1", new Meldanix.Data.ColumnDefinition[] { cd[0] , cd[1] }, Meldanix.Data.DbSpace.INDEXES);
			return new Meldanix.Data.TableDefinition("xferkeytypemap", cd, indexes, Meldanix.Data.DbSpace.INDEXES, typeof(xferkeytypemap), "dranerel");
		}
		/// <summary>
		/// Column objects resolved by name against the shared definition; each name must exist in
		/// initTableDef.
		/// </summary>
		public static class Columns {
			public static readonly Meldanix.Data.IntegerColumn XFERPACKAGENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("xferpackagenum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keytypenum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn RECKEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("reckeytypenum", _tableDef);
			public static readonly Meldanix.Data.CharColumn RECKEYTYPENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("reckeytypename", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FIELDREQUIRED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fieldrequired", _tableDef);
			public static readonly Meldanix.Data.CharColumn DEFAULTVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("defaultvalue", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn DEFAULTFLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("defaultflags", _tableDef);
			/// <summary>
			/// All lists the eight columns in cd order.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(XFERPACKAGENUM, ITEMTYPENUM, KEYTYPENUM, RECKEYTYPENUM, RECKEYTYPENAME, FIELDREQUIRED, DEFAULTVALUE, DEFAULTFLAGS);
		}

		/// <summary>
		/// Constant copies of the eight column names for callers that build queries by name.
		/// </summary>
		public static class ColumnNames {
			public const string XFERPACKAGENUM = "xferpackagenum";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string KEYTYPENUM = "keytypenum";
			public const string RECKEYTYPENUM = "reckeytypenum";
			public const string RECKEYTYPENAME = "reckeytypename";
			public const string FIELDREQUIRED = "fieldrequired";
			public const string DEFAULTVALUE = "defaultvalue";
			public const string DEFAULTFLAGS = "defaultflags";
		}
	}
}
