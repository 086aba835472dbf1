/*
 * Maps four database tables onto data-object classes. Each class builds its table description
 * once, in a static field initializer, from column types, widths and key flags. Its nested Columns
 * class then turns that description into typed column objects. InitializeColumns registers a
 * callback that pairs each private field with its column by reference, and the base class reads or
 * writes rows through it. Property setters all go through setFieldIfDifferent with the property's
 * name. Of the four, only currencyformat fills in a key in SetMaxnumKey, and it does so only while
 * that key is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
using System.Diagnostics.CodeAnalysis;

namespace FenteLor
{
	/// <summary>
	/// Row type for the cscprocreportopts table: five integer columns, none of them marked primary
	/// and no index defined, so no column here identifies a row by itself.
	/// </summary>
	[Serializable]
	
	public sealed class cscprocreportopts : DataObject
	{
		#region member variables
		/// <summary>
		/// Built once when the type initializes and shared by every instance and by the nested
		/// Columns class, which reads it to create its column objects.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		/// <summary>
		/// Each long field starts at zero until the mapper fills it from a row or a setter assigns
		/// it.
		/// </summary>
		private long _reportitemtypenum; 
		private long _kwdatetimenum; 
		private long _kwdoccountnum; 
		private long _kwfilenamenum; 
		private long _kwreportoriginnum; 
		
		#endregion member variables
		/// <summary>
		/// Every instance returns the same static definition, so the per-table schema is never
		/// rebuilt per object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() => _tableDef;
		#region properties
		public long reportitemtypenum
		{
			get { return _reportitemtypenum; }
			// All five setters follow this pattern, passing the field by reference with nameof of
			// the property, so a property rename carries through to the name passed here.
			set { setFieldIfDifferent(ref _reportitemtypenum, value, nameof(reportitemtypenum)); }
		}
		public long kwdatetimenum
		{
			get { return _kwdatetimenum; }
			set { setFieldIfDifferent(ref _kwdatetimenum, value, nameof(kwdatetimenum)); }
		}
		public long kwdoccountnum
		{
			get { return _kwdoccountnum; }
			set { setFieldIfDifferent(ref _kwdoccountnum, value, nameof(kwdoccountnum)); }
		}
		public long kwfilenamenum
		{
			get { return _kwfilenamenum; }
			set { setFieldIfDifferent(ref _kwfilenamenum, value, nameof(kwfilenamenum)); }
		}
		public long kwreportoriginnum
		{
			get { return _kwreportoriginnum; }
			set { setFieldIfDifferent(ref _kwreportoriginnum, value, nameof(kwreportoriginnum)); }
		}
		#endregion properties

		/// <summary>
		/// The name of the table that the items of this type reside in the db.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Yields "cscprocreportopts", the same text passed as the table name to the
		/// TableDefinition in initTableDef.
		/// </summary>
		public static string TableName
		{
			get
			{
				// Initialization race conditions are harmless because we always store the same result into _tableName
				if (_tableName is null)
				{
					_tableName = nameof(cscprocreportopts);
				}
				return _tableName;
			}
		}

		#region DataObject members
		/// <summary>
		/// Initializes the columns properties.
		/// </summary>
		/// <param name="builder"> The Meldanix.Data.DatabaseColumnBuilder used to create database columns for use in thetable.</param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The delegate is registered, not run, here; each call pairs a field reference with
			// its static column, so adding a column means adding a field, a property, a MapColumn
			// line, a ColumnDefinition and a Columns entry together.
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _reportitemtypenum, Columns.REPORTITEMTYPENUM);
				objectMapper.MapColumn(ref _kwdatetimenum, Columns.KWDATETIMENUM);
				objectMapper.MapColumn(ref _kwdoccountnum, Columns.KWDOCCOUNTNUM);
				objectMapper.MapColumn(ref _kwfilenamenum, Columns.KWFILENAMENUM);
				objectMapper.MapColumn(ref _kwreportoriginnum, Columns.KWREPORTORIGINNUM);
			});
		}

		/// <summary>
		/// Our DataObject super needs this to generate unique record keys.
		/// </summary>
		/// <param name="dataSourceName">In case we are dealing with features for more than one database.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <summary>
		/// False for all four classes in this file.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		#endregion DataObject members
		
		/// <summary>
		/// Define the table that reside in the db.
		/// </summary>
		internal static TableDefinition initTableDef()
		{

			// Built inline with an empty index array, so nothing here asks for an index on this
			// table.
			TableDefinition tableDef = new TableDefinition(
				"cscprocreportopts"
				, new ColumnDefinition[] {
				new ColumnDefinition("reportitemtypenum",DataType.INTEGER){
					// Property holds the exact name of the backing field; keep the two in step
					// when renaming either.
					Property="_reportitemtypenum",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0},
				new ColumnDefinition("kwdatetimenum",DataType.INTEGER){
					Property="_kwdatetimenum",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0},
				new ColumnDefinition("kwdoccountnum",DataType.INTEGER){
					Property="_kwdoccountnum",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0},
				new ColumnDefinition("kwfilenamenum",DataType.INTEGER){
					Property="_kwfilenamenum",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0},
				new ColumnDefinition("kwreportoriginnum",DataType.INTEGER){
					Property="_kwreportoriginnum",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0}},
				new IndexDefinition[] {},
				DbSpace.DRANEREL, typeof(cscprocreportopts), "dranerel");

			return tableDef;
		}
		/// <summary>
		/// These constants repeat the literals used in initTableDef and Columns; the three sets of
		/// strings must stay identical.
		/// </summary>
		public static class ColumnNames
		{
			public const string  REPORTITEMTYPENUM = "reportitemtypenum" ;
			public const string  KWDATETIMENUM = "kwdatetimenum" ;
			public const string  KWDOCCOUNTNUM = "kwdoccountnum" ;
			public const string  KWFILENAMENUM = "kwfilenamenum" ;
			public const string  KWREPORTORIGINNUM = "kwreportoriginnum" ;
		}
		
		/// <summary>
		/// Each Create call names a column and the shared _tableDef, so the name must match a
		/// ColumnDefinition in that definition.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn REPORTITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("reportitemtypenum", _tableDef);
			public static readonly IntegerColumn KWDATETIMENUM = DatabaseColumn.Create<IntegerColumn>("kwdatetimenum", _tableDef);
			public static readonly IntegerColumn KWDOCCOUNTNUM = DatabaseColumn.Create<IntegerColumn>("kwdoccountnum", _tableDef);
			public static readonly IntegerColumn KWFILENAMENUM = DatabaseColumn.Create<IntegerColumn>("kwfilenamenum", _tableDef);
			public static readonly IntegerColumn KWREPORTORIGINNUM = DatabaseColumn.Create<IntegerColumn>("kwreportoriginnum", _tableDef);
			/// <summary>
			/// Lists the columns in the same order as the map action and the definition array.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(REPORTITEMTYPENUM, KWDATETIMENUM, KWDOCCOUNTNUM, KWFILENAMENUM, KWREPORTORIGINNUM);
		}
		
	}
	/// <summary>
	/// Row type for the currencyformat table, keyed by currencyformatnum; three columns hold
	/// separator and currency symbols, two hold names, and the remaining integers hold masks, digit
	/// counts and a flag.
	/// </summary>
	[Serializable]
	
	public sealed class currencyformat : DataObject
	{
		#region member variables
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		private long _currencyformatnum; 
		/// <summary>
		/// String fields start at the library's default string rather than null, so an unsaved
		/// object already holds a value for every CHAR column.
		/// </summary>
		private string _decsymbol = Default.ONBASE_DEFAULT_STRING; 
		private string _grpsymbol = Default.ONBASE_DEFAULT_STRING; 
		private string _currsymbol = Default.ONBASE_DEFAULT_STRING; 
		private long _currmask; 
		private long _grpdigits; 
		private long _decplaces; 
		private string _currencyname = Default.ONBASE_DEFAULT_STRING; 
		private string _isocurrencyname = Default.ONBASE_DEFAULT_STRING; 
		/// <summary>
		/// Stored as a long integer like the other numeric columns; no range is enforced here.
		/// </summary>
		private long _inuse; 
		
		#endregion member variables
		/// <summary>
		/// Same shared-definition pattern as the other classes.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() => _tableDef;
		#region properties
		public long currencyformatnum
		{
			get { return _currencyformatnum; }
			set { setFieldIfDifferent(ref _currencyformatnum, value, nameof(currencyformatnum)); }
		}
		public string decsymbol
		{
			get { return _decsymbol; }
			// String setters go through the same helper as the numeric ones; nothing here trims or
			// checks length against the CHAR widths set in initTableDef.
			set { setFieldIfDifferent(ref _decsymbol, value, nameof(decsymbol)); }
		}
		public string grpsymbol
		{
			get { return _grpsymbol; }
			set { setFieldIfDifferent(ref _grpsymbol, value, nameof(grpsymbol)); }
		}
		public string currsymbol
		{
			get { return _currsymbol; }
			set { setFieldIfDifferent(ref _currsymbol, value, nameof(currsymbol)); }
		}
		public long currmask
		{
			get { return _currmask; }
			set { setFieldIfDifferent(ref _currmask, value, nameof(currmask)); }
		}
		public long grpdigits
		{
			get { return _grpdigits; }
			set { setFieldIfDifferent(ref _grpdigits, value, nameof(grpdigits)); }
		}
		public long decplaces
		{
			get { return _decplaces; }
			set { setFieldIfDifferent(ref _decplaces, value, nameof(decplaces)); }
		}
		public string currencyname
		{
			get { return _currencyname; }
			set { setFieldIfDifferent(ref _currencyname, value, nameof(currencyname)); }
		}
		public string isocurrencyname
		{
			get { return _isocurrencyname; }
			set { setFieldIfDifferent(ref _isocurrencyname, value, nameof(isocurrencyname)); }
		}
		public long inuse
		{
			get { return _inuse; }
			set { setFieldIfDifferent(ref _inuse, value, nameof(inuse)); }
		}
		#endregion properties

		/// <summary>
		/// The name of the table that the items of this type reside in the db.
		/// </summary>
		private static string _tableName;
		public static string TableName
		{
			get
			{
				// Initialization race conditions are harmless because we always store the same result into _tableName
				if (_tableName is null)
				{
					// Returns "currencyformat", matching the name given to the TableDefinition and
					// to typeof(currencyformat) there.
					_tableName = nameof(currencyformat);
				}
				return _tableName;
			}
		}

		#region DataObject members
		/// <summary>
		/// Initializes the columns properties.
		/// </summary>
		/// <param name="builder"> The Meldanix.Data.DatabaseColumnBuilder used to create database columns for use in thetable.</param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Ten fields are mapped here, in the same order as the ten ColumnDefinitions and the
			// ten entries of Columns.All.
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _currencyformatnum, Columns.CURRENCYFORMATNUM);
				objectMapper.MapColumn(ref _decsymbol, Columns.DECSYMBOL);
				objectMapper.MapColumn(ref _grpsymbol, Columns.GRPSYMBOL);
				objectMapper.MapColumn(ref _currsymbol, Columns.CURRSYMBOL);
				objectMapper.MapColumn(ref _currmask, Columns.CURRMASK);
				objectMapper.MapColumn(ref _grpdigits, Columns.GRPDIGITS);
				objectMapper.MapColumn(ref _decplaces, Columns.DECPLACES);
				objectMapper.MapColumn(ref _currencyname, Columns.CURRENCYNAME);
				objectMapper.MapColumn(ref _isocurrencyname, Columns.ISOCURRENCYNAME);
				objectMapper.MapColumn(ref _inuse, Columns.INUSE);
			});
		}

		/// <summary>
		/// Our DataObject super needs this to generate unique record keys.
		/// </summary>
		/// <param name="dataSourceName">In case we are dealing with features for more than one database.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero means no key has been assigned yet. A new object with currencyformatnum 0 gets
			// a generated key; an object already holding 17 keeps 17, so calling this twice does
			// not replace a key.
			if (currencyformatnum == 0)
			{
				// Assigns through the property, so the new key passes through setFieldIfDifferent
				// like any other change.
				currencyformatnum = KeyGenerator.GenerateLegacyKey(dataSourceName,LegacyKeys.CurrencyFormatNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		#endregion DataObject members
		
		/// <summary>
		/// Define the table that reside in the db.
		/// </summary>
		internal static TableDefinition initTableDef()
		{

			// Kept in a local array so the index definition below can refer to the key column as
			// columns[0]; reordering the array changes which column that index covers.
			ColumnDefinition[] columns = new ColumnDefinition[] {
				new ColumnDefinition("currencyformatnum",DataType.INTEGER){
					// The only primary column in this class, and the only column in the file with
					// a nonzero MaxNumKey.
					Property="_currencyformatnum",
					IsPrimary=true,
					IsIdentity=false,
					MaxNumKey=204},
				new ColumnDefinition("decsymbol",DataType.CHAR,4){
					Property="_decsymbol",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0},
				new ColumnDefinition("grpsymbol",DataType.CHAR,4){
					Property="_grpsymbol",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0},
				new ColumnDefinition("currsymbol",DataType.CHAR,6){
					Property="_currsymbol",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0},
				new ColumnDefinition("currmask",DataType.INTEGER){
					Property="_currmask",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0},
				new ColumnDefinition("grpdigits",DataType.INTEGER){
					Property="_grpdigits",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0},
				new ColumnDefinition("decplaces",DataType.INTEGER){
					Property="_decplaces",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0},
				new ColumnDefinition("currencyname",DataType.CHAR,30){
					Property="_currencyname",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0},
				new ColumnDefinition("isocurrencyname",DataType.CHAR,3){
					Property="_isocurrencyname",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0},
				new ColumnDefinition("inuse",DataType.INTEGER){
					Property="_inuse",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0}};

			// Returns the definition directly, with one index, currencyformat1, over the key
			// column alone; IsUnique is not set on it.
			return new TableDefinition(
				"currencyformat"
				, columns,
				new IndexDefinition[] {
				new IndexDefinition("currencyformat1", new ColumnDefinition[] { columns[0] }, DbSpace.DRANEREL)},
				DbSpace.DRANEREL, typeof(currencyformat), "dranerel");
		}
		public static class ColumnNames
		{
			public const string  CURRENCYFORMATNUM = "currencyformatnum" ;
			public const string  DECSYMBOL = "decsymbol" ;
			public const string  GRPSYMBOL = "grpsymbol" ;
			public const string  CURRSYMBOL = "currsymbol" ;
			public const string  CURRMASK = "currmask" ;
			public const string  GRPDIGITS = "grpdigits" ;
			public const string  DECPLACES = "decplaces" ;
			public const string  CURRENCYNAME = "currencyname" ;
			public const string  ISOCURRENCYNAME = "isocurrencyname" ;
			public const string  INUSE = "inuse" ;
		}
		
		public static class Columns
		{
			public static readonly IntegerColumn CURRENCYFORMATNUM = DatabaseColumn.Create<IntegerColumn>("currencyformatnum", _tableDef);
			/// <summary>
			/// CHAR columns become CharColumn and INTEGER columns become IntegerColumn; the generic
			/// type must agree with the DataType in the definition.
			/// </summary>
			public static readonly CharColumn DECSYMBOL = DatabaseColumn.Create<CharColumn>("decsymbol", _tableDef);
			public static readonly CharColumn GRPSYMBOL = DatabaseColumn.Create<CharColumn>("grpsymbol", _tableDef);
			public static readonly CharColumn CURRSYMBOL = DatabaseColumn.Create<CharColumn>("currsymbol", _tableDef);
			public static readonly IntegerColumn CURRMASK = DatabaseColumn.Create<IntegerColumn>("currmask", _tableDef);
			public static readonly IntegerColumn GRPDIGITS = DatabaseColumn.Create<IntegerColumn>("grpdigits", _tableDef);
			public static readonly IntegerColumn DECPLACES = DatabaseColumn.Create<IntegerColumn>("decplaces", _tableDef);
			public static readonly CharColumn CURRENCYNAME = DatabaseColumn.Create<CharColumn>("currencyname", _tableDef);
			public static readonly CharColumn ISOCURRENCYNAME = DatabaseColumn.Create<CharColumn>("isocurrencyname", _tableDef);
			public static readonly IntegerColumn INUSE = DatabaseColumn.Create<IntegerColumn>("inuse", _tableDef);
			/// <summary>
			/// Same order as the definition array, so positions in All line up with columns[0]
			/// through columns[9].
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(CURRENCYFORMATNUM, DECSYMBOL, GRPSYMBOL, CURRSYMBOL, CURRMASK, GRPDIGITS, DECPLACES, CURRENCYNAME, ISOCURRENCYNAME, INUSE);
		}
		
	}
	/// <summary>
	/// Row type for the custinfoprocess table, keyed by parsefilenum, with two further integer
	/// columns.
	/// </summary>
	[Serializable]
	
	public sealed class custinfoprocess : DataObject
	{
		#region member variables
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		private long _parsefilenum; 
		private long _distprocessnum; 
		/// <summary>
		/// A single long read from an INTEGER column; this class does not interpret its bits.
		/// </summary>
		private long _flags; 
		
		#endregion member variables
		protected internal override TableDefinition GetTableDefinition() => _tableDef;
		#region properties
		public long parsefilenum
		{
			get { return _parsefilenum; }
			set { setFieldIfDifferent(ref _parsefilenum, value, nameof(parsefilenum)); }
		}
		public long distprocessnum
		{
			get { return _distprocessnum; }
			set { setFieldIfDifferent(ref _distprocessnum, value, nameof(distprocessnum)); }
		}
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, nameof(flags)); }
		}
		#endregion properties

		/// <summary>
		/// The name of the table that the items of this type reside in the db.
		/// </summary>
		private static string _tableName;
		public static string TableName
		{
			get
			{
				// Initialization race conditions are harmless because we always store the same result into _tableName
				if (_tableName is null)
				{
					// Returns "custinfoprocess", matching the TableDefinition name.
					_tableName = nameof(custinfoprocess);
				}
				return _tableName;
			}
		}

		#region DataObject members
		/// <summary>
		/// Initializes the columns properties.
		/// </summary>
		/// <param name="builder"> The Meldanix.Data.DatabaseColumnBuilder used to create database columns for use in thetable.</param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Three fields mapped, in the order of the definition array.
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _parsefilenum, Columns.PARSEFILENUM);
				objectMapper.MapColumn(ref _distprocessnum, Columns.DISTPROCESSNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Our DataObject super needs this to generate unique record keys.
		/// </summary>
		/// <param name="dataSourceName">In case we are dealing with features for more than one database.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <summary>
		/// As in the other classes, standard key generation is used, but SetMaxnumKey here assigns
		/// nothing, so parsefilenum must be set by the caller before a row is saved.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		#endregion DataObject members
		
		/// <summary>
		/// Define the table that reside in the db.
		/// </summary>
		internal static TableDefinition initTableDef()
		{

			// A local array again, so the index can point at columns[0], the primary column.
			ColumnDefinition[] columns = new ColumnDefinition[] {
				new ColumnDefinition("parsefilenum",DataType.INTEGER){
					// Primary key with MaxNumKey 0, unlike currencyformatnum, which pairs with the
					// empty SetMaxnumKey above.
					Property="_parsefilenum",
					IsPrimary=true,
					IsIdentity=false,
					MaxNumKey=0},
				new ColumnDefinition("distprocessnum",DataType.INTEGER){
					Property="_distprocessnum",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0},
				new ColumnDefinition("flags",DataType.INTEGER){
					Property="_flags",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0}};

			// Unlike currencyformat, this index sets IsUnique explicitly, so two rows with the
			// same parsefilenum are ruled out at the index as well as by the primary flag.
			TableDefinition tableDef = new TableDefinition(
				"custinfoprocess"
				, columns,
				new IndexDefinition[] {
				new IndexDefinition("custinfoprocess1", new ColumnDefinition[] { columns[0] }, DbSpace.DRANEREL){
					IsUnique=true}},
				DbSpace.DRANEREL, typeof(custinfoprocess), "dranerel");

			return tableDef;
		}
		public static class ColumnNames
		{
			public const string  PARSEFILENUM = "parsefilenum" ;
			public const string  DISTPROCESSNUM = "distprocessnum" ;
			public const string  FLAGS = "flags" ;
		}
		
		public static class Columns
		{
			/// <summary>
			/// Created against _tableDef, which the outer class's static initializer has already
			/// built.
			/// </summary>
			public static readonly IntegerColumn PARSEFILENUM = DatabaseColumn.Create<IntegerColumn>("parsefilenum", _tableDef);
			public static readonly IntegerColumn DISTPROCESSNUM = DatabaseColumn.Create<IntegerColumn>("distprocessnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// Three columns, in definition order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(PARSEFILENUM, DISTPROCESSNUM, FLAGS);
		}
		
	}
	/// <summary>
	/// Row type for the customdtg table, whose rows are identified by the pair cqnum and
	/// itemtypegroupnum, with seqnum as a plain integer.
	/// </summary>
	[Serializable]
	
	public sealed class customdtg : DataObject
	{
		#region member variables
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		private long _cqnum; 
		private long _itemtypegroupnum; 
		/// <summary>
		/// seqnum is not part of the key, so two rows may share a seqnum as long as their key pairs
		/// differ.
		/// </summary>
		private long _seqnum; 
		
		#endregion member variables
		protected internal override TableDefinition GetTableDefinition() => _tableDef;
		#region properties
		public long cqnum
		{
			get { return _cqnum; }
			set { setFieldIfDifferent(ref _cqnum, value, nameof(cqnum)); }
		}
		public long itemtypegroupnum
		{
			get { return _itemtypegroupnum; }
			set { setFieldIfDifferent(ref _itemtypegroupnum, value, nameof(itemtypegroupnum)); }
		}
		public long seqnum
		{
			get { return _seqnum; }
			set { setFieldIfDifferent(ref _seqnum, value, nameof(seqnum)); }
		}
		#endregion properties

		/// <summary>
		/// The name of the table that the items of this type reside in the db.
		/// </summary>
		private static string _tableName;
		public static string TableName
		{
			get
			{
				// Initialization race conditions are harmless because we always store the same result into _tableName
				if (_tableName is null)
				{
					// Returns "customdtg", matching the TableDefinition name.
					_tableName = nameof(customdtg);
				}
				return _tableName;
			}
		}

		#region DataObject members
		/// <summary>
		/// Initializes the columns properties.
		/// </summary>
		/// <param name="builder"> The Meldanix.Data.DatabaseColumnBuilder used to create database columns for use in thetable.</param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Both key fields are mapped first, then seqnum, following the definition order.
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _cqnum, Columns.CQNUM);
				objectMapper.MapColumn(ref _itemtypegroupnum, Columns.ITEMTYPEGROUPNUM);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
			});
		}

		/// <summary>
		/// Our DataObject super needs this to generate unique record keys.
		/// </summary>
		/// <param name="dataSourceName">In case we are dealing with features for more than one database.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <summary>
		/// SetMaxnumKey is empty, so with two key columns both must be filled in before a row is
		/// saved; nothing here generates either.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		#endregion DataObject members
		
		/// <summary>
		/// Define the table that reside in the db.
		/// </summary>
		internal static TableDefinition initTableDef()
		{

			// Built inline with an empty index array; the composite key is expressed only through
			// the two IsPrimary flags.
			TableDefinition tableDef = new TableDefinition(
				"customdtg"
				, new ColumnDefinition[] {
				new ColumnDefinition("cqnum",DataType.INTEGER){
					// First of two columns marked primary; together with itemtypegroupnum it forms
					// the row key, so one cqnum can appear once per group.
					Property="_cqnum",
					IsPrimary=true,
					IsIdentity=false,
					MaxNumKey=0},
				new ColumnDefinition("itemtypegroupnum",DataType.INTEGER){
					Property="_itemtypegroupnum",
					IsPrimary=true,
					IsIdentity=false,
					MaxNumKey=0},
				new ColumnDefinition("seqnum",DataType.INTEGER){
					Property="_seqnum",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0}},
				new IndexDefinition[] {},
				DbSpace.DRANEREL, typeof(customdtg), "dranerel");

			return tableDef;
		}
		public static class ColumnNames
		{
			public const string  CQNUM = "cqnum" ;
			public const string  ITEMTYPEGROUPNUM = "itemtypegroupnum" ;
			public const string  SEQNUM = "seqnum" ;
		}
		
		public static class Columns
		{
			/// <summary>
			/// Columns for the key pair and seqnum, all IntegerColumn to match their INTEGER
			/// definitions.
			/// </summary>
			public static readonly IntegerColumn CQNUM = DatabaseColumn.Create<IntegerColumn>("cqnum", _tableDef);
			public static readonly IntegerColumn ITEMTYPEGROUPNUM = DatabaseColumn.Create<IntegerColumn>("itemtypegroupnum", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			/// <summary>
			/// All follows the definition order: both key columns, then seqnum.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(CQNUM, ITEMTYPEGROUPNUM, SEQNUM);
		}
		
	}
}
