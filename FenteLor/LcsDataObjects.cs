/*
 * Declares six serializable data objects, each of which maps one database table onto private long
 * or string fields. Each class builds its TableDefinition once in a static initializer and returns
 * it from GetTableDefinition. Its nested Columns class creates typed column handles from that same
 * definition, and InitializeColumns binds each private field by ref to its handle. Property
 * setters send every change through the base class's setFieldIfDifferent, together with the column
 * name. Because Columns reads _tableDef, the outer static initializer has to finish before Columns
 * is first used, so initTableDef must never touch Columns.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	#region lctransitionprops
	#region DataObject

	/// <summary>
	/// Row object for the lctransitionprops table, keyed by transitnum, propertyname and elementloc
	/// together. For example, rows (7, "x", 0) and (7, "x", 1) are separate records because
	/// elementloc differs.
	/// </summary>
	[Serializable]
	public sealed class lctransitionprops : Meldanix.Data.DataObject
	{
		#region Initialization

		public lctransitionprops()
		{
		}

		/// <summary>
		/// Built once when the type is initialized and then shared by every instance and by the
		/// nested Columns class. If initTableDef read Columns, Columns would see this field still
		/// null during outer type initialization.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Returns the shared static definition rather than building a new one, so all instances
		/// describe the table with the same object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion Initialization

		/// <summary>
		/// The kinds of value a propertyvalue holds, numbered as WorkflowPropertyDataType (Int64 is 2).
		/// </summary>
		public enum PropertytypeValues : long
		{
			/// <summary>
			/// The only member declared. propertytype is stored as a plain long, so a caller
			/// compares it with (long)PropertytypeValues.AS_LONG, which is 2, or casts the stored
			/// value to this enum.
			/// </summary>
			AS_LONG = 2,
		}

		#region Properties

		public long transitnum
		{
			get { return _transitnum; }
			// The column name passed here matches the ColumnNames constant and the name in
			// initTableDef.
			set { setFieldIfDifferent(ref _transitnum, value, "transitnum"); }
		}

		public string propertyname
		{
			get { return _propertyname; }
			set { setFieldIfDifferent(ref _propertyname, value, "propertyname"); }
		}

		/// <summary>
		/// Holds the value as text whatever its kind; propertytype records which kind it is, and
		/// the column is declared as Char of width 255.
		/// </summary>
		public string propertyvalue
		{
			get { return _propertyvalue; }
			set { setFieldIfDifferent(ref _propertyvalue, value, "propertyvalue"); }
		}

		/// <summary>
		/// Kept as long instead of PropertytypeValues, so any number read from the table fits,
		/// including numbers the enum does not name.
		/// </summary>
		public long propertytype
		{
			get { return _propertytype; }
			set { setFieldIfDifferent(ref _propertytype, value, "propertytype"); }
		}

		/// <summary>
		/// Third part of the primary key and of the unique index lctransitionprops1, even though it
		/// is declared after the non-key columns.
		/// </summary>
		public long elementloc
		{
			get { return _elementloc; }
			set { setFieldIfDifferent(ref _elementloc, value, "elementloc"); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		/// <summary>
		/// The string fields start from a shared default constant, so a new unsaved object does not
		/// hold null in these columns.
		/// </summary>
		private string _propertyname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _propertyvalue = Common.Default.ONBASE_DEFAULT_STRING;

		#endregion Properties

		#region Other Members

		private long _transitnum;
		private long _propertytype;
		private long _elementloc;
		private long _flags;

		private static string _tableName;
		/// <summary>
		/// Gives the CLR type name, which is the same text as the table name passed to
		/// TableDefinition; renaming the class would change this value but not the definition. The
		/// cache is filled on first read.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null) { _tableName = typeof(lctransitionprops).Name; }
				return _tableName;
			}
		}

		/// <summary>
		/// Registers a callback that takes the mapper and passes each field by ref, so the mapper
		/// can read or assign the field directly. The calls follow the order of the columns in
		/// initTableDef and Columns.All.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(
				(objectMapper) =>
				{
					objectMapper.MapColumn(ref _transitnum, Columns.TRANSITNUM);
					objectMapper.MapColumn(ref _propertyname, Columns.PROPERTYNAME);
					objectMapper.MapColumn(ref _propertyvalue, Columns.PROPERTYVALUE);
					objectMapper.MapColumn(ref _propertytype, Columns.PROPERTYTYPE);
					objectMapper.MapColumn(ref _elementloc, Columns.ELEMENTLOC);
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				}
			);
		}

		/// <summary>
		/// Does nothing for this table: no column is an identity column, and the key fields get
		/// their values only through the properties in the code shown.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration => false;

		/// <summary>
		/// The Property strings must equal the private field names exactly; they are plain strings,
		/// so renaming a field without updating them is not caught at compile time. propertyname is
		/// Char of width 64 and propertyvalue is Char of width 255.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cols = new ColumnDefinition[] {
				new ColumnDefinition("transitnum", DataType.Integer) { Property = "_transitnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("propertyname", DataType.Char, 64) { Property = "_propertyname", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("propertyvalue", DataType.Char, 255) { Property = "_propertyvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("propertytype", DataType.Integer) { Property = "_propertytype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("elementloc", DataType.Integer) { Property = "_elementloc", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};

			// The indexed columns are picked by position in cols (0, 1 and 4: transitnum,
			// propertyname and elementloc). This is exactly the primary key, marked IsUnique.
			// Reordering cols would silently change which columns get indexed.
			IndexDefinition[] index_defs = new IndexDefinition[] {
					new IndexDefinition("lctransitionprops1", dbspace: DbSpace.Search,
						columns: new ColumnDefinition[] {
							cols[0],
							cols[1],
							cols[4],
						}) { IsUnique = true }
			};

			// The table and its index are both placed in DbSpace.Search, and the last argument is
			// passed as it stands for every table in this document.
			return new TableDefinition("lctransitionprops", cols, index_defs, DbSpace.Search, typeof(lctransitionprops), "dranerel");
		}

		#endregion Other Members

		#region DatabaseColumns

		/// <summary>
		/// Each handle is created from _tableDef by the column name used in initTableDef, and
		/// reaching these fields triggers the outer static initialization first if it has not run
		/// yet.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn TRANSITNUM = DatabaseColumn.Create<IntegerColumn>("transitnum", _tableDef);
			public static readonly CharColumn PROPERTYNAME = DatabaseColumn.Create<CharColumn>("propertyname", _tableDef);
			public static readonly CharColumn PROPERTYVALUE = DatabaseColumn.Create<CharColumn>("propertyvalue", _tableDef);
			public static readonly IntegerColumn PROPERTYTYPE = DatabaseColumn.Create<IntegerColumn>("propertytype", _tableDef);
			public static readonly IntegerColumn ELEMENTLOC = DatabaseColumn.Create<IntegerColumn>("elementloc", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// Lists every column in declaration order, for code that needs the whole row rather
			/// than one column.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				TRANSITNUM,
				PROPERTYNAME,
				PROPERTYVALUE,
				PROPERTYTYPE,
				ELEMENTLOC,
				FLAGS,
			});
		}

		/// <summary>
		/// Compile-time copies of the column names for use where a constant is needed; they must
		/// stay equal to the names in initTableDef and Columns.
		/// </summary>
		public static class ColumnNames
		{
			public const string TRANSITNUM = "transitnum";
			public const string PROPERTYNAME = "propertyname";
			public const string PROPERTYVALUE = "propertyvalue";
			public const string PROPERTYTYPE = "propertytype";
			public const string ELEMENTLOC = "elementloc";
			public const string FLAGS = "flags";
		}

		#endregion
	}

	#endregion DataObject
	#endregion lctransitionprops
	#region lcuseroptions
	#region DataObject

	/// <summary>
	/// Row object for the lcuseroptions table, whose primary key is the pair usernum and statenum,
	/// with flags and cqnum as plain data.
	/// </summary>
	[Serializable]
	public sealed class lcuseroptions : Meldanix.Data.DataObject
	{
		#region Initialization

		public lcuseroptions()
		{
		}

		/// <summary>
		/// Created once at type initialization; Columns depends on it already being set, in the
		/// same way as in lctransitionprops.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion Initialization

		#region Properties

		public long usernum
		{
			get { return _usernum; }
			// All four setters go through setFieldIfDifferent with the name of their column, just
			// as in the other classes.
			set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
		}

		public long statenum
		{
			get { return _statenum; }
			set { setFieldIfDifferent(ref _statenum, value, "statenum"); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		public long cqnum
		{
			get { return _cqnum; }
			set { setFieldIfDifferent(ref _cqnum, value, "cqnum"); }
		}

		#endregion Properties

		#region Other Members

		private long _usernum;
		private long _statenum;
		private long _flags;
		private long _cqnum;

		private static string _tableName;
		public static string TableName
		{
			get
			{
				// Lazily caches typeof(lcuseroptions).Name, which spells the same table name given
				// to TableDefinition.
				if (_tableName == null) { _tableName = typeof(lcuseroptions).Name; }
				return _tableName;
			}
		}

		/// <summary>
		/// Binds the four fields by ref in column order; a new column needs an entry here, in
		/// initTableDef and in Columns.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(
				(objectMapper) =>
				{
					objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
					objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);
					objectMapper.MapColumn(ref _cqnum, Columns.CQNUM);
				}
			);
		}

		/// <summary>
		/// Empty; neither key column is an identity column, so key values come only from usernum
		/// and statenum as set on the object.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration => false;

		/// <summary>
		/// Both key columns are Integer and map to long fields.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cols = new ColumnDefinition[] {
				new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("statenum", DataType.Integer) { Property = "_statenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("cqnum", DataType.Integer) { Property = "_cqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};

			// Indexes the two key columns in key order. Unlike lctransitionprops1, IsUnique is not
			// set here.
			IndexDefinition[] index_defs = new IndexDefinition[] {
					new IndexDefinition("lcuseroptions1", dbspace: DbSpace.Search,
						columns: new ColumnDefinition[] {
							cols[0],
							cols[1],
						})
			};

			return new TableDefinition("lcuseroptions", cols, index_defs, DbSpace.Search, typeof(lcuseroptions), "dranerel");
		}

		#endregion Other Members

		#region DatabaseColumns

		public static class Columns
		{
			/// <summary>
			/// Handles are tied to the shared _tableDef by name, so they refer to the same
			/// definition that GetTableDefinition returns.
			/// </summary>
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>("statenum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn CQNUM = DatabaseColumn.Create<IntegerColumn>("cqnum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				USERNUM,
				STATENUM,
				FLAGS,
				CQNUM,
			});
		}

		public static class ColumnNames
		{
			public const string USERNUM = "usernum";
			public const string STATENUM = "statenum";
			public const string FLAGS = "flags";
			public const string CQNUM = "cqnum";
		}

		#endregion
	}

	#endregion DataObject
	#endregion lcuseroptions
	#region lcxcalendar
	#region DataObject

	/// <summary>
	/// Row object for the lcxcalendar table, with one row per lcnum and wcalnum pair plus flags.
	/// </summary>
	[Serializable]
	public sealed class lcxcalendar : Meldanix.Data.DataObject
	{
		#region Initialization

		public lcxcalendar()
		{
		}

		/// <summary>
		/// Shared static definition, set before Columns can read it.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion Initialization

		#region Properties

		public long lcnum
		{
			get { return _lcnum; }
			set { setFieldIfDifferent(ref _lcnum, value, "lcnum"); }
		}

		/// <summary>
		/// Second half of the primary key; on its own it is not indexed.
		/// </summary>
		public long wcalnum
		{
			get { return _wcalnum; }
			set { setFieldIfDifferent(ref _wcalnum, value, "wcalnum"); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		#endregion Properties

		#region Other Members

		private long _lcnum;
		private long _wcalnum;
		private long _flags;

		private static string _tableName;
		public static string TableName
		{
			get
			{
				// Caches the type name on first read; it matches the table name used in
				// initTableDef.
				if (_tableName == null) { _tableName = typeof(lcxcalendar).Name; }
				return _tableName;
			}
		}

		/// <summary>
		/// Maps lcnum, wcalnum and flags by ref, in the same order as the column list.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(
				(objectMapper) =>
				{
					objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
					objectMapper.MapColumn(ref _wcalnum, Columns.WCALNUM);
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				}
			);
		}

		/// <summary>
		/// No key generation: both key columns are set by callers through lcnum and wcalnum.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration => false;

		/// <summary>
		/// The key is lcnum plus wcalnum, so one lcnum can appear with many wcalnum values, for
		/// example (5, 1) and (5, 2).
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cols = new ColumnDefinition[] {
				new ColumnDefinition("lcnum", DataType.Integer) { Property = "_lcnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("wcalnum", DataType.Integer) { Property = "_wcalnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};

			// Only lcnum is indexed, so the index serves lookups by lcnum alone; wcalnum is not
			// part of it.
			IndexDefinition[] index_defs = new IndexDefinition[] {
					new IndexDefinition("lcxcalendar1", dbspace: DbSpace.Search,
						columns: new ColumnDefinition[] {
							cols[0],
						})
			};

			return new TableDefinition("lcxcalendar", cols, index_defs, DbSpace.Search, typeof(lcxcalendar), "dranerel");
		}

		#endregion Other Members

		#region DatabaseColumns

		public static class Columns
		{
			public static readonly IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>("lcnum", _tableDef);
			public static readonly IntegerColumn WCALNUM = DatabaseColumn.Create<IntegerColumn>("wcalnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// Column list in declaration order, matching the map action and initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				LCNUM,
				WCALNUM,
				FLAGS,
			});
		}

		public static class ColumnNames
		{
			public const string LCNUM = "lcnum";
			public const string WCALNUM = "wcalnum";
			public const string FLAGS = "flags";
		}

		#endregion
	}

	#endregion DataObject
	#endregion lcxcalendar
	#region lcxorgchart
	#region DataObject

	/// <summary>
	/// Row object for the lcxorgchart table, built the same way as lcxcalendar but with orgchartnum
	/// as the second key column.
	/// </summary>
	[Serializable]
	public sealed class lcxorgchart : Meldanix.Data.DataObject
	{
		#region Initialization

		public lcxorgchart()
		{
		}

		/// <summary>
		/// Shared definition, initialized before the nested Columns class reads it.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion Initialization

		#region Properties

		public long lcnum
		{
			get { return _lcnum; }
			set { setFieldIfDifferent(ref _lcnum, value, "lcnum"); }
		}

		/// <summary>
		/// Second key column; it takes part in the primary key but not in the lcxorgchart1 index.
		/// </summary>
		public long orgchartnum
		{
			get { return _orgchartnum; }
			set { setFieldIfDifferent(ref _orgchartnum, value, "orgchartnum"); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		#endregion Properties

		#region Other Members

		private long _lcnum;
		private long _orgchartnum;
		private long _flags;

		private static string _tableName;
		public static string TableName
		{
			get
			{
				// Returns the cached type name, the same text as the table name in initTableDef.
				if (_tableName == null) { _tableName = typeof(lcxorgchart).Name; }
				return _tableName;
			}
		}

		/// <summary>
		/// Passes each field by ref so the mapper works on this instance's storage directly.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(
				(objectMapper) =>
				{
					objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
					objectMapper.MapColumn(ref _orgchartnum, Columns.ORGCHARTNUM);
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				}
			);
		}

		/// <summary>
		/// Does nothing; the key pair lcnum and orgchartnum is supplied by the caller.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration => false;

		/// <summary>
		/// The composite key (lcnum, orgchartnum) lets one lcnum link to several orgchartnum
		/// values.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cols = new ColumnDefinition[] {
				new ColumnDefinition("lcnum", DataType.Integer) { Property = "_lcnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("orgchartnum", DataType.Integer) { Property = "_orgchartnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};

			// Indexes lcnum only, the same shape as lcxcalendar1.
			IndexDefinition[] index_defs = new IndexDefinition[] {
					new IndexDefinition("lcxorgchart1", dbspace: DbSpace.Search,
						columns: new ColumnDefinition[] {
							cols[0],
						})
			};

			return new TableDefinition("lcxorgchart", cols, index_defs, DbSpace.Search, typeof(lcxorgchart), "dranerel");
		}

		#endregion Other Members

		#region DatabaseColumns

		public static class Columns
		{
			/// <summary>
			/// Created by column name against _tableDef; names must match initTableDef.
			/// </summary>
			public static readonly IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>("lcnum", _tableDef);
			public static readonly IntegerColumn ORGCHARTNUM = DatabaseColumn.Create<IntegerColumn>("orgchartnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				LCNUM,
				ORGCHARTNUM,
				FLAGS,
			});
		}

		public static class ColumnNames
		{
			public const string LCNUM = "lcnum";
			public const string ORGCHARTNUM = "orgchartnum";
			public const string FLAGS = "flags";
		}

		#endregion
	}

	#endregion DataObject
	#endregion lcxorgchart
	#region lcxstate
	#region DataObject

	/// <summary>
	/// Row object for the lcxstate table. Its key is statenum plus lcnum, and the remaining six
	/// long columns carry the state's other data.
	/// </summary>
	[Serializable]
	public sealed class lcxstate : Meldanix.Data.DataObject
	{
		#region Initialization

		public lcxstate()
		{
		}

		/// <summary>
		/// Shared definition, built once before Columns is touched.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion Initialization

		#region Properties

		public long statenum
		{
			get { return _statenum; }
			// First key column; the index lists it second.
			set { setFieldIfDifferent(ref _statenum, value, "statenum"); }
		}

		public long lcnum
		{
			get { return _lcnum; }
			set { setFieldIfDifferent(ref _lcnum, value, "lcnum"); }
		}

		/// <summary>
		/// xpos, ypos, checkvalue, seqnum and zindex are all non-key Integer columns held as long.
		/// </summary>
		public long xpos
		{
			get { return _xpos; }
			set { setFieldIfDifferent(ref _xpos, value, "xpos"); }
		}

		public long ypos
		{
			get { return _ypos; }
			set { setFieldIfDifferent(ref _ypos, value, "ypos"); }
		}

		public long checkvalue
		{
			get { return _checkvalue; }
			set { setFieldIfDifferent(ref _checkvalue, value, "checkvalue"); }
		}

		public long seqnum
		{
			get { return _seqnum; }
			set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
		}

		public long zindex
		{
			get { return _zindex; }
			set { setFieldIfDifferent(ref _zindex, value, "zindex"); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		#endregion Properties

		#region Other Members

		private long _statenum;
		private long _lcnum;
		private long _xpos;
		private long _ypos;
		private long _checkvalue;
		private long _seqnum;
		private long _zindex;
		private long _flags;

		private static string _tableName;
		public static string TableName
		{
			get
			{
				// Caches typeof(lcxstate).Name, which equals the table name in initTableDef.
				if (_tableName == null) { _tableName = typeof(lcxstate).Name; }
				return _tableName;
			}
		}

		/// <summary>
		/// Maps all eight fields by ref, in the order of cols and Columns.All.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(
				(objectMapper) =>
				{
					objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
					objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
					objectMapper.MapColumn(ref _xpos, Columns.XPOS);
					objectMapper.MapColumn(ref _ypos, Columns.YPOS);
					objectMapper.MapColumn(ref _checkvalue, Columns.CHECKVALUE);
					objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
					objectMapper.MapColumn(ref _zindex, Columns.ZINDEX);
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				}
			);
		}

		/// <summary>
		/// Empty; statenum and lcnum are set on the object by callers.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration => false;

		/// <summary>
		/// Declares statenum before lcnum, and both are primary.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cols = new ColumnDefinition[] {
				new ColumnDefinition("statenum", DataType.Integer) { Property = "_statenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("lcnum", DataType.Integer) { Property = "_lcnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("xpos", DataType.Integer) { Property = "_xpos", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("ypos", DataType.Integer) { Property = "_ypos", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("checkvalue", DataType.Integer) { Property = "_checkvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("seqnum", DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("zindex", DataType.Integer) { Property = "_zindex", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};

			// The index uses cols[1] then cols[0], so lcnum leads and statenum follows, the
			// reverse of declaration order. This suits lookups by lcnum alone or by lcnum and
			// statenum together.
			IndexDefinition[] index_defs = new IndexDefinition[] {
					new IndexDefinition("lcxstate1", dbspace: DbSpace.Search,
						columns: new ColumnDefinition[] {
							cols[1],
							cols[0],
						})
			};

			return new TableDefinition("lcxstate", cols, index_defs, DbSpace.Search, typeof(lcxstate), "dranerel");
		}

		#endregion Other Members

		#region DatabaseColumns

		public static class Columns
		{
			public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>("statenum", _tableDef);
			public static readonly IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>("lcnum", _tableDef);
			public static readonly IntegerColumn XPOS = DatabaseColumn.Create<IntegerColumn>("xpos", _tableDef);
			public static readonly IntegerColumn YPOS = DatabaseColumn.Create<IntegerColumn>("ypos", _tableDef);
			public static readonly IntegerColumn CHECKVALUE = DatabaseColumn.Create<IntegerColumn>("checkvalue", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly IntegerColumn ZINDEX = DatabaseColumn.Create<IntegerColumn>("zindex", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// Eight handles in declaration order, not in index order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				STATENUM,
				LCNUM,
				XPOS,
				YPOS,
				CHECKVALUE,
				SEQNUM,
				ZINDEX,
				FLAGS,
			});
		}

		public static class ColumnNames
		{
			public const string STATENUM = "statenum";
			public const string LCNUM = "lcnum";
			public const string XPOS = "xpos";
			public const string YPOS = "ypos";
			public const string CHECKVALUE = "checkvalue";
			public const string SEQNUM = "seqnum";
			public const string ZINDEX = "zindex";
			public const string FLAGS = "flags";
		}

		#endregion
	}

	#endregion DataObject
	#endregion lcxstate
	#region ldapdomains
	#region DataObject

	/// <summary>
	/// Row object for the ldapdomains table, which has a single column that is also its whole
	/// primary key.
	/// </summary>
	[Serializable]
	public sealed class ldapdomains : Meldanix.Data.DataObject
	{
		#region Initialization

		public ldapdomains()
		{
		}

		/// <summary>
		/// Shared definition, set during type initialization before Columns reads it.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion Initialization

		#region Properties

		public string validdomain
		{
			get { return _validdomain; }
			// Sets the only column, which is also the key, so changing it on a loaded object
			// changes which row it identifies.
			set { setFieldIfDifferent(ref _validdomain, value, "validdomain"); }
		}

		/// <summary>
		/// Starts from the shared default string constant, not null.
		/// </summary>
		private string _validdomain = Common.Default.ONBASE_DEFAULT_STRING;

		#endregion Properties

		#region Other Members

		private static string _tableName;
		public static string TableName
		{
			get
			{
				// Caches the type name, which matches the table name used in initTableDef.
				if (_tableName == null) { _tableName = typeof(ldapdomains).Name; }
				return _tableName;
			}
		}

		/// <summary>
		/// One field mapped by ref to its Char column.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(
				(objectMapper) =>
				{
					objectMapper.MapColumn(ref _validdomain, Columns.VALIDDOMAIN);
				}
			);
		}

		/// <summary>
		/// No generated key; the key is the validdomain text itself.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration => false;

		/// <summary>
		/// The key is a Char column of width 100.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cols = new ColumnDefinition[] {
				new ColumnDefinition("validdomain", DataType.Char, 100) { Property = "_validdomain", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
			};

			// An empty array rather than null: this table declares no indexes beyond its primary
			// key.
			IndexDefinition[] index_defs = new IndexDefinition[] { };

			return new TableDefinition("ldapdomains", cols, index_defs, DbSpace.Search, typeof(ldapdomains), "dranerel");
		}

		#endregion Other Members

		#region DatabaseColumns

		public static class Columns
		{
			public static readonly CharColumn VALIDDOMAIN = DatabaseColumn.Create<CharColumn>("validdomain", _tableDef);
			/// <summary>
			/// All holds just the one column.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				VALIDDOMAIN,
			});
		}

		public static class ColumnNames
		{
			public const string VALIDDOMAIN = "validdomain";
		}

		#endregion
	}

	#endregion DataObject
	#endregion ldapdomains
}
