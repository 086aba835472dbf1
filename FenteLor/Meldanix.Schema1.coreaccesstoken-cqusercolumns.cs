/*
 * Maps four tables of the "dranerel" schema to sealed, serializable data objects: coreaccesstoken,
 * coreaccesstokenconfig, cqquerytokens and cqusercolumns. Each class keeps one backing field per
 * column behind a property whose setter goes through setFieldIfDifferent. Each class builds its
 * TableDefinition once, in a static field initializer that calls initTableDef, and hands that
 * shared instance out through GetTableDefinition. Typed column objects in Columns are built
 * against that definition, plain name constants sit in ColumnNames, and InitializeColumns binds
 * each column to its field by ref. None of the four classes uses key counters: SetMaxnumKey is
 * empty and UseNonStandardKeyGeneration returns false in each.
 */
using System;
using Meldanix.Data;

namespace FenteLor 
{ 
	#region coreaccesstoken SERIALIZABLE
	/// <summary>
	/// One row of coreaccesstoken, with eight columns and no column flagged IsPrimary. The only
	/// index, coreaccesstoken1, covers accesstoken and coretokentype, and both the table and the
	/// index are placed in DRANEREL_INDEXSPACE.
	/// </summary>
	[Serializable()]
	public sealed class coreaccesstoken : DataObject
	{

		/// <summary>
		/// Every instance returns the same static definition object, so all coreaccesstoken objects
		/// share one schema description rather than each building its own.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
				
		/// <summary>
		/// Text fields start from the shared default string rather than null, and numeric fields
		/// start from zero.
		/// </summary>
		private string _accesstoken = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Declared as Char of width 50 in initTableDef. It is the first column of the
        /// coreaccesstoken1 index.
        /// </summary>
        public string accesstoken
		{
			get {
				return _accesstoken;
			}
			  set {
				// The field is only written and marked changed when the new value differs. The
				// third argument must equal the column name used in the mappings.
				setFieldIfDifferent(ref _accesstoken, value, "accesstoken");
			}
		}
		/// <summary>
		/// Compare this against the current time to decide whether the token has expired. The table
		/// itself places no rule on this value.
		/// </summary>
		private DateTime _expirationtime = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Starts from the shared default date rather than default(DateTime), so a new object whose
        /// expiry was never set does not hold DateTime.MinValue.
        /// </summary>
        public DateTime expirationtime
		{
			get {
				return _expirationtime;
			}
			  set {
				setFieldIfDifferent(ref _expirationtime, value, "expirationtime");
			}
		}
		/// <summary>
		/// Declared as Char of width 255, unlike contextblob, which is a Varchar of width 64000.
		/// </summary>
		private string _contextdata = Common.Default.ONBASE_DEFAULT_STRING;
        public string contextdata
		{
			get {
				return _contextdata;
			}
			  set {
				setFieldIfDifferent(ref _contextdata, value, "contextdata");
			}
		}
		/// <summary>
		/// Starts at zero. It is the second column of the coreaccesstoken1 index, after
		/// accesstoken, so rows for one token string are split by this type.
		/// </summary>
		private long _coretokentype;
        public long coretokentype
		{
			get {
				return _coretokentype;
			}
			  set {
				setFieldIfDifferent(ref _coretokentype, value, "coretokentype");
			}
		}
		/// <summary>
		/// An integer column that starts at zero. Nothing in this class reads it or gives its
		/// values a meaning.
		/// </summary>
		private long _coretokenflags;
        public long coretokenflags
		{
			get {
				return _coretokenflags;
			}
			  set {
				setFieldIfDifferent(ref _coretokenflags, value, "coretokenflags");
			}
		}
		/// <summary>
		/// An integer column that starts at zero. It is not part of the index.
		/// </summary>
		private long _usernum;
        public long usernum
		{
			get {
				return _usernum;
			}
			  set {
				setFieldIfDifferent(ref _usernum, value, "usernum");
			}
		}
		/// <summary>
		/// The only Varchar column of the table, with width 64000. Its column object is a
		/// VarcharColumn, while the other text columns use CharColumn.
		/// </summary>
		private string _contextblob = Common.Default.ONBASE_DEFAULT_STRING;
        public string contextblob
		{
			get {
				return _contextblob;
			}
			  set {
				setFieldIfDifferent(ref _contextblob, value, "contextblob");
			}
		}
		/// <summary>
		/// Declared as Char of width 36.
		/// </summary>
		private string _authtokenid = Common.Default.ONBASE_DEFAULT_STRING;
        public string authtokenid
		{
			get {
				return _authtokenid;
			}
			  set {
				setFieldIfDifferent(ref _authtokenid, value, "authtokenid");
			}
		}
		/// <summary>
		/// Stays null until the first read of TableName fills it.
		/// </summary>
		private static string _tableName = null;
		public static string TableName {
			get {
				// The name is cached on first read. Concurrent first reads at worst both compute
				// the same type name.
				if(_tableName == null) _tableName = typeof(coreaccesstoken).Name;
				return _tableName;
			}
		}
				
