/*
 * Maps the rows of four database tables to serializable in-memory objects built on the
 * Meldanix.Data DataObject base. Each class builds one static TableDefinition in initTableDef when
 * its type is initialized, and its nested Columns class creates typed column handles against that
 * definition. Property setters send changes through the base class's setFieldIfDifferent along
 * with the column name. InitializeColumns registers a delegate that binds each private field to
 * its column so a mapper can load or save rows. Only lifecycleshape fills in its own key, and only
 * while that key is still zero.
 */
#pragma warning disable 109


namespace FenteLor {
	using Meldanix.Data;
	using System;
	using Oracle = Meldanix.Data.Oracle;
	using SqlServer = Meldanix.Data.SqlServer;
	
#line hidden

	
	/// <summary>
	/// Holds one lifecycleshape row: a numeric key, a scope, a shape type, integer position, size,
	/// stacking order and angle, a caption of up to 255 characters, a style number and flags.
	/// </summary>
	[Serializable()]
	public sealed class lifecycleshape : DataObject {
		
		
		
		/// <summary>
		/// Hands the base class the definition that is shared by every instance. It is built once
		/// by the static initializer and never rebuilt per object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return lifecycleshape._tableDef;
		}
		
		/// <summary>
		/// Typed column handles for building queries. Reading any of them first runs this nested
		/// class's static initializer, which reads the outer _tableDef and so forces the outer type
		/// to initialize first; each handle therefore sees a finished definition.
		/// </summary>
		public static class Columns {
			
			public static readonly IntegerColumn LCSHAPENUM = DatabaseColumn.Create<IntegerColumn>("lcshapenum", _tableDef);
			
			public static readonly IntegerColumn SCOPE = DatabaseColumn.Create<IntegerColumn>("scope", _tableDef);
			
			public static readonly IntegerColumn SHAPETYPE = DatabaseColumn.Create<IntegerColumn>("shapetype", _tableDef);
			
			public static readonly IntegerColumn XPOS = DatabaseColumn.Create<IntegerColumn>("xpos", _tableDef);
			
			public static readonly IntegerColumn YPOS = DatabaseColumn.Create<IntegerColumn>("ypos", _tableDef);
			
			public static readonly IntegerColumn WIDTH = DatabaseColumn.Create<IntegerColumn>("width", _tableDef);
			
			public static readonly IntegerColumn HEIGHT = DatabaseColumn.Create<IntegerColumn>("height", _tableDef);
			
			public static readonly CharColumn CAPTION = DatabaseColumn.Create<CharColumn>("caption", _tableDef);
			
			public static readonly IntegerColumn ZINDEX = DatabaseColumn.Create<IntegerColumn>("zindex", _tableDef);
			
			public static readonly IntegerColumn LCSHAPEANGLE = DatabaseColumn.Create<IntegerColumn>("lcshapeangle", _tableDef);
			
