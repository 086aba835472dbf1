/*
 * Defines four persisted record types, each a sealed DataObject with typed properties, one shared
 * table definition and column descriptors. Each class builds its TableDefinition once in a static
 * initializer. The nested Columns class then creates column objects bound to that definition, and
 * InitializeColumns gives the builder a lambda that ties each private field to its column. Outside
 * writes go through the base class's setFieldIfDifferent with the property name, while the mapper
 * lambda works on backing fields by reference. SetMaxnumKey fills a primary key that is still zero
 * from KeyGenerator and leaves keys that are already set alone.
 */
using Meldanix.Data;
using FenteLor.Common;
using System;
namespace FenteLor
{
	/// <summary>
	/// Row of the unityconfigitem table: a named configuration value with a description and a
	/// unityhandlernum value. It has its own key in unityconfignum, and a masking flag, cryptotype
	/// and initvectordata are stored beside it.
	/// </summary>
	[System.SerializableAttribute()]
	public sealed class unityconfigitem : DataObject
	{
		/// <summary>
		/// Backing fields are private and are handed by ref to the mapper in InitializeColumns. The
		/// public properties route every outside write through setFieldIfDifferent with the
		/// property name.
		/// </summary>
		private long _unityhandlernum;
		public long unityhandlernum
		{
			get
			{
				return _unityhandlernum;
			}
			set
			{
				setFieldIfDifferent(ref _unityhandlernum, value, nameof(unityhandlernum));
			}
		}
		/// <summary>
		/// String fields start from Default.ONBASE_DEFAULT_STRING rather than null, so a new object
		/// that is never loaded still holds that default in each text column.
		/// </summary>
		private string _unityconfigname = Default.ONBASE_DEFAULT_STRING;
		public string unityconfigname
		{
			get
			{
				return _unityconfigname;
			}
			set
			{
				setFieldIfDifferent(ref _unityconfigname, value, nameof(unityconfigname));
			}
		}
		/// <summary>
		/// initTableDef declares this column with length 512, twice the 255 given to the name and
		/// description columns.
		/// </summary>
		private string _unityconfigvalue = Default.ONBASE_DEFAULT_STRING;
		public string unityconfigvalue
		{
			get
			{
				return _unityconfigvalue;
			}
			set
			{
				setFieldIfDifferent(ref _unityconfigvalue, value, nameof(unityconfigvalue));
			}
		}
		private string _unityconfigdesc = Default.ONBASE_DEFAULT_STRING;
		public string unityconfigdesc
		{
			get
			{
				return _unityconfigdesc;
			}
			set
			{
				setFieldIfDifferent(ref _unityconfigdesc, value, nameof(unityconfigdesc));
			}
		}
		/// <summary>
		/// Starts at 0 as the long default, and SetMaxnumKey treats that 0 as the sign that no key
		/// has been assigned yet.
		/// </summary>
		private long _unityconfignum;
		public long unityconfignum
		{
			get
			{
				return _unityconfignum;
			}
			set
			{
				setFieldIfDifferent(ref _unityconfignum, value, nameof(unityconfignum));
			}
		}
		/// <summary>
		/// Kept as a long in an INTEGER column rather than a bool. This class gives no meaning to
		/// particular values.
		/// </summary>
		private long _ismasked;
		public long ismasked
		{
			get
			{
				return _ismasked;
			}
			set
			{
				setFieldIfDifferent(ref _ismasked, value, nameof(ismasked));
			}
		}
		/// <summary>
		/// cryptotype and initvectordata are only stored and mapped here. Nothing in this class
		/// reads or acts on them.
		/// </summary>
		private long _cryptotype;
		public long cryptotype
		{
			get
			{
				return _cryptotype;
			}
			set
			{
				setFieldIfDifferent(ref _cryptotype, value, nameof(cryptotype));
			}
		}
		private string _initvectordata = Default.ONBASE_DEFAULT_STRING;
		public string initvectordata
		{
			get
			{
				return _initvectordata;
			}
			set
			{
				setFieldIfDifferent(ref _initvectordata, value, nameof(initvectordata));
			}
		}
		/// <summary>
		/// initTableDef builds this once per type as the class initializes. The nested Columns
		/// class and GetTableDefinition both read this same instance.
		/// </summary>
		[System.NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Declared after _tableDef, so this null initializer runs after initTableDef has already
		/// read TableName. The getter then fills the cache again on its next use, and both times it
		/// yields "unityconfigitem".
		/// </summary>
		private static string _tableName = null;
		/// <summary>
		/// Name of the table associated with this database object type.
		///</summary>
		public static string TableName
		{
			get
			{
				// Lazily caches the CLR type name. initTableDef derives the table and index names
				// from it, so renaming the class renames the table.
				if (_tableName == null)
				{
					_tableName = typeof(unityconfigitem).Name;
				}
				return _tableName;
			}
		}
		/// <summary>
		/// Returns the shared static definition, so every instance of the type reports the same
		/// object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region Column Helpers

		/// <summary>
		/// Passes the builder a lambda instead of mapping directly. Each MapColumn call inside it
		/// gets the backing field by ref, so values moved through it do not pass through the
		/// property setters.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				// Pairs each field with the column of the same name. Adding a column needs a
				// field, a ColumnNames constant, a Columns entry, a ColumnDefinition and a line
				// here.
				objectMapper.MapColumn(ref _unityhandlernum, Columns.UNITYHANDLERNUM);
				objectMapper.MapColumn(ref _unityconfigname, Columns.UNITYCONFIGNAME);
				objectMapper.MapColumn(ref _unityconfigvalue, Columns.UNITYCONFIGVALUE);
				objectMapper.MapColumn(ref _unityconfigdesc, Columns.UNITYCONFIGDESC);
				objectMapper.MapColumn(ref _unityconfignum, Columns.UNITYCONFIGNUM);
				objectMapper.MapColumn(ref _ismasked, Columns.ISMASKED);
				objectMapper.MapColumn(ref _cryptotype, Columns.CRYPTOTYPE);
				objectMapper.MapColumn(ref _initvectordata, Columns.INITVECTORDATA);
			});
		}

		/// <summary>
		/// Raw column-name strings. Both initTableDef and Columns use them, so the table definition
		/// and the column objects agree on names.
		/// </summary>
		public static class ColumnNames
		{
			public const string UNITYHANDLERNUM = "unityhandlernum";
			public const string UNITYCONFIGNAME = "unityconfigname";
			public const string UNITYCONFIGVALUE = "unityconfigvalue";
			public const string UNITYCONFIGDESC = "unityconfigdesc";
			public const string UNITYCONFIGNUM = "unityconfignum";
			public const string ISMASKED = "ismasked";
			public const string CRYPTOTYPE = "cryptotype";
			public const string INITVECTORDATA = "initvectordata";
		}

		/// <summary>
		/// Its static initializers read the outer _tableDef, and reading that field first completes
		/// the outer type's initialization. Each column is therefore created against the finished
		/// table definition.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// The column class follows the DataType in initTableDef: INTEGER columns use
			/// IntegerColumn and CHAR columns use CharColumn.
			/// </summary>
			public static readonly IntegerColumn UNITYHANDLERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.UNITYHANDLERNUM, _tableDef);
			public static readonly CharColumn UNITYCONFIGNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.UNITYCONFIGNAME, _tableDef);
			public static readonly CharColumn UNITYCONFIGVALUE = DatabaseColumn.Create<CharColumn>(ColumnNames.UNITYCONFIGVALUE, _tableDef);
			public static readonly CharColumn UNITYCONFIGDESC = DatabaseColumn.Create<CharColumn>(ColumnNames.UNITYCONFIGDESC, _tableDef);
			public static readonly IntegerColumn UNITYCONFIGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.UNITYCONFIGNUM, _tableDef);
			public static readonly IntegerColumn ISMASKED = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ISMASKED, _tableDef);
			public static readonly IntegerColumn CRYPTOTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CRYPTOTYPE, _tableDef);
			public static readonly CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>(ColumnNames.INITVECTORDATA, _tableDef);
			/// <summary>
			/// All lists the eight columns in the same order as the ColumnDefinition array in
			/// initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { UNITYHANDLERNUM, UNITYCONFIGNAME, UNITYCONFIGVALUE, UNITYCONFIGDESC, UNITYCONFIGNUM, ISMASKED, CRYPTOTYPE, INITVECTORDATA });
		}
		#endregion

		#region Key Methods

		/// <summary>
		/// Assigns a key only when unityconfignum is still 0. A new object gets the value from
		/// KeyGenerator.GenerateLegacyKey for the given data source, while one already keyed, for
		/// example with 42, keeps 42. Once a nonzero key is set, a second call does not request
		/// another.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (unityconfignum == 0L)
			{
				unityconfignum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UnityConfigNum);
			}
		}

		/// <summary>
		/// Indicates whether this data object type uses non-standard key generation.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			// Always false for this type.
			get
			{
				bool returnVal = false;
				return returnVal;
			}
		}

		#endregion

		/// <summary>
		/// Runs during static initialization through the _tableDef initializer, so it must not
		/// touch Columns, whose initializers need _tableDef. It uses only ColumnNames constants and
		/// TableName.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Fixed at true, so the primary-key column always receives its nonzero MaxNumKey value
			// and every other column gets 0.
			var useMaxNums = true;
			
			// Each Property string matches a private field name exactly, so renaming a backing
			// field means updating its string here too. unityconfignum is the only column with
			// IsPrimary true, and no column is an identity column.
			var columns = new ColumnDefinition[] {
				new ColumnDefinition(ColumnNames.UNITYHANDLERNUM, DataType.INTEGER) { Property = "_unityhandlernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.UNITYCONFIGNAME, DataType.CHAR, 255) { Property = "_unityconfigname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.UNITYCONFIGVALUE, DataType.CHAR, 512) { Property = "_unityconfigvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.UNITYCONFIGDESC, DataType.CHAR, 255) { Property = "_unityconfigdesc", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.UNITYCONFIGNUM, DataType.INTEGER) { Property = "_unityconfignum", IsPrimary = true, IsIdentity = false, MaxNumKey = useMaxNums ? 781 : 0},
				new ColumnDefinition(ColumnNames.ISMASKED, DataType.INTEGER) { Property = "_ismasked", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.CRYPTOTYPE, DataType.INTEGER) { Property = "_cryptotype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.INITVECTORDATA, DataType.CHAR, 255) { Property = "_initvectordata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};

			DbSpace indexTableSpace = DbSpace.Index;
			// Indexes refer to columns by array position, so columns[0] here is unityhandlernum,
			// and reordering the array above would move the index to another column. The name is
			// TableName plus a counter, which gives "unityconfigitem1".
			var indexes = new IndexDefinition[] {
				new IndexDefinition(string.Format("{0}{1}",TableName,1), new ColumnDefinition[] { columns[0]}, indexTableSpace),
			};
			// Indexes and the table are both placed in the Index space. The last argument, "dranerel",
			// is passed through unchanged.
			return new TableDefinition(TableName, columns, indexes, indexTableSpace, typeof(unityconfigitem), "dranerel");
		}

	}
	/// <summary>
	/// Row of unityconninfo: a named connection with a type number, a connection string up to 512
	/// characters, a description, a scope number, and the same cryptotype and initvectordata pair
	/// as unityconfigitem. unityconnnum is its key.
	/// </summary>
	[System.SerializableAttribute()]
	public sealed class unityconninfo : DataObject
	{
		private string _unityconnname = Default.ONBASE_DEFAULT_STRING;
		public string unityconnname
		{
			get
			{
				return _unityconnname;
			}
			set
			{
				setFieldIfDifferent(ref _unityconnname, value, nameof(unityconnname));
			}
		}
		/// <summary>
		/// A bare long. No values for it are defined in this class.
		/// </summary>
		private long _unityconntype;
		public long unityconntype
		{
			get
			{
				return _unityconntype;
			}
			set
			{
				setFieldIfDifferent(ref _unityconntype, value, nameof(unityconntype));
			}
		}
		private string _unityconnstring = Default.ONBASE_DEFAULT_STRING;
		public string unityconnstring
		{
			get
			{
				return _unityconnstring;
			}
			set
			{
				setFieldIfDifferent(ref _unityconnstring, value, nameof(unityconnstring));
			}
		}
		private string _unityconndesc = Default.ONBASE_DEFAULT_STRING;
		public string unityconndesc
		{
			get
			{
				return _unityconndesc;
			}
			set
			{
				setFieldIfDifferent(ref _unityconndesc, value, nameof(unityconndesc));
			}
		}
		private long _unityconnnum;
		public long unityconnnum
		{
			get
			{
				return _unityconnnum;
			}
			set
			{
				setFieldIfDifferent(ref _unityconnnum, value, nameof(unityconnnum));
			}
		}
		private long _scopenum;
		public long scopenum
		{
			get
			{
				return _scopenum;
			}
			set
			{
				setFieldIfDifferent(ref _scopenum, value, nameof(scopenum));
			}
		}
		private long _cryptotype;
		public long cryptotype
		{
			get
			{
				return _cryptotype;
			}
			set
			{
				setFieldIfDifferent(ref _cryptotype, value, nameof(cryptotype));
			}
		}
		private string _initvectordata = Default.ONBASE_DEFAULT_STRING;
		public string initvectordata
		{
			get
			{
				return _initvectordata;
			}
			set
			{
				setFieldIfDifferent(ref _initvectordata, value, nameof(initvectordata));
			}
		}
		/// <summary>
		/// Same static setup as unityconfigitem: initTableDef builds it once, and Columns and
		/// GetTableDefinition read it.
		/// </summary>
		[System.NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName = null;
		/// <summary>
		/// Name of the table associated with this database object type.
		///</summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(unityconninfo).Name;
				}
				return _tableName;
			}
		}
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region Column Helpers

		/// <summary>
		/// Maps all eight fields in declaration order. The lambda refers to this instance's fields,
		/// so each object registers mappings for its own fields.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _unityconnname, Columns.UNITYCONNNAME);
				objectMapper.MapColumn(ref _unityconntype, Columns.UNITYCONNTYPE);
				objectMapper.MapColumn(ref _unityconnstring, Columns.UNITYCONNSTRING);
				objectMapper.MapColumn(ref _unityconndesc, Columns.UNITYCONNDESC);
				objectMapper.MapColumn(ref _unityconnnum, Columns.UNITYCONNNUM);
				objectMapper.MapColumn(ref _scopenum, Columns.SCOPENUM);
				objectMapper.MapColumn(ref _cryptotype, Columns.CRYPTOTYPE);
				objectMapper.MapColumn(ref _initvectordata, Columns.INITVECTORDATA);
			});
		}

		public static class ColumnNames
		{
			public const string UNITYCONNNAME = "unityconnname";
			public const string UNITYCONNTYPE = "unityconntype";
			public const string UNITYCONNSTRING = "unityconnstring";
			public const string UNITYCONNDESC = "unityconndesc";
			public const string UNITYCONNNUM = "unityconnnum";
			public const string SCOPENUM = "scopenum";
			public const string CRYPTOTYPE = "cryptotype";
			public const string INITVECTORDATA = "initvectordata";
		}

		/// <summary>
		/// Column types mirror the definitions. The name, connection-string, description and
		/// init-vector columns are CharColumn, and the rest are IntegerColumn.
		/// </summary>
		public static class Columns
		{
			public static readonly CharColumn UNITYCONNNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.UNITYCONNNAME, _tableDef);
			public static readonly IntegerColumn UNITYCONNTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.UNITYCONNTYPE, _tableDef);
			public static readonly CharColumn UNITYCONNSTRING = DatabaseColumn.Create<CharColumn>(ColumnNames.UNITYCONNSTRING, _tableDef);
			public static readonly CharColumn UNITYCONNDESC = DatabaseColumn.Create<CharColumn>(ColumnNames.UNITYCONNDESC, _tableDef);
			public static readonly IntegerColumn UNITYCONNNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.UNITYCONNNUM, _tableDef);
			public static readonly IntegerColumn SCOPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SCOPENUM, _tableDef);
			public static readonly IntegerColumn CRYPTOTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CRYPTOTYPE, _tableDef);
			public static readonly CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>(ColumnNames.INITVECTORDATA, _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { UNITYCONNNAME, UNITYCONNTYPE, UNITYCONNSTRING, UNITYCONNDESC, UNITYCONNNUM, SCOPENUM, CRYPTOTYPE, INITVECTORDATA });
		}
		#endregion

		#region Key Methods

		/// <summary>
		/// Uses the same zero check as the other types but passes LegacyKeys.UnityConnNum to the
		/// generator.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (unityconnnum == 0L)
			{
				unityconnnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UnityConnNum);
			}
		}

		/// <summary>
		/// Indicates whether this data object type uses non-standard key generation.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				bool returnVal = false;
				return returnVal;
			}
		}

		#endregion

		/// <summary>
		/// The single index covers columns[0], unityconnname, and is named "unityconninfo1".
		/// unityconnnum is the primary column but appears in no index definition.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			var useMaxNums = true;
			
			var columns = new ColumnDefinition[] {
				new ColumnDefinition(ColumnNames.UNITYCONNNAME, DataType.CHAR, 255) { Property = "_unityconnname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.UNITYCONNTYPE, DataType.INTEGER) { Property = "_unityconntype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.UNITYCONNSTRING, DataType.CHAR, 512) { Property = "_unityconnstring", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.UNITYCONNDESC, DataType.CHAR, 255) { Property = "_unityconndesc", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.UNITYCONNNUM, DataType.INTEGER) { Property = "_unityconnnum", IsPrimary = true, IsIdentity = false, MaxNumKey = useMaxNums ? 782 : 0},
				new ColumnDefinition(ColumnNames.SCOPENUM, DataType.INTEGER) { Property = "_scopenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.CRYPTOTYPE, DataType.INTEGER) { Property = "_cryptotype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.INITVECTORDATA, DataType.CHAR, 255) { Property = "_initvectordata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};

			DbSpace indexTableSpace = DbSpace.Index;
			var indexes = new IndexDefinition[] {
				new IndexDefinition(string.Format("{0}{1}",TableName,1), new ColumnDefinition[] { columns[0]}, indexTableSpace),
			};
			// Uses the same index space and trailing argument as unityconfigitem, and passes its
			// own type.
			return new TableDefinition(TableName, columns, indexes, indexTableSpace, typeof(unityconninfo), "dranerel");
		}

	}
	/// <summary>
	/// Row of unityhandler: its key unityhandlernum, an assembly number, and a qualified class name
	/// of up to 255 characters.
	/// </summary>
	[System.SerializableAttribute()]
	public sealed class unityhandler : DataObject
	{
		private long _unityhandlernum;
		public long unityhandlernum
		{
			get
			{
				return _unityhandlernum;
			}
			set
			{
				setFieldIfDifferent(ref _unityhandlernum, value, nameof(unityhandlernum));
			}
		}
		private long _unityassemblynum;
		public long unityassemblynum
		{
			get
			{
				return _unityassemblynum;
			}
			set
			{
				setFieldIfDifferent(ref _unityassemblynum, value, nameof(unityassemblynum));
			}
		}
		private string _qualifyclassname = Default.ONBASE_DEFAULT_STRING;
		public string qualifyclassname
		{
			get
			{
				return _qualifyclassname;
			}
			set
			{
				setFieldIfDifferent(ref _qualifyclassname, value, nameof(qualifyclassname));
			}
		}
		[System.NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName = null;
		/// <summary>
		/// Name of the table associated with this database object type.
		///</summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(unityhandler).Name;
				}
				return _tableName;
			}
		}
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region Column Helpers

		/// <summary>
		/// Maps the three fields in the same order as ColumnNames and Columns.All.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _unityhandlernum, Columns.UNITYHANDLERNUM);
				objectMapper.MapColumn(ref _unityassemblynum, Columns.UNITYASSEMBLYNUM);
				objectMapper.MapColumn(ref _qualifyclassname, Columns.QUALIFYCLASSNAME);
			});
		}

		public static class ColumnNames
		{
			public const string UNITYHANDLERNUM = "unityhandlernum";
			public const string UNITYASSEMBLYNUM = "unityassemblynum";
			public const string QUALIFYCLASSNAME = "qualifyclassname";
		}

		public static class Columns
		{
			public static readonly IntegerColumn UNITYHANDLERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.UNITYHANDLERNUM, _tableDef);
			public static readonly IntegerColumn UNITYASSEMBLYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.UNITYASSEMBLYNUM, _tableDef);
			public static readonly CharColumn QUALIFYCLASSNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.QUALIFYCLASSNAME, _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { UNITYHANDLERNUM, UNITYASSEMBLYNUM, QUALIFYCLASSNAME });
		}
		#endregion

		#region Key Methods

		/// <summary>
		/// Fills unityhandlernum only when it is 0. unityconfigitem and unityhandlercat also have a
		/// unityhandlernum column, but only here is it the primary key that this method assigns.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (unityhandlernum == 0L)
			{
				unityhandlernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UnityHandlerNum);
			}
		}

		/// <summary>
		/// Indicates whether this data object type uses non-standard key generation.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				bool returnVal = false;
				return returnVal;
			}
		}

		#endregion

		internal static TableDefinition initTableDef()
		{
			var useMaxNums = true;
			
			// Here the primary key is columns[0], so the first index below covers the key.
			var columns = new ColumnDefinition[] {
				new ColumnDefinition(ColumnNames.UNITYHANDLERNUM, DataType.INTEGER) { Property = "_unityhandlernum", IsPrimary = true, IsIdentity = false, MaxNumKey = useMaxNums ? 400 : 0},
				new ColumnDefinition(ColumnNames.UNITYASSEMBLYNUM, DataType.INTEGER) { Property = "_unityassemblynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.QUALIFYCLASSNAME, DataType.CHAR, 255) { Property = "_qualifyclassname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};

			DbSpace indexTableSpace = DbSpace.Index;
			// Index 1, "unityhandler1", is unique on the key. Index 2, "unityhandler2", on
			// unityassemblynum is not unique, so many handlers may share an assembly number.
			var indexes = new IndexDefinition[] {
				
				new IndexDefinition(string.Format("{0}{1}",TableName,1), new ColumnDefinition[] { columns[0]}, indexTableSpace) {IsUnique = true } 
				,
				new IndexDefinition(string.Format("{0}{1}",TableName,2), new ColumnDefinition[] { columns[1]}, indexTableSpace)
				,
			};
			return new TableDefinition(TableName, columns, indexes, indexTableSpace, typeof(unityhandler), "dranerel");
		}

	}
	/// <summary>
	/// Row of unityhandlercat pairing a handler number with an interface name under its own key,
	/// unityhandcatnum. It holds no other data.
	/// </summary>
	[System.SerializableAttribute()]
	public sealed class unityhandlercat : DataObject
	{
		private long _unityhandlernum;
		/// <summary>
		/// Fk to unityhandler table.
		/// </summary>
		public long unityhandlernum
		{
			get
			{
				return _unityhandlernum;
			}
			set
			{
				setFieldIfDifferent(ref _unityhandlernum, value, nameof(unityhandlernum));
			}
		}
		private string _interfacename = Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Fk to unityinterface table.
		/// </summary>
		public string interfacename
		{
			get
			{
				return _interfacename;
			}
			set
			{
				setFieldIfDifferent(ref _interfacename, value, nameof(interfacename));
			}
		}
		private long _unityhandcatnum;
		/// <summary>
		/// Pk for unityhandlercat.
		/// </summary>
		public long unityhandcatnum
		{
			get
			{
				return _unityhandcatnum;
			}
			set
			{
				setFieldIfDifferent(ref _unityhandcatnum, value, nameof(unityhandcatnum));
			}
		}
		[System.NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName = null;
		/// <summary>
		/// Name of the table associated with this database object type.
		///</summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(unityhandlercat).Name;
				}
				return _tableName;
			}
		}
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region Column Helpers

		/// <summary>
		/// Maps the two link fields first and then the key, matching the order of Columns.All.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _unityhandlernum, Columns.UNITYHANDLERNUM);
				objectMapper.MapColumn(ref _interfacename, Columns.INTERFACENAME);
				objectMapper.MapColumn(ref _unityhandcatnum, Columns.UNITYHANDCATNUM);
			});
		}

		public static class ColumnNames
		{
			public const string UNITYHANDLERNUM = "unityhandlernum";
			public const string INTERFACENAME = "interfacename";
			public const string UNITYHANDCATNUM = "unityhandcatnum";
		}

		public static class Columns
		{
			public static readonly IntegerColumn UNITYHANDLERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.UNITYHANDLERNUM, _tableDef);
			public static readonly CharColumn INTERFACENAME = DatabaseColumn.Create<CharColumn>(ColumnNames.INTERFACENAME, _tableDef);
			public static readonly IntegerColumn UNITYHANDCATNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.UNITYHANDCATNUM, _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { UNITYHANDLERNUM, INTERFACENAME, UNITYHANDCATNUM });
		}
		#endregion

		#region Key Methods

		/// <summary>
		/// Assigns unityhandcatnum when it is 0, not unityhandlernum. The handler number is never
		/// generated here and keeps whatever value it was given.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (unityhandcatnum == 0L)
			{
				unityhandcatnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UnityHandCatNum);
			}
		}

		/// <summary>
		/// Indicates whether this data object type uses non-standard key generation.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				bool returnVal = false;
				return returnVal;
			}
		}

		#endregion

		internal static TableDefinition initTableDef()
		{
			var useMaxNums = true;
			
			// The primary key sits at columns[2], the last position, unlike unityhandler, where it
			// comes first.
			var columns = new ColumnDefinition[] {
				new ColumnDefinition(ColumnNames.UNITYHANDLERNUM, DataType.INTEGER) { Property = "_unityhandlernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.INTERFACENAME, DataType.CHAR, 255) { Property = "_interfacename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.UNITYHANDCATNUM, DataType.INTEGER) { Property = "_unityhandcatnum", IsPrimary = true, IsIdentity = false, MaxNumKey = useMaxNums ? 401 : 0},
			};

			DbSpace indexTableSpace = DbSpace.Index;
			// Index numbers do not follow column order: "unityhandlercat1" covers unityhandlernum,
			// "unityhandlercat2" the unique key, and "unityhandlercat3" interfacename. Neither
			// plain index is unique, so these definitions do not require a handler and interface
			// pair to be distinct.
			var indexes = new IndexDefinition[] {
				new IndexDefinition(string.Format("{0}{1}",TableName,1), new ColumnDefinition[] { columns[0]}, indexTableSpace),
				new IndexDefinition(string.Format("{0}{1}",TableName,2), new ColumnDefinition[] { columns[2]}, indexTableSpace) {IsUnique = true } 
				,
				new IndexDefinition(string.Format("{0}{1}",TableName,3), new ColumnDefinition[] { columns[1]}, indexTableSpace),
			};
			// Same index space and trailing argument as the other three types.
			return new TableDefinition(TableName, columns, indexes, indexTableSpace, typeof(unityhandlercat), "dranerel");
		}

	}
}