		#region Column Definition
        /// <summary>
        /// Typed column objects that queries use to name columns, as in the Where clauses of
        /// KeyGenerator. Each field's column type follows the DataType in initTableDef: Char gives
        /// CharColumn, Varchar gives VarcharColumn, Integer gives IntegerColumn and DateTime gives
        /// DateTimeColumn.
        /// </summary>
        public static class Columns
        {
			/// <summary>
			/// Each column object is built against _tableDef. When Columns is first used, reading
			/// _tableDef runs the outer class's static initializer, so initTableDef has finished
			/// before any column is created.
			/// </summary>
			public static readonly Meldanix.Data.CharColumn ACCESSTOKEN = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("accesstoken", _tableDef);
			public static readonly Meldanix.Data.DateTimeColumn EXPIRATIONTIME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("expirationtime", _tableDef);
			public static readonly Meldanix.Data.CharColumn CONTEXTDATA = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("contextdata", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn CORETOKENTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("coretokentype", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn CORETOKENFLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("coretokenflags", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
			public static readonly Meldanix.Data.VarcharColumn CONTEXTBLOB = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("contextblob", _tableDef);
			public static readonly Meldanix.Data.CharColumn AUTHTOKENID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("authtokenid", _tableDef);
			/// <summary>
			/// Lists all eight columns in declaration order. Add a new column here as well as in
			/// initTableDef, InitializeColumns and ColumnNames, or it will be missing from
			/// whole-row operations that use All.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ACCESSTOKEN, EXPIRATIONTIME, CONTEXTDATA, CORETOKENTYPE, CORETOKENFLAGS, USERNUM, CONTEXTBLOB, AUTHTOKENID });
		}
        /// <summary>
        /// Compile-time string constants with the same spelling as the literals passed to
        /// setFieldIfDifferent and DatabaseColumn.Create. The setters use their own literals rather
        /// than these constants, so renaming a column means changing each place.
        /// </summary>
        public static class ColumnNames
        {
		    public const string ACCESSTOKEN = "accesstoken";
		    public const string EXPIRATIONTIME = "expirationtime";
		    public const string CONTEXTDATA = "contextdata";
		    public const string CORETOKENTYPE = "coretokentype";
		    public const string CORETOKENFLAGS = "coretokenflags";
		    public const string USERNUM = "usernum";
		    public const string CONTEXTBLOB = "contextblob";
		    public const string AUTHTOKENID = "authtokenid";
		}
		#endregion
		
		/// <summary>
		/// Each mapping passes a field by ref, so the mapper reads and writes the backing fields
		/// directly, without going through the setters and their change tracking.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// SetMapAction only stores the lambda, which the mapper runs later. The lambda
			// captures this instance, so each run reads or writes this object's fields.
			builder.SetMapAction((IDataObjectMapper objectMapper) => {
				objectMapper.MapColumn(ref _accesstoken, Columns.ACCESSTOKEN);
				objectMapper.MapColumn(ref _expirationtime, Columns.EXPIRATIONTIME);
				objectMapper.MapColumn(ref _contextdata, Columns.CONTEXTDATA);
				objectMapper.MapColumn(ref _coretokentype, Columns.CORETOKENTYPE);
				objectMapper.MapColumn(ref _coretokenflags, Columns.CORETOKENFLAGS);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _contextblob, Columns.CONTEXTBLOB);
				objectMapper.MapColumn(ref _authtokenid, Columns.AUTHTOKENID);
			});
		} // InitializeColumns(...)
		