			public static readonly IntegerColumn STYLENUM = DatabaseColumn.Create<IntegerColumn>("stylenum", _tableDef);
			
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			
			/// <summary>
			/// Lists the twelve columns in the same order as the ColumnDefinition array in
			/// initTableDef. A column added to the table must be added here, in Columns, in
			/// ColumnNames and in the map action, or it will be skipped.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
							LCSHAPENUM,
							SCOPE,
							SHAPETYPE,
							XPOS,
							YPOS,
							WIDTH,
							HEIGHT,
							CAPTION,
							ZINDEX,
							LCSHAPEANGLE,
							STYLENUM,
							FLAGS});
		}
		
		/// <summary>
		/// Plain string constants for the same column names, for code that needs a compile-time
		/// constant. They repeat the literals used in Columns and initTableDef, so a rename must
		/// change all three.
		/// </summary>
		public static class ColumnNames {
			
			public const string LCSHAPENUM = "lcshapenum";
			
			public const string SCOPE = "scope";
			
			public const string SHAPETYPE = "shapetype";
			
			public const string XPOS = "xpos";
			
			public const string YPOS = "ypos";
			
			public const string WIDTH = "width";
			
			public const string HEIGHT = "height";
			
			public const string CAPTION = "caption";
			
			public const string ZINDEX = "zindex";
			
			public const string LCSHAPEANGLE = "lcshapeangle";
			
			public const string STYLENUM = "stylenum";
			
			public const string FLAGS = "flags";
		}
		
		/// <summary>
		/// The primary key. It stays zero until it is set explicitly or SetMaxnumKey fills it in,
		/// and that zero is the signal SetMaxnumKey tests for.
		/// </summary>
		private long _lcshapenum;
		
		private long _scope;
		
		private long _shapetype;
		
		private long _xpos;
		
		private long _ypos;
		
		private long _width;
		
		private long _height;
		
		/// <summary>
		/// Starts at the library's default string rather than null, so a new object's caption
		/// already holds that default before any row is loaded.
		/// </summary>
		private string _caption = Common.Default.ONBASE_DEFAULT_STRING;
		
		private long _zindex;
		
		private long _lcshapeangle;
		
		private long _stylenum;
		
		private long _flags;
		
		/// <summary>
		/// Cache for TableName, filled on first read.
		/// </summary>
		private static string _tableName;
		
		public lifecycleshape() {
		}
		
		public long lcshapenum {
			get {
				return this._lcshapenum;
			}
			set {
				// Passes the backing field by ref together with the column name, so the base class
				// can compare the value and store it in one call. The other setters in these
				// classes follow the same pattern.
				this.setFieldIfDifferent(ref this._lcshapenum, value, "lcshapenum");
			}
		}
		
		public long scope {
			get {
				return this._scope;
			}
			set {
				this.setFieldIfDifferent(ref this._scope, value, "scope");
			}
		}
		
		public long shapetype {
			get {
				return this._shapetype;
			}
			set {
				this.setFieldIfDifferent(ref this._shapetype, value, "shapetype");
			}
		}
		
		public long xpos {
			get {
				return this._xpos;
			}
			set {
				this.setFieldIfDifferent(ref this._xpos, value, "xpos");
			}
		}
		
		public long ypos {
			get {
				return this._ypos;
			}
			set {
				this.setFieldIfDifferent(ref this._ypos, value, "ypos");
			}
		}
		
		public long width {
			get {
				return this._width;
			}
			set {
				this.setFieldIfDifferent(ref this._width, value, "width");
			}
		}
		
		public long height {
			get {
				return this._height;
			}
			set {
				this.setFieldIfDifferent(ref this._height, value, "height");
			}
		}
		
		/// <summary>
		/// The caption is the only text column in this table. Its stored width is fixed at 255
		/// characters in initTableDef.
		/// </summary>
		public string caption {
			get {
				return this._caption;
			}
			set {
				this.setFieldIfDifferent(ref this._caption, value, "caption");
			}
		}
		
		public long zindex {
			get {
				return this._zindex;
			}
			set {
				this.setFieldIfDifferent(ref this._zindex, value, "zindex");
			}
		}
		
		public long lcshapeangle {
			get {
				return this._lcshapeangle;
			}
			set {
				this.setFieldIfDifferent(ref this._lcshapeangle, value, "lcshapeangle");
			}
		}
		
		public long stylenum {
			get {
				return this._stylenum;
			}
			set {
				this.setFieldIfDifferent(ref this._stylenum, value, "stylenum");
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
		
		/// <summary>
		/// Lazily takes the CLR type name, which matches the "lifecycleshape" table name given to
		/// TableDefinition. Concurrent first reads would each compute the same string.
		/// </summary>
		public static string TableName {
			get {
				if ((_tableName == null)) {
					_tableName = typeof(lifecycleshape).Name;
				}
				return _tableName;
			}
		}
		
		/// <summary>
		/// Registers, rather than runs, the mapping. The delegate passes each field by ref, so the
		/// mapper can read or write the fields directly without calling the property setters. The
		/// field must match its column's type: long for integer columns, string for the caption.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
						objectMapper.MapColumn(ref _lcshapenum, lifecycleshape.Columns.LCSHAPENUM);
						objectMapper.MapColumn(ref _scope, lifecycleshape.Columns.SCOPE);
						objectMapper.MapColumn(ref _shapetype, lifecycleshape.Columns.SHAPETYPE);
						objectMapper.MapColumn(ref _xpos, lifecycleshape.Columns.XPOS);
						objectMapper.MapColumn(ref _ypos, lifecycleshape.Columns.YPOS);
						objectMapper.MapColumn(ref _width, lifecycleshape.Columns.WIDTH);
						objectMapper.MapColumn(ref _height, lifecycleshape.Columns.HEIGHT);
						objectMapper.MapColumn(ref _caption, lifecycleshape.Columns.CAPTION);
						objectMapper.MapColumn(ref _zindex, lifecycleshape.Columns.ZINDEX);
						objectMapper.MapColumn(ref _lcshapeangle, lifecycleshape.Columns.LCSHAPEANGLE);
						objectMapper.MapColumn(ref _stylenum, lifecycleshape.Columns.STYLENUM);
						objectMapper.MapColumn(ref _flags, lifecycleshape.Columns.FLAGS);
					});
		}
		
		/// <summary>
		/// Allocates a key only for a new object whose key is still zero. For example, if
		/// lcshapenum is 0, the next key for LCShapeNum is fetched from the named data source and
		/// stored through the property setter. If lcshapenum is already 42, nothing happens and 42
		/// is kept.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
			if ((this.lcshapenum == 0)) {
				this.lcshapenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.LCShapeNum);
			}
		}
		
		/// <summary>
		/// False tells the base class to use its standard key handling for this type. The same is
		/// true for all four classes here.
		/// </summary>
		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}
		
		/// <summary>
		/// Built by a static field initializer, so the definition exists before any Columns handle
		/// or GetTableDefinition call can read it.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = lifecycleshape.initTableDef();
		
		/// <summary>
		/// Describes the table's schema: twelve columns, two indexes, the table space and the CLR
		/// type that rows map to. It is called once, to initialize _tableDef.
		/// </summary>
		internal static TableDefinition initTableDef() {
			ColumnDefinition colDef1 = new ColumnDefinition("lcshapenum", DataType.Integer);
			// Property holds the backing field's name as a string. Renaming the field without
			// updating this string would leave the two out of step.
			colDef1.Property = "_lcshapenum";
			colDef1.IsPrimary = true;
			colDef1.IsIdentity = false;
			// This is the only column in the file given a non-zero MaxNumKey. It is also the
			// primary key that SetMaxnumKey fills.
			colDef1.MaxNumKey = 651;
			ColumnDefinition colDef2 = new ColumnDefinition("scope", DataType.Integer);
			colDef2.Property = "_scope";
			colDef2.IsPrimary = false;
			colDef2.IsIdentity = false;
			colDef2.MaxNumKey = 0;
			ColumnDefinition colDef3 = new ColumnDefinition("shapetype", DataType.Integer);
			colDef3.Property = "_shapetype";
			colDef3.IsPrimary = false;
			colDef3.IsIdentity = false;
			colDef3.MaxNumKey = 0;
			ColumnDefinition colDef4 = new ColumnDefinition("xpos", DataType.Integer);
			colDef4.Property = "_xpos";
			colDef4.IsPrimary = false;
			colDef4.IsIdentity = false;
			colDef4.MaxNumKey = 0;
			ColumnDefinition colDef5 = new ColumnDefinition("ypos", DataType.Integer);
			colDef5.Property = "_ypos";
			colDef5.IsPrimary = false;
			colDef5.IsIdentity = false;
			colDef5.MaxNumKey = 0;
			ColumnDefinition colDef6 = new ColumnDefinition("width", DataType.Integer);
			colDef6.Property = "_width";
			colDef6.IsPrimary = false;
			colDef6.IsIdentity = false;
			colDef6.MaxNumKey = 0;
			ColumnDefinition colDef7 = new ColumnDefinition("height", DataType.Integer);
			colDef7.Property = "_height";
			colDef7.IsPrimary = false;
			colDef7.IsIdentity = false;
			colDef7.MaxNumKey = 0;
			// This is the only column declared with an explicit length, which here is 255
			// characters.
			ColumnDefinition colDef8 = new ColumnDefinition("caption", DataType.Char, 255);
			colDef8.Property = "_caption";
			colDef8.IsPrimary = false;
			colDef8.IsIdentity = false;
			colDef8.MaxNumKey = 0;
			ColumnDefinition colDef9 = new ColumnDefinition("zindex", DataType.Integer);
			colDef9.Property = "_zindex";
			colDef9.IsPrimary = false;
			colDef9.IsIdentity = false;
			colDef9.MaxNumKey = 0;
			ColumnDefinition colDef10 = new ColumnDefinition("lcshapeangle", DataType.Integer);
			colDef10.Property = "_lcshapeangle";
			colDef10.IsPrimary = false;
			colDef10.IsIdentity = false;
			colDef10.MaxNumKey = 0;
			ColumnDefinition colDef11 = new ColumnDefinition("stylenum", DataType.Integer);
			colDef11.Property = "_stylenum";
			colDef11.IsPrimary = false;
			colDef11.IsIdentity = false;
			colDef11.MaxNumKey = 0;
			ColumnDefinition colDef12 = new ColumnDefinition("flags", DataType.Integer);
			colDef12.Property = "_flags";
			colDef12.IsPrimary = false;
			colDef12.IsIdentity = false;
			colDef12.MaxNumKey = 0;
			// A unique index on the key column alone.
			IndexDefinition idxDef1 = new IndexDefinition("lifecycleshape1", new ColumnDefinition[] {
							colDef1}, DbSpace.Table);
			idxDef1.IsUnique = true;
			// An index on scope. IsUnique is not set here, unlike the key index above.
			IndexDefinition idxDef2 = new IndexDefinition("lifecycleshape2", new ColumnDefinition[] {
							colDef2}, DbSpace.Table);
			// Puts together the final definition. The column array order here fixes the order the
			// table is described in, and both indexes must refer to ColumnDefinition objects from
			// this same array.
			TableDefinition tableDef = new TableDefinition("lifecycleshape", new ColumnDefinition[] {
							colDef1,
							colDef2,
							colDef3,
							colDef4,
							colDef5,
							colDef6,
							colDef7,
							colDef8,
							colDef9,
							colDef10,
							colDef11,
							colDef12}, new IndexDefinition[] {
							idxDef1,
							idxDef2}, DbSpace.Table, typeof(lifecycleshape), "dranerel");
			return tableDef;
		}
	}
	
	/// <summary>
	/// Holds one lifecyclextitle row linking an lcnum and a windownum to a titlenum. All three
	/// values are stored as long integers.
	/// </summary>
	[Serializable()]
	public sealed class lifecyclextitle : DataObject {
		
		
		
		protected internal override TableDefinition GetTableDefinition() {
			return lifecyclextitle._tableDef;
		}
		
		public static class Columns {
			
			/// <summary>
			/// The handles are created against this class's own _tableDef, so they belong to the
			/// lifecyclextitle table and not to any other table with the same column names.
			/// </summary>
			public static readonly IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>("lcnum", _tableDef);
			
			public static readonly IntegerColumn WINDOWNUM = DatabaseColumn.Create<IntegerColumn>("windownum", _tableDef);
			
			public static readonly IntegerColumn TITLENUM = DatabaseColumn.Create<IntegerColumn>("titlenum", _tableDef);
			
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
							LCNUM,
							WINDOWNUM,
							TITLENUM});
		}
		
		public static class ColumnNames {
			
			public const string LCNUM = "lcnum";
			
			public const string WINDOWNUM = "windownum";
			
			public const string TITLENUM = "titlenum";
		}
		
		private long _lcnum;
		
		private long _windownum;
		
		private long _titlenum;
		
		private static string _tableName;
		
		public lifecyclextitle() {
		}
		
		public long lcnum {
			get {
				return this._lcnum;
			}
			set {
				this.setFieldIfDifferent(ref this._lcnum, value, "lcnum");
			}
		}
		
		public long windownum {
			get {
				return this._windownum;
			}
			set {
				this.setFieldIfDifferent(ref this._windownum, value, "windownum");
			}
		}
		
		public long titlenum {
			get {
				return this._titlenum;
			}
			set {
				this.setFieldIfDifferent(ref this._titlenum, value, "titlenum");
			}
		}
		
		public static string TableName {
			get {
				if ((_tableName == null)) {
					_tableName = typeof(lifecyclextitle).Name;
				}
				return _tableName;
			}
		}
		
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
						objectMapper.MapColumn(ref _lcnum, lifecyclextitle.Columns.LCNUM);
						objectMapper.MapColumn(ref _windownum, lifecyclextitle.Columns.WINDOWNUM);
						objectMapper.MapColumn(ref _titlenum, lifecyclextitle.Columns.TITLENUM);
					});
		}
		
		/// <summary>
		/// Does nothing, so no key is ever generated for this type. Callers must set both lcnum and
		/// windownum themselves before saving.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
		}
		
		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}
		
		[NonSerialized()]
		private static TableDefinition _tableDef = lifecyclextitle.initTableDef();
		
		internal static TableDefinition initTableDef() {
			ColumnDefinition colDef1 = new ColumnDefinition("lcnum", DataType.Integer);
			colDef1.Property = "_lcnum";
			// The key is composite: lcnum here and windownum below are both marked primary. No
			// column has a non-zero MaxNumKey.
			colDef1.IsPrimary = true;
			colDef1.IsIdentity = false;
			colDef1.MaxNumKey = 0;
			ColumnDefinition colDef2 = new ColumnDefinition("windownum", DataType.Integer);
			colDef2.Property = "_windownum";
			colDef2.IsPrimary = true;
			colDef2.IsIdentity = false;
			colDef2.MaxNumKey = 0;
			ColumnDefinition colDef3 = new ColumnDefinition("titlenum", DataType.Integer);
			colDef3.Property = "_titlenum";
			colDef3.IsPrimary = false;
			colDef3.IsIdentity = false;
			colDef3.MaxNumKey = 0;
			// Passes an empty index array, so this definition declares no secondary indexes.
			return new TableDefinition("lifecyclextitle", new ColumnDefinition[] {
							colDef1,
							colDef2,
							colDef3}, new IndexDefinition[0], DbSpace.Table, typeof(lifecyclextitle), "dranerel");
		}
	}
	
	/// <summary>
	/// Holds one lifespanbatch row: a batch number, an item type number and its revision number,
	/// plus two timestamps.
	/// </summary>
	[Serializable()]
	public sealed class lifespanbatch : DataObject {
		
		
		
		protected internal override TableDefinition GetTableDefinition() {
			return lifespanbatch._tableDef;
		}
		
		public static class Columns {
			
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
			
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			
			public static readonly IntegerColumn ITREVNUM = DatabaseColumn.Create<IntegerColumn>("itrevnum", _tableDef);
			
			public static readonly DateTimeColumn CHECKDATE = DatabaseColumn.Create<DateTimeColumn>("checkdate", _tableDef);
			
			public static readonly DateTimeColumn DATESTORED = DatabaseColumn.Create<DateTimeColumn>("datestored", _tableDef);
			
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
							BATCHNUM,
							ITEMTYPENUM,
							ITREVNUM,
							CHECKDATE,
							DATESTORED});
		}
		
		public static class ColumnNames {
			
			public const string BATCHNUM = "batchnum";
			
			public const string ITEMTYPENUM = "itemtypenum";
			
			public const string ITREVNUM = "itrevnum";
			
			public const string CHECKDATE = "checkdate";
			
			public const string DATESTORED = "datestored";
		}
		
		private long _batchnum;
		
		private long _itemtypenum;
		
		private long _itrevnum;
		
		/// <summary>
		/// Both dates start at the library's default DateTime rather than at DateTime.MinValue.
		/// This means a new object carries that default until a row is loaded or a value is set.
		/// </summary>
		private System.DateTime _checkdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		
		private System.DateTime _datestored = Common.Default.ONBASE_DEFAULT_DATETIME;
		
		private static string _tableName;
		
		public lifespanbatch() {
		}
		
		public long batchnum {
			get {
				return this._batchnum;
			}
			set {
				this.setFieldIfDifferent(ref this._batchnum, value, "batchnum");
			}
		}
		
		public long itemtypenum {
			get {
				return this._itemtypenum;
			}
			set {
				this.setFieldIfDifferent(ref this._itemtypenum, value, "itemtypenum");
			}
		}
		
		public long itrevnum {
			get {
				return this._itrevnum;
			}
			set {
				this.setFieldIfDifferent(ref this._itrevnum, value, "itrevnum");
			}
		}
		
		public System.DateTime checkdate {
			get {
				return this._checkdate;
			}
			set {
				this.setFieldIfDifferent(ref this._checkdate, value, "checkdate");
			}
		}
		
		public System.DateTime datestored {
			get {
				return this._datestored;
			}
			set {
				this.setFieldIfDifferent(ref this._datestored, value, "datestored");
			}
		}
		
		public static string TableName {
			get {
				if ((_tableName == null)) {
					_tableName = typeof(lifespanbatch).Name;
				}
				return _tableName;
			}
		}
		
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
						objectMapper.MapColumn(ref _batchnum, lifespanbatch.Columns.BATCHNUM);
						objectMapper.MapColumn(ref _itemtypenum, lifespanbatch.Columns.ITEMTYPENUM);
						objectMapper.MapColumn(ref _itrevnum, lifespanbatch.Columns.ITREVNUM);
						objectMapper.MapColumn(ref _checkdate, lifespanbatch.Columns.CHECKDATE);
						objectMapper.MapColumn(ref _datestored, lifespanbatch.Columns.DATESTORED);
					});
		}
		
		/// <summary>
		/// Does nothing. None of the columns here has a non-zero MaxNumKey, so there is no key to
		/// allocate.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
		}
		
		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}
		
		[NonSerialized()]
		private static TableDefinition _tableDef = lifespanbatch.initTableDef();
		
		internal static TableDefinition initTableDef() {
			ColumnDefinition colDef1 = new ColumnDefinition("batchnum", DataType.Integer);
			colDef1.Property = "_batchnum";
			// None of this table's five columns is marked primary, and no index is declared. The
			// definition therefore names no key column for the table.
			colDef1.IsPrimary = false;
			colDef1.IsIdentity = false;
			colDef1.MaxNumKey = 0;
			ColumnDefinition colDef2 = new ColumnDefinition("itemtypenum", DataType.Integer);
			colDef2.Property = "_itemtypenum";
			colDef2.IsPrimary = false;
			colDef2.IsIdentity = false;
			colDef2.MaxNumKey = 0;
			ColumnDefinition colDef3 = new ColumnDefinition("itrevnum", DataType.Integer);
			colDef3.Property = "_itrevnum";
			colDef3.IsPrimary = false;
			colDef3.IsIdentity = false;
			colDef3.MaxNumKey = 0;
			ColumnDefinition colDef4 = new ColumnDefinition("checkdate", DataType.DateTime);
			colDef4.Property = "_checkdate";
			colDef4.IsPrimary = false;
			colDef4.IsIdentity = false;
			colDef4.MaxNumKey = 0;
			ColumnDefinition colDef5 = new ColumnDefinition("datestored", DataType.DateTime);
			colDef5.Property = "_datestored";
			colDef5.IsPrimary = false;
			colDef5.IsIdentity = false;
			colDef5.MaxNumKey = 0;
			// Declares the two DateTime columns with DataType.DateTime. Each must stay paired with
			// a System.DateTime field for the map action to bind it.
			return new TableDefinition("lifespanbatch", new ColumnDefinition[] {
							colDef1,
							colDef2,
							colDef3,
							colDef4,
							colDef5}, new IndexDefinition[0], DbSpace.Table, typeof(lifespanbatch), "dranerel");
		}
	}
	
	/// <summary>
	/// Holds one lineitemmargin row, which pairs a queue number and an item type number with a
	/// header size and a footer size.
	/// </summary>
	[Serializable()]
	public sealed class lineitemmargin : DataObject {
		
		
		
		protected internal override TableDefinition GetTableDefinition() {
			return lineitemmargin._tableDef;
		}
		
		public static class Columns {
			
			public static readonly IntegerColumn QUEUENUM = DatabaseColumn.Create<IntegerColumn>("queuenum", _tableDef);
			
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			
			public static readonly IntegerColumn HEADERSIZE = DatabaseColumn.Create<IntegerColumn>("headersize", _tableDef);
			
			public static readonly IntegerColumn FOOTERSIZE = DatabaseColumn.Create<IntegerColumn>("footersize", _tableDef);
			
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
							QUEUENUM,
							ITEMTYPENUM,
							HEADERSIZE,
							FOOTERSIZE});
		}
		
		public static class ColumnNames {
			
			public const string QUEUENUM = "queuenum";
			
			public const string ITEMTYPENUM = "itemtypenum";
			
			public const string HEADERSIZE = "headersize";
			
			public const string FOOTERSIZE = "footersize";
		}
		
		private long _queuenum;
		
		private long _itemtypenum;
		
		private long _headersize;
		
		private long _footersize;
		
		private static string _tableName;
		
		public lineitemmargin() {
		}
		
		public long queuenum {
			get {
				return this._queuenum;
			}
			set {
				this.setFieldIfDifferent(ref this._queuenum, value, "queuenum");
			}
		}
		
		public long itemtypenum {
			get {
				return this._itemtypenum;
			}
			set {
				this.setFieldIfDifferent(ref this._itemtypenum, value, "itemtypenum");
			}
		}
		
		public long headersize {
			get {
				return this._headersize;
			}
			set {
				this.setFieldIfDifferent(ref this._headersize, value, "headersize");
			}
		}
		
		public long footersize {
			get {
				return this._footersize;
			}
			set {
				this.setFieldIfDifferent(ref this._footersize, value, "footersize");
			}
		}
		
		public static string TableName {
			get {
				if ((_tableName == null)) {
					_tableName = typeof(lineitemmargin).Name;
				}
				return _tableName;
			}
		}
		
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
						objectMapper.MapColumn(ref _queuenum, lineitemmargin.Columns.QUEUENUM);
						objectMapper.MapColumn(ref _itemtypenum, lineitemmargin.Columns.ITEMTYPENUM);
						objectMapper.MapColumn(ref _headersize, lineitemmargin.Columns.HEADERSIZE);
						objectMapper.MapColumn(ref _footersize, lineitemmargin.Columns.FOOTERSIZE);
					});
		}
		
		/// <summary>
		/// Does nothing, so the key is never generated here. Callers supply both queuenum and
		/// itemtypenum.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
		}
		
		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}
		
		[NonSerialized()]
		private static TableDefinition _tableDef = lineitemmargin.initTableDef();
		
		internal static TableDefinition initTableDef() {
			ColumnDefinition colDef1 = new ColumnDefinition("queuenum", DataType.Integer);
			colDef1.Property = "_queuenum";
			// Together with itemtypenum below, this forms the composite primary key. Each queue
			// and item type pair identifies one margin row.
			colDef1.IsPrimary = true;
			colDef1.IsIdentity = false;
			colDef1.MaxNumKey = 0;
			ColumnDefinition colDef2 = new ColumnDefinition("itemtypenum", DataType.Integer);
			colDef2.Property = "_itemtypenum";
			colDef2.IsPrimary = true;
			colDef2.IsIdentity = false;
			colDef2.MaxNumKey = 0;
			ColumnDefinition colDef3 = new ColumnDefinition("headersize", DataType.Integer);
			colDef3.Property = "_headersize";
			colDef3.IsPrimary = false;
			colDef3.IsIdentity = false;
			colDef3.MaxNumKey = 0;
			ColumnDefinition colDef4 = new ColumnDefinition("footersize", DataType.Integer);
			colDef4.Property = "_footersize";
			colDef4.IsPrimary = false;
			colDef4.IsIdentity = false;
			colDef4.MaxNumKey = 0;
			// Like the other link and batch tables here, it declares no indexes, only its four
			// columns.
			return new TableDefinition("lineitemmargin", new ColumnDefinition[] {
							colDef1,
							colDef2,
							colDef3,
							colDef4}, new IndexDefinition[0], DbSpace.Table, typeof(lineitemmargin), "dranerel");
		}
	}
}