		/// <summary>
		/// Left empty because no column in this table uses MaxNumKey generation, and every column
		/// is marked NOT_MAXNUMKEY.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
		{
		}

		/// <summary>
		/// Returning false keeps this table on the standard key path.
		/// </summary>
		public override bool UseNonStandardKeyGeneration {
			// A constant false, so every coreaccesstoken object reports the same key path.
			get {
				return false;
			}
		}
		
		/// <summary>
		/// Static fields are never part of instance serialization, so this attribute changes
		/// nothing for the shared definition. Each process builds the definition once through
		/// initTableDef.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		/// <summary>
		/// Called once from the static initializer of _tableDef, before any Columns field is
		/// created, so it must not read Columns or _tableDef itself.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Index definitions refer to these entries by position, so reordering this array
			// silently changes which columns the index below covers. Each Property string must
			// match the backing field name exactly, including the leading underscore.
			ColumnDefinition[] columns = new ColumnDefinition[] { new ColumnDefinition("accesstoken", Meldanix.Data.DataType.Char, 50) {
						  // The Property string names the private backing field, not the public
						  // property, so it carries the leading underscore.
						  Property = "_accesstoken",
						   IsPrimary = false,
						   IsIdentity = false,
						   MaxNumKey = (int)(Common.KeyInfo.NOT_MAXNUMKEY),
						}, new ColumnDefinition("expirationtime", Meldanix.Data.DataType.DateTime) {
						  Property = "_expirationtime",
						   IsPrimary = false,
						   IsIdentity = false,
						   MaxNumKey = (int)(Common.KeyInfo.NOT_MAXNUMKEY),
						}, new ColumnDefinition("contextdata", Meldanix.Data.DataType.Char, 255) {
						  Property = "_contextdata",
						   IsPrimary = false,
						   IsIdentity = false,
						   MaxNumKey = (int)(Common.KeyInfo.NOT_MAXNUMKEY),
						}, new ColumnDefinition("coretokentype", Meldanix.Data.DataType.Integer) {
						  Property = "_coretokentype",
						   IsPrimary = false,
						   IsIdentity = false,
						   MaxNumKey = (int)(Common.KeyInfo.NOT_MAXNUMKEY),
						}, new ColumnDefinition("coretokenflags", Meldanix.Data.DataType.Integer) {
						  Property = "_coretokenflags",
						   IsPrimary = false,
						   IsIdentity = false,
						   MaxNumKey = (int)(Common.KeyInfo.NOT_MAXNUMKEY),
						}, new ColumnDefinition("usernum", Meldanix.Data.DataType.Integer) {
						  Property = "_usernum",
						   IsPrimary = false,
						   IsIdentity = false,
						   MaxNumKey = (int)(Common.KeyInfo.NOT_MAXNUMKEY),
						}, new ColumnDefinition("contextblob", Meldanix.Data.DataType.Varchar, 64000) {
						  Property = "_contextblob",
						   IsPrimary = false,
						   IsIdentity = false,
						   MaxNumKey = (int)(Common.KeyInfo.NOT_MAXNUMKEY),
						}, new ColumnDefinition("authtokenid", Meldanix.Data.DataType.Char, 36) {
						  Property = "_authtokenid",
						   IsPrimary = false,
						   IsIdentity = false,
						   MaxNumKey = (int)(Common.KeyInfo.NOT_MAXNUMKEY),
						} };
			// The literal table name here matches the class name, which TableName derives through
			// typeof. Renaming the class without changing this literal makes the two disagree.
			return new TableDefinition(
				"coreaccesstoken", 
				columns,
				new IndexDefinition[] { new IndexDefinition("coreaccesstoken1", new ColumnDefinition[] { columns[0], columns[3] },
					dbspace:Meldanix.Data.DbSpace.DRANEREL_INDEXSPACE) },
				dbspace:Meldanix.Data.DbSpace.DRANEREL_INDEXSPACE,
				dataObjectType:typeof(coreaccesstoken),
				schemaName: "dranerel");
		} // initTableDef

		
		#region Constructor
		/// <summary>
		/// The constructor does nothing. All fields keep their declared defaults until the mapper
		/// or a setter fills them.
		/// </summary>
		public coreaccesstoken()
		{
		} // coreaccesstoken
		#endregion Constructor
		
	} // FenteLor.coreaccesstoken
	#endregion

	#region coreaccesstokenconfig SERIALIZABLE
	/// <summary>
	/// One row of coreaccesstokenconfig: two integer columns, no primary key and no index, stored
	/// in DEFAULT_SPACE rather than the index space that coreaccesstoken uses.
	/// </summary>
	[Serializable()]
	public sealed class coreaccesstokenconfig : DataObject
	{

		/// <summary>
		/// Returns the single static definition built by initTableDef, shared by every instance.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
				
		/// <summary>
		/// maxlifetime and defaultlifetime are plain integers, and nothing here enforces
		/// defaultlifetime &lt;= maxlifetime.
		/// </summary>
		private long _maxlifetime;
        /// <summary>
        /// Starts at zero, like defaultlifetime, since long fields get no other initializer here.
        /// </summary>
        public long maxlifetime
		{
			get {
				return _maxlifetime;
			}
			  set {
				setFieldIfDifferent(ref _maxlifetime, value, "maxlifetime");
			}
		}
		private long _defaultlifetime;
        public long defaultlifetime
		{
			get {
				return _defaultlifetime;
			}
			  set {
				setFieldIfDifferent(ref _defaultlifetime, value, "defaultlifetime");
			}
		}
		/// <summary>
		/// Filled on first read from the class name, the same literal that initTableDef passes as
		/// the table name.
		/// </summary>
		private static string _tableName = null;
		public static string TableName {
			get {
				if(_tableName == null) _tableName = typeof(coreaccesstokenconfig).Name;
				return _tableName;
			}
		}
				
		#region Column Definition
        /// <summary>
        /// Both column objects are IntegerColumn, matching the Integer DataType of both columns in
        /// initTableDef.
        /// </summary>
        public static class Columns
        {
			public static readonly Meldanix.Data.IntegerColumn MAXLIFETIME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("maxlifetime", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn DEFAULTLIFETIME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("defaultlifetime", _tableDef);
			/// <summary>
			/// Lists both columns in the order of the definition array and of the map action.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { MAXLIFETIME, DEFAULTLIFETIME });
		}
        /// <summary>
        /// Constants for the two column names, spelled as in the setters and Create calls.
        /// </summary>
        public static class ColumnNames
        {
		    public const string MAXLIFETIME = "maxlifetime";
		    public const string DEFAULTLIFETIME = "defaultlifetime";
		}
		#endregion
		
		/// <summary>
		/// Registers a map action that binds both fields by ref, in definition order.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) => {
				objectMapper.MapColumn(ref _maxlifetime, Columns.MAXLIFETIME);
				objectMapper.MapColumn(ref _defaultlifetime, Columns.DEFAULTLIFETIME);
			});
		} // InitializeColumns(...)
		
		/// <summary>
		/// Empty, because both columns carry NOT_MAXNUMKEY and no counter is assigned.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
		{
		}

		/// <summary>
		/// Always false, like the other three tables in this file.
		/// </summary>
		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}
		
		/// <summary>
		/// Built once per process when the class is first touched. Columns reads it to create its
		/// column objects.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		/// <summary>
		/// Builds the definition inline and returns it. The empty IndexDefinition array means no
		/// secondary index is declared for this table.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			TableDefinition tableDef = new TableDefinition(
				"coreaccesstokenconfig", 
				new ColumnDefinition[] { new ColumnDefinition("maxlifetime", Meldanix.Data.DataType.Integer) {
						  // Must match the backing field name _maxlifetime exactly, including the
						  // underscore.
						  Property = "_maxlifetime",
						   IsPrimary = false,
						   IsIdentity = false,
						   MaxNumKey = (int)(Common.KeyInfo.NOT_MAXNUMKEY),
						}, new ColumnDefinition("defaultlifetime", Meldanix.Data.DataType.Integer) {
						  Property = "_defaultlifetime",
						   IsPrimary = false,
						   IsIdentity = false,
						   MaxNumKey = (int)(Common.KeyInfo.NOT_MAXNUMKEY),
						} },
				new IndexDefinition[] {  },
				dbspace:Meldanix.Data.DbSpace.DEFAULT_SPACE,
				dataObjectType:typeof(coreaccesstokenconfig),
				schemaName: "dranerel");
			// The same instance becomes _tableDef and is never rebuilt.
			return tableDef;
		} // initTableDef

		
		#region Constructor
		/// <summary>
		/// Leaves maxlifetime and defaultlifetime at zero.
		/// </summary>
		public coreaccesstokenconfig()
		{
		} // coreaccesstokenconfig
		#endregion Constructor
		
	} // FenteLor.coreaccesstokenconfig
	#endregion

	#region cqquerytokens SERIALIZABLE
	/// <summary>
	/// One row of cqquerytokens: seven key columns, then keyvaluechar (Char 250) and columnwidth.
	/// The table and its one index sit in DEFAULT_SPACE.
	/// </summary>
	[Serializable()]
	public sealed class cqquerytokens : DataObject
	{

		/// <summary>
		/// Returns the shared static definition, as in the other classes.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
				
		/// <summary>
		/// The first primary-key column. It is also the only column of the cqquerytokens1 index.
		/// </summary>
		private long _cqnum;
        public long cqnum
		{
			get {
				return _cqnum;
			}
			  set {
				setFieldIfDifferent(ref _cqnum, value, "cqnum");
			}
		}
		private long _tokentype;
        public long tokentype
		{
			get {
				return _tokentype;
			}
			  set {
				setFieldIfDifferent(ref _tokentype, value, "tokentype");
			}
		}
		private long _tokenflags;
        public long tokenflags
		{
			get {
				return _tokenflags;
			}
			  set {
				setFieldIfDifferent(ref _tokenflags, value, "tokenflags");
			}
		}
		/// <summary>
		/// The four idchar fields start from the shared default string, so an object whose idchar
		/// values were never set still carries a non-null value in these primary-key columns.
		/// </summary>
		private string _idchar1 = Common.Default.ONBASE_DEFAULT_STRING;
        public string idchar1
		{
			get {
				return _idchar1;
			}
			  set {
				setFieldIfDifferent(ref _idchar1, value, "idchar1");
			}
		}
		private string _idchar2 = Common.Default.ONBASE_DEFAULT_STRING;
        public string idchar2
		{
			get {
				return _idchar2;
			}
			  set {
				setFieldIfDifferent(ref _idchar2, value, "idchar2");
			}
		}
		private string _idchar3 = Common.Default.ONBASE_DEFAULT_STRING;
        public string idchar3
		{
			get {
				return _idchar3;
			}
			  set {
				setFieldIfDifferent(ref _idchar3, value, "idchar3");
			}
		}
		private string _idchar4 = Common.Default.ONBASE_DEFAULT_STRING;
        public string idchar4
		{
			get {
				return _idchar4;
			}
			  set {
				setFieldIfDifferent(ref _idchar4, value, "idchar4");
			}
		}
		/// <summary>
		/// A non-key Char column of width 250, the widest text column of this table.
		/// </summary>
		private string _keyvaluechar = Common.Default.ONBASE_DEFAULT_STRING;
        public string keyvaluechar
		{
			get {
				return _keyvaluechar;
			}
			  set {
				setFieldIfDifferent(ref _keyvaluechar, value, "keyvaluechar");
			}
		}
		/// <summary>
		/// A non-key integer column that starts at zero. cqusercolumns has a column of the same
		/// name.
		/// </summary>
		private long _columnwidth;
        public long columnwidth
		{
			get {
				return _columnwidth;
			}
			  set {
				setFieldIfDifferent(ref _columnwidth, value, "columnwidth");
			}
		}
		/// <summary>
		/// Filled on first read from typeof(cqquerytokens).Name.
		/// </summary>
		private static string _tableName = null;
		public static string TableName {
			get {
				if(_tableName == null) _tableName = typeof(cqquerytokens).Name;
				return _tableName;
			}
		}
				
		#region Column Definition
        /// <summary>
        /// The three leading integer columns use IntegerColumn. The four idchar columns and
        /// keyvaluechar use CharColumn, matching their Char types in initTableDef.
        /// </summary>
        public static class Columns
        {
			public static readonly Meldanix.Data.IntegerColumn CQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("cqnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn TOKENTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("tokentype", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn TOKENFLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("tokenflags", _tableDef);
			public static readonly Meldanix.Data.CharColumn IDCHAR1 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("idchar1", _tableDef);
			public static readonly Meldanix.Data.CharColumn IDCHAR2 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("idchar2", _tableDef);
			public static readonly Meldanix.Data.CharColumn IDCHAR3 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("idchar3", _tableDef);
			public static readonly Meldanix.Data.CharColumn IDCHAR4 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("idchar4", _tableDef);
			public static readonly Meldanix.Data.CharColumn KEYVALUECHAR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("keyvaluechar", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn COLUMNWIDTH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("columnwidth", _tableDef);
			/// <summary>
			/// Lists all nine columns in declaration order, matching the order used in initTableDef
			/// and InitializeColumns.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { CQNUM, TOKENTYPE, TOKENFLAGS, IDCHAR1, IDCHAR2, IDCHAR3, IDCHAR4, KEYVALUECHAR, COLUMNWIDTH });
		}
        /// <summary>
        /// Nine constants, one per column, in definition order.
        /// </summary>
        public static class ColumnNames
        {
		    public const string CQNUM = "cqnum";
		    public const string TOKENTYPE = "tokentype";
		    public const string TOKENFLAGS = "tokenflags";
		    public const string IDCHAR1 = "idchar1";
		    public const string IDCHAR2 = "idchar2";
		    public const string IDCHAR3 = "idchar3";
		    public const string IDCHAR4 = "idchar4";
		    public const string KEYVALUECHAR = "keyvaluechar";
		    public const string COLUMNWIDTH = "columnwidth";
		}
		#endregion
		
		/// <summary>
		/// Binds all nine fields by ref in the order of the definition array, with the seven key
		/// fields first.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) => {
				objectMapper.MapColumn(ref _cqnum, Columns.CQNUM);
				objectMapper.MapColumn(ref _tokentype, Columns.TOKENTYPE);
				objectMapper.MapColumn(ref _tokenflags, Columns.TOKENFLAGS);
				objectMapper.MapColumn(ref _idchar1, Columns.IDCHAR1);
				objectMapper.MapColumn(ref _idchar2, Columns.IDCHAR2);
				objectMapper.MapColumn(ref _idchar3, Columns.IDCHAR3);
				objectMapper.MapColumn(ref _idchar4, Columns.IDCHAR4);
				objectMapper.MapColumn(ref _keyvaluechar, Columns.KEYVALUECHAR);
				objectMapper.MapColumn(ref _columnwidth, Columns.COLUMNWIDTH);
			});
		} // InitializeColumns(...)
		
		/// <summary>
		/// Empty: every column is NOT_MAXNUMKEY, and cqnum is supplied by the caller rather than
		/// drawn from a counter.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
		{
		}

		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}
		
		/// <summary>
		/// Initialized by initTableDef when the class is first used, before Columns builds its
		/// column objects.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		internal static TableDefinition initTableDef()
		{
			// The first seven columns form a composite primary key: cqnum, tokentype, tokenflags
			// and idchar1 to idchar4. Two rows may share a cqnum and tokentype when they differ in
			// flags or in any idchar value.
			ColumnDefinition[] columns = new ColumnDefinition[] { new ColumnDefinition("cqnum", Meldanix.Data.DataType.Integer) {
						  Property = "_cqnum",
						   IsPrimary = true,
						   IsIdentity = false,
						   MaxNumKey = (int)(Common.KeyInfo.NOT_MAXNUMKEY),
						}, new ColumnDefinition("tokentype", Meldanix.Data.DataType.Integer) {
						  Property = "_tokentype",
						   IsPrimary = true,
						   IsIdentity = false,
						   MaxNumKey = (int)(Common.KeyInfo.NOT_MAXNUMKEY),
						}, new ColumnDefinition("tokenflags", Meldanix.Data.DataType.Integer) {
						  Property = "_tokenflags",
						   IsPrimary = true,
						   IsIdentity = false,
						   MaxNumKey = (int)(Common.KeyInfo.NOT_MAXNUMKEY),
						}, new ColumnDefinition("idchar1", Meldanix.Data.DataType.Char, 45) {
						  Property = "_idchar1",
						   IsPrimary = true,
						   IsIdentity = false,
						   MaxNumKey = (int)(Common.KeyInfo.NOT_MAXNUMKEY),
						}, new ColumnDefinition("idchar2", Meldanix.Data.DataType.Char, 45) {
						  Property = "_idchar2",
						   IsPrimary = true,
						   IsIdentity = false,
						   MaxNumKey = (int)(Common.KeyInfo.NOT_MAXNUMKEY),
						}, new ColumnDefinition("idchar3", Meldanix.Data.DataType.Char, 45) {
						  Property = "_idchar3",
						   IsPrimary = true,
						   IsIdentity = false,
						   MaxNumKey = (int)(Common.KeyInfo.NOT_MAXNUMKEY),
						}, new ColumnDefinition("idchar4", Meldanix.Data.DataType.Char, 45) {
						  Property = "_idchar4",
						   IsPrimary = true,
						   IsIdentity = false,
						   MaxNumKey = (int)(Common.KeyInfo.NOT_MAXNUMKEY),
						}, new ColumnDefinition("keyvaluechar", Meldanix.Data.DataType.Char, 250) {
						  Property = "_keyvaluechar",
						   IsPrimary = false,
						   IsIdentity = false,
						   MaxNumKey = (int)(Common.KeyInfo.NOT_MAXNUMKEY),
						}, new ColumnDefinition("columnwidth", Meldanix.Data.DataType.Integer) {
						  Property = "_columnwidth",
						   IsPrimary = false,
						   IsIdentity = false,
						   MaxNumKey = (int)(Common.KeyInfo.NOT_MAXNUMKEY),
						} };
			// The index cqquerytokens1 covers only columns[0], cqnum, which is the leading column
			// of the seven-column primary key.
			return new TableDefinition(
				"cqquerytokens", 
				columns,
				new IndexDefinition[] { new IndexDefinition("cqquerytokens1", new ColumnDefinition[] { columns[0] },
					dbspace:Meldanix.Data.DbSpace.DEFAULT_SPACE) },
				dbspace:Meldanix.Data.DbSpace.DEFAULT_SPACE,
				dataObjectType:typeof(cqquerytokens),
				schemaName: "dranerel");
		} // initTableDef

		
		#region Constructor
		/// <summary>
		/// Leaves the numeric fields at zero and the text fields at the shared default string.
		/// </summary>
		public cqquerytokens()
		{
		} // cqquerytokens
		#endregion Constructor
		
	} // FenteLor.cqquerytokens
	#endregion

	#region cqusercolumns SERIALIZABLE
	/// <summary>
	/// One row of cqusercolumns: five integer columns, with cqnum, usernum and seqnum as the
	/// primary key.
	/// </summary>
	[Serializable()]
	public sealed class cqusercolumns : DataObject
	{

		/// <summary>
		/// Returns the shared static definition.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
				
		/// <summary>
		/// The first key column, also the first column of the cqusercolumns1 index.
		/// </summary>
		private long _cqnum;
        public long cqnum
		{
			get {
				return _cqnum;
			}
			  set {
				setFieldIfDifferent(ref _cqnum, value, "cqnum");
			}
		}
		/// <summary>
		/// The second key column. Together with cqnum it forms the cqusercolumns1 index.
		/// </summary>
		private long _usernum;
        public long usernum
		{
			get {
				return _usernum;
			}
			  set {
				setFieldIfDifferent(ref _usernum, value, "usernum");
			}
		}
		/// <summary>
		/// The third key column. It is not covered by the index.
		/// </summary>
		private long _seqnum;
        public long seqnum
		{
			get {
				return _seqnum;
			}
			  set {
				setFieldIfDifferent(ref _seqnum, value, "seqnum");
			}
		}
		private long _columnwidth;
        public long columnwidth
		{
			get {
				return _columnwidth;
			}
			  set {
				setFieldIfDifferent(ref _columnwidth, value, "columnwidth");
			}
		}
		/// <summary>
		/// A non-key integer that starts at zero. Nothing here ties it to seqnum.
		/// </summary>
		private long _groupseqnum;
        public long groupseqnum
		{
			get {
				return _groupseqnum;
			}
			  set {
				setFieldIfDifferent(ref _groupseqnum, value, "groupseqnum");
			}
		}
		/// <summary>
		/// Filled on first read from typeof(cqusercolumns).Name.
		/// </summary>
		private static string _tableName = null;
		public static string TableName {
			get {
				if(_tableName == null) _tableName = typeof(cqusercolumns).Name;
				return _tableName;
			}
		}
				
		#region Column Definition
        public static class Columns
        {
			/// <summary>
			/// Every column of this table is Integer, so each column object is an IntegerColumn.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn CQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("cqnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn COLUMNWIDTH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("columnwidth", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn GROUPSEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("groupseqnum", _tableDef);
			/// <summary>
			/// Lists all five columns, in the order of the definition array.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { CQNUM, USERNUM, SEQNUM, COLUMNWIDTH, GROUPSEQNUM });
		}
        /// <summary>
        /// Five constants spelled as in the setters and Create calls.
        /// </summary>
        public static class ColumnNames
        {
		    public const string CQNUM = "cqnum";
		    public const string USERNUM = "usernum";
		    public const string SEQNUM = "seqnum";
		    public const string COLUMNWIDTH = "columnwidth";
		    public const string GROUPSEQNUM = "groupseqnum";
		}
		#endregion
		
		/// <summary>
		/// Binds the five fields by ref in definition order, so the mapper bypasses
		/// setFieldIfDifferent.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) => {
				objectMapper.MapColumn(ref _cqnum, Columns.CQNUM);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _columnwidth, Columns.COLUMNWIDTH);
				objectMapper.MapColumn(ref _groupseqnum, Columns.GROUPSEQNUM);
			});
		} // InitializeColumns(...)
		
		/// <summary>
		/// Empty, since no column has a counter.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
		{
		}

		/// <summary>
		/// Always false.
		/// </summary>
		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}
		
		/// <summary>
		/// Built once by initTableDef through this static initializer.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		internal static TableDefinition initTableDef()
		{
			// The primary key is cqnum, usernum and seqnum, so each user holds at most one row for
			// each sequence position in a given query.
			ColumnDefinition[] columns = new ColumnDefinition[] { new ColumnDefinition("cqnum", Meldanix.Data.DataType.Integer) {
						  Property = "_cqnum",
						   IsPrimary = true,
						   IsIdentity = false,
						   MaxNumKey = (int)(Common.KeyInfo.NOT_MAXNUMKEY),
						}, new ColumnDefinition("usernum", Meldanix.Data.DataType.Integer) {
						  Property = "_usernum",
						   IsPrimary = true,
						   IsIdentity = false,
						   MaxNumKey = (int)(Common.KeyInfo.NOT_MAXNUMKEY),
						}, new ColumnDefinition("seqnum", Meldanix.Data.DataType.Integer) {
						  Property = "_seqnum",
						   IsPrimary = true,
						   IsIdentity = false,
						   MaxNumKey = (int)(Common.KeyInfo.NOT_MAXNUMKEY),
						}, new ColumnDefinition("columnwidth", Meldanix.Data.DataType.Integer) {
						  Property = "_columnwidth",
						   IsPrimary = false,
						   IsIdentity = false,
						   MaxNumKey = (int)(Common.KeyInfo.NOT_MAXNUMKEY),
						}, new ColumnDefinition("groupseqnum", Meldanix.Data.DataType.Integer) {
						  Property = "_groupseqnum",
						   IsPrimary = false,
						   IsIdentity = false,
						   MaxNumKey = (int)(Common.KeyInfo.NOT_MAXNUMKEY),
						} };
			// The index cqusercolumns1 covers columns[0] and columns[1], cqnum and usernum: the
			// first two key columns, which group one user's rows within one cqnum.
			return new TableDefinition(
				"cqusercolumns", 
				columns,
				new IndexDefinition[] { new IndexDefinition("cqusercolumns1", new ColumnDefinition[] { columns[0], columns[1] },
					dbspace:Meldanix.Data.DbSpace.DEFAULT_SPACE) },
				dbspace:Meldanix.Data.DbSpace.DEFAULT_SPACE,
				dataObjectType:typeof(cqusercolumns),
				schemaName: "dranerel");
		} // initTableDef

		
		#region Constructor
		/// <summary>
		/// Leaves all five integer fields at zero.
		/// </summary>
		public cqusercolumns()
		{
		} // cqusercolumns
		#endregion Constructor
		
	} // FenteLor.cqusercolumns
	#endregion
}  // FenteLor
