/*
 * Describes three database tables to a data-access framework and gives each one a row object:
 * every class lists its columns once in a static TableDefinition and maps its private fields to
 * those columns. The static definition is built first. The nested Columns objects are then created
 * from it, and the map delegate registered in InitializeColumns binds each backing field by
 * reference to one of those Columns objects. Property setters route every change through the base
 * class helper along with the property name. No column in any of the three tables is primary,
 * identity or counter-keyed, so key handling stays empty.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;
	using FenteLor;
	using FenteLor.Common;
	
	// ------------------------------
	// class for row mapping on table: 
	// ------------------------------
	
	[Serializable()]
	public sealed class rcmcapturefieldtags : DataObject
	{
		/// <summary>
		/// Every instance returns the same static definition, built once when the type is
		/// initialized, so the framework sees one shared schema per table.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return rcmcapturefieldtags._tableDef;
		}


		#region Property Declarations
	

		/// <summary>
		/// Long backing fields start at zero; the mapper reads and writes these fields directly
		/// through the refs registered below, bypassing the property setters.
		/// </summary>
		long _doccapturetypenum;
		public long doccapturetypenum { get { return _doccapturetypenum; } set { setFieldIfDifferent<long>(ref _doccapturetypenum, value, nameof(doccapturetypenum)); } }  

		long _kwcapturetypenum;
		public long kwcapturetypenum { get { return _kwcapturetypenum; } set { setFieldIfDifferent<long>(ref _kwcapturetypenum, value, nameof(kwcapturetypenum)); } }  

		/// <summary>
		/// Backs a fixed-length column of 255 characters; it starts at the shared default string
		/// constant rather than null, so a new row never holds a null here.
		/// </summary>
		string _texttag = Default.ONBASE_DEFAULT_STRING;
		public String texttag { get { return _texttag; } set { setFieldIfDifferent<string>(ref _texttag, value, nameof(texttag)); } }  

		long _tagconfidence;
		public long tagconfidence { get { return _tagconfidence; } set { setFieldIfDifferent<long>(ref _tagconfidence, value, nameof(tagconfidence)); } }  

		long _valuedatatype;
		public long valuedatatype { get { return _valuedatatype; } set { setFieldIfDifferent<long>(ref _valuedatatype, value, nameof(valuedatatype)); } }  

		long _languagetype;
		public long languagetype { get { return _languagetype; } set { setFieldIfDifferent<long>(ref _languagetype, value, nameof(languagetype)); } }  

		long _ignoretag;
		public long ignoretag { get { return _ignoretag; } set { setFieldIfDifferent<long>(ref _ignoretag, value, nameof(ignoretag)); } }  

		/// <summary>
		/// Backs a fixed-length column of 50 characters; each of the three tables ends with a
		/// column of this name and size.
		/// </summary>
		string _aggregateguid = Default.ONBASE_DEFAULT_STRING;
		public String aggregateguid { get { return _aggregateguid; } set { setFieldIfDifferent<string>(ref _aggregateguid, value, nameof(aggregateguid)); } }  
		#endregion

		// -------------------------------------
		// table string
		// -------------------------------------
		static string _tableName;
		/// <summary>
		/// Lazily caches the CLR type name, which equals the table name passed to TableDefinition
		/// below; renaming the class would change this value but not the table definition.
		/// </summary>
		public static string TableName { get{ 		if (_tableName == null) 	_tableName = typeof(rcmcapturefieldtags).Name; return _tableName; } }
		
		// -------------------------------------
		// This method is only called from the system and
		// is not intended for use by API developers.
		// This method sets the column mappings for 
		// the columns.
		// -------------------------------------
		protected override void
		InitializeColumns( DatabaseColumnBuilder builder )
		{
						
			// The delegate runs whenever the framework maps a row, so it captures this instance
			// and binds its fields rather than copying values at registration time.
			builder.SetMapAction( delegate ( IDataObjectMapper objectMapper )
			{
				// Each field is paired with its Columns entry in the same order as the column
				// definitions; a field left out here would not be loaded or saved even though the
				// column exists.
				objectMapper	.MapColumn( ref this._doccapturetypenum, rcmcapturefieldtags.Columns.DOCCAPTURETYPENUM );

				objectMapper.MapColumn( ref this._kwcapturetypenum, rcmcapturefieldtags.Columns.KWCAPTURETYPENUM );

				objectMapper.MapColumn( ref this._texttag, rcmcapturefieldtags.Columns.TEXTTAG );

				objectMapper.MapColumn( ref this._tagconfidence, rcmcapturefieldtags.Columns.TAGCONFIDENCE );

				objectMapper.MapColumn( ref this._valuedatatype, rcmcapturefieldtags.Columns.VALUEDATATYPE );

				objectMapper.MapColumn( ref this._languagetype, rcmcapturefieldtags.Columns.LANGUAGETYPE );

				objectMapper.MapColumn( ref this._ignoretag, rcmcapturefieldtags.Columns.IGNORETAG );

				objectMapper.MapColumn( ref this._aggregateguid, rcmcapturefieldtags.Columns.AGGREGATEGUID );
			} );
		}
		
		/// <summary>
		/// Left empty because no column of this table is declared with a counter key (every
		/// MaxNumKey is 0), so there is nothing to set up per data source.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <summary>
		/// Returning false keeps the framework on its standard key path, consistent with the empty
		/// SetMaxnumKey above.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		
		// -------------------------------------
		// Must be called in a static initializer.
		// This method defines the TableDefinition.
		// -------------------------------------
		internal static TableDefinition
		initTableDef()
		{
			// Starts from an empty array and appends the definitions in one call; the resulting
			// positions matter, because the index definitions below pick columns by index.
			ColumnDefinition[] columns = new ColumnDefinition[] {}; 
			columns	= EADGlobal.appendArray(columns,

			new ColumnDefinition( "doccapturetypenum", DataType.Long ) { Property = "_doccapturetypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition( "kwcapturetypenum", DataType.Long ) { Property = "_kwcapturetypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition( "texttag", DataType.StringFixedLength, columnLength: 255 ) { Property = "_texttag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition( "tagconfidence", DataType.Long ) { Property = "_tagconfidence", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition( "valuedatatype", DataType.Long ) { Property = "_valuedatatype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition( "languagetype", DataType.Long ) { Property = "_languagetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition( "ignoretag", DataType.Long ) { Property = "_ignoretag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition( "aggregateguid", DataType.StringFixedLength, columnLength: 50 ) { Property = "_aggregateguid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			); 
			// Index Defintions
			IndexDefinition[] indexDefs = new IndexDefinition[] {};   
			// Both indexes pick columns by position: index 1 uses columns[0] (doccapturetypenum)
			// and index 2 uses columns[1] (kwcapturetypenum), so inserting a column at the front
			// of the list would silently re-target them.
			indexDefs	= EADGlobal.appendArray(indexDefs, 
				new IndexDefinition( "rcmcapturefieldtags1" , new ColumnDefinition[] { columns[0] }, DbSpace.Index ),
				new IndexDefinition( "rcmcapturefieldtags2" , new ColumnDefinition[] { columns[1] }, DbSpace.Index )
			);
			// This table is placed in the index space, while the other two tables in this file use
			// the data space.
			return new TableDefinition( "rcmcapturefieldtags", columns, indexDefs, DbSpace.Index, typeof( rcmcapturefieldtags ), "dranerel" );
		}
	
		/// <summary>
		/// The static field is initialized when the type is first touched; initTableDef must not
		/// read Columns, because Columns is built from this field and would see null during its
		/// construction.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		
		/// <summary>
		/// Leaves every long at zero and every string at the default constant; all values arrive
		/// later through the setters or the mapper.
		/// </summary>
		public rcmcapturefieldtags()
		{ }

		/// <summary>
		/// Each column object is created from _tableDef by name, so these names must match the
		/// definition strings exactly; long columns become IntegerColumn and fixed-length strings
		/// become CharColumn.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn DOCCAPTURETYPENUM = DatabaseColumn.Create<IntegerColumn>( "doccapturetypenum", _tableDef );
			public static readonly IntegerColumn KWCAPTURETYPENUM = DatabaseColumn.Create<IntegerColumn>( "kwcapturetypenum", _tableDef );
			public static readonly CharColumn TEXTTAG = DatabaseColumn.Create<CharColumn>( "texttag", _tableDef );
			public static readonly IntegerColumn TAGCONFIDENCE = DatabaseColumn.Create<IntegerColumn>( "tagconfidence", _tableDef );
			public static readonly IntegerColumn VALUEDATATYPE = DatabaseColumn.Create<IntegerColumn>( "valuedatatype", _tableDef );
			public static readonly IntegerColumn LANGUAGETYPE = DatabaseColumn.Create<IntegerColumn>( "languagetype", _tableDef );
			public static readonly IntegerColumn IGNORETAG = DatabaseColumn.Create<IntegerColumn>( "ignoretag", _tableDef );
			public static readonly CharColumn AGGREGATEGUID = DatabaseColumn.Create<CharColumn>( "aggregateguid", _tableDef );
			/// <summary>
			/// Collects all eight columns in definition order, so the group matches the field
			/// mapping one to one.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
				DOCCAPTURETYPENUM,
				KWCAPTURETYPENUM,
				TEXTTAG,
				TAGCONFIDENCE,
				VALUEDATATYPE,
				LANGUAGETYPE,
				IGNORETAG,
				AGGREGATEGUID
			);
		}

		/// <summary>
		/// Plain string constants that repeat the column names; they are compile-time values and do
		/// not depend on _tableDef having been built.
		/// </summary>
		public static class ColumnNames
		{
			public const string DOCCAPTURETYPENUM = "doccapturetypenum";
			public const string KWCAPTURETYPENUM = "kwcapturetypenum";
			public const string TEXTTAG = "texttag";
			public const string TAGCONFIDENCE = "tagconfidence";
			public const string VALUEDATATYPE = "valuedatatype";
			public const string LANGUAGETYPE = "languagetype";
			public const string IGNORETAG = "ignoretag";
			public const string AGGREGATEGUID = "aggregateguid";
		}
	}
	// ------------------------------
	// class for row mapping on table: 
	// ------------------------------
	
	[Serializable()]
	public sealed class rcmcapturekwtag : DataObject
	{
		/// <summary>
		/// Same pattern as the first class: one shared static definition per type.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return rcmcapturekwtag._tableDef;
		}


		#region Property Declarations
	

		/// <summary>
		/// None of these long columns is indexed or keyed in this table's definition.
		/// </summary>
		long _payoritemnum;
		public long payoritemnum { get { return _payoritemnum; } set { setFieldIfDifferent<long>(ref _payoritemnum, value, nameof(payoritemnum)); } }  

		long _keytypenum;
		public long keytypenum { get { return _keytypenum; } set { setFieldIfDifferent<long>(ref _keytypenum, value, nameof(keytypenum)); } }  

		long _doccapturetype;
		public long doccapturetype { get { return _doccapturetype; } set { setFieldIfDifferent<long>(ref _doccapturetype, value, nameof(doccapturetype)); } }  

		long _itemtypenum;
		public long itemtypenum { get { return _itemtypenum; } set { setFieldIfDifferent<long>(ref _itemtypenum, value, nameof(itemtypenum)); } }  

		/// <summary>
		/// Fixed-length 255-character column, starting at the default string constant like the
		/// other string fields.
		/// </summary>
		string _keywordtexttag = Default.ONBASE_DEFAULT_STRING;
		public String keywordtexttag { get { return _keywordtexttag; } set { setFieldIfDifferent<string>(ref _keywordtexttag, value, nameof(keywordtexttag)); } }  

		long _keywordtagscore;
		public long keywordtagscore { get { return _keywordtagscore; } set { setFieldIfDifferent<long>(ref _keywordtagscore, value, nameof(keywordtagscore)); } }  

		long _keyworddatatype;
		public long keyworddatatype { get { return _keyworddatatype; } set { setFieldIfDifferent<long>(ref _keyworddatatype, value, nameof(keyworddatatype)); } }  

		long _languagetype;
		public long languagetype { get { return _languagetype; } set { setFieldIfDifferent<long>(ref _languagetype, value, nameof(languagetype)); } }  

		/// <summary>
		/// The only variable-length column in the file, declared as DataType.String with a length
		/// of 64000 and exposed as a VarcharColumn.
		/// </summary>
		string _learnedtagdata = Default.ONBASE_DEFAULT_STRING;
		public String learnedtagdata { get { return _learnedtagdata; } set { setFieldIfDifferent<string>(ref _learnedtagdata, value, nameof(learnedtagdata)); } }  

		string _aggregateguid = Default.ONBASE_DEFAULT_STRING;
		public String aggregateguid { get { return _aggregateguid; } set { setFieldIfDifferent<string>(ref _aggregateguid, value, nameof(aggregateguid)); } }  
		#endregion

		// -------------------------------------
		// table string
		// -------------------------------------
		static string _tableName;
		/// <summary>
		/// Yields "rcmcapturekwtag", the same literal used when building the definition.
		/// </summary>
		public static string TableName { get{ 		if (_tableName == null) 	_tableName = typeof(rcmcapturekwtag).Name; return _tableName; } }
		
		// -------------------------------------
		// This method is only called from the system and
		// is not intended for use by API developers.
		// This method sets the column mappings for 
		// the columns.
		// -------------------------------------
		protected override void
		InitializeColumns( DatabaseColumnBuilder builder )
		{
						
			// Ten fields are bound here, one per column definition and in the same order; a column
			// added to initTableDef also needs its field mapped here and an entry in Columns.
			builder.SetMapAction( delegate ( IDataObjectMapper objectMapper )
			{
				objectMapper	.MapColumn( ref this._payoritemnum, rcmcapturekwtag.Columns.PAYORITEMNUM );

				objectMapper.MapColumn( ref this._keytypenum, rcmcapturekwtag.Columns.KEYTYPENUM );

				objectMapper.MapColumn( ref this._doccapturetype, rcmcapturekwtag.Columns.DOCCAPTURETYPE );

				objectMapper.MapColumn( ref this._itemtypenum, rcmcapturekwtag.Columns.ITEMTYPENUM );

				objectMapper.MapColumn( ref this._keywordtexttag, rcmcapturekwtag.Columns.KEYWORDTEXTTAG );

				objectMapper.MapColumn( ref this._keywordtagscore, rcmcapturekwtag.Columns.KEYWORDTAGSCORE );

				objectMapper.MapColumn( ref this._keyworddatatype, rcmcapturekwtag.Columns.KEYWORDDATATYPE );

				objectMapper.MapColumn( ref this._languagetype, rcmcapturekwtag.Columns.LANGUAGETYPE );

				objectMapper.MapColumn( ref this._learnedtagdata, rcmcapturekwtag.Columns.LEARNEDTAGDATA );

				objectMapper.MapColumn( ref this._aggregateguid, rcmcapturekwtag.Columns.AGGREGATEGUID );
			} );
		}
		
		/// <summary>
		/// Empty for the same reason as in the first class: no column of this table has a counter
		/// key.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		
		// -------------------------------------
		// Must be called in a static initializer.
		// This method defines the TableDefinition.
		// -------------------------------------
		internal static TableDefinition
		initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[] {}; 
			// Ten definitions; learnedtagdata differs from the fixed-length string columns by
			// using DataType.String, which is why its Columns entry is a VarcharColumn.
			columns	= EADGlobal.appendArray(columns,

			new ColumnDefinition( "payoritemnum", DataType.Long ) { Property = "_payoritemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition( "keytypenum", DataType.Long ) { Property = "_keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition( "doccapturetype", DataType.Long ) { Property = "_doccapturetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition( "itemtypenum", DataType.Long ) { Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition( "keywordtexttag", DataType.StringFixedLength, columnLength: 255 ) { Property = "_keywordtexttag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition( "keywordtagscore", DataType.Long ) { Property = "_keywordtagscore", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition( "keyworddatatype", DataType.Long ) { Property = "_keyworddatatype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition( "languagetype", DataType.Long ) { Property = "_languagetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition( "learnedtagdata", DataType.String, columnLength: 64000 ) { Property = "_learnedtagdata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition( "aggregateguid", DataType.StringFixedLength, columnLength: 50 ) { Property = "_aggregateguid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			); 
			// Index Defintions
			IndexDefinition[] indexDefs = new IndexDefinition[] {};   
			// No indexes are appended, so the empty array goes straight to the definition, and the
			// table is placed in the data space.
			return new TableDefinition( "rcmcapturekwtag", columns, indexDefs, DbSpace.Data, typeof( rcmcapturekwtag ), "dranerel" );
		}
	
		/// <summary>
		/// Must stay initialized before any Columns member is read; static initializers run in
		/// textual order, and nothing earlier in this class depends on it.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		
		public rcmcapturekwtag()
		{ }

		/// <summary>
		/// Column types follow the definitions: Long to IntegerColumn, fixed-length strings to
		/// CharColumn, and the variable-length string to VarcharColumn.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn PAYORITEMNUM = DatabaseColumn.Create<IntegerColumn>( "payoritemnum", _tableDef );
			public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>( "keytypenum", _tableDef );
			public static readonly IntegerColumn DOCCAPTURETYPE = DatabaseColumn.Create<IntegerColumn>( "doccapturetype", _tableDef );
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>( "itemtypenum", _tableDef );
			public static readonly CharColumn KEYWORDTEXTTAG = DatabaseColumn.Create<CharColumn>( "keywordtexttag", _tableDef );
			public static readonly IntegerColumn KEYWORDTAGSCORE = DatabaseColumn.Create<IntegerColumn>( "keywordtagscore", _tableDef );
			public static readonly IntegerColumn KEYWORDDATATYPE = DatabaseColumn.Create<IntegerColumn>( "keyworddatatype", _tableDef );
			public static readonly IntegerColumn LANGUAGETYPE = DatabaseColumn.Create<IntegerColumn>( "languagetype", _tableDef );
			/// <summary>
			/// A mismatch between this column class and the declared data type would map the
			/// 64000-length field with the wrong column kind.
			/// </summary>
			public static readonly VarcharColumn LEARNEDTAGDATA = DatabaseColumn.Create<VarcharColumn>( "learnedtagdata", _tableDef );
			public static readonly CharColumn AGGREGATEGUID = DatabaseColumn.Create<CharColumn>( "aggregateguid", _tableDef );
			public static readonly AllColumns All = DatabaseColumn.Create(
				PAYORITEMNUM,
				KEYTYPENUM,
				DOCCAPTURETYPE,
				ITEMTYPENUM,
				KEYWORDTEXTTAG,
				KEYWORDTAGSCORE,
				KEYWORDDATATYPE,
				LANGUAGETYPE,
				LEARNEDTAGDATA,
				AGGREGATEGUID
			);
		}

		/// <summary>
		/// These constants must stay in step with the definition strings above; nothing in the code
		/// checks them against each other.
		/// </summary>
		public static class ColumnNames
		{
			public const string PAYORITEMNUM = "payoritemnum";
			public const string KEYTYPENUM = "keytypenum";
			public const string DOCCAPTURETYPE = "doccapturetype";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string KEYWORDTEXTTAG = "keywordtexttag";
			public const string KEYWORDTAGSCORE = "keywordtagscore";
			public const string KEYWORDDATATYPE = "keyworddatatype";
			public const string LANGUAGETYPE = "languagetype";
			public const string LEARNEDTAGDATA = "learnedtagdata";
			public const string AGGREGATEGUID = "aggregateguid";
		}
	}
	// ------------------------------
	// class for row mapping on table: 
	// ------------------------------
	
	[Serializable()]
	public sealed class rcmcapturelearn : DataObject
	{
		/// <summary>
		/// Third table, built the same way as the two above.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return rcmcapturelearn._tableDef;
		}


		#region Property Declarations
	

		/// <summary>
		/// Seven backing fields, two of them shared in name with rcmcapturekwtag; both classes map
		/// their own copy of the column.
		/// </summary>
		long _payoritemnum;
		public long payoritemnum { get { return _payoritemnum; } set { setFieldIfDifferent<long>(ref _payoritemnum, value, nameof(payoritemnum)); } }  

		long _doccapturetype;
		public long doccapturetype { get { return _doccapturetype; } set { setFieldIfDifferent<long>(ref _doccapturetype, value, nameof(doccapturetype)); } }  

		long _itemtypenum;
		public long itemtypenum { get { return _itemtypenum; } set { setFieldIfDifferent<long>(ref _itemtypenum, value, nameof(itemtypenum)); } }  

		long _learningtype;
		public long learningtype { get { return _learningtype; } set { setFieldIfDifferent<long>(ref _learningtype, value, nameof(learningtype)); } }  

		long _languagetype;
		public long languagetype { get { return _languagetype; } set { setFieldIfDifferent<long>(ref _languagetype, value, nameof(languagetype)); } }  

		/// <summary>
		/// Stored as a plain long column with no index or key, like every other numeric column in
		/// this table.
		/// </summary>
		long _obblobnum;
		public long obblobnum { get { return _obblobnum; } set { setFieldIfDifferent<long>(ref _obblobnum, value, nameof(obblobnum)); } }  

		string _aggregateguid = Default.ONBASE_DEFAULT_STRING;
		public String aggregateguid { get { return _aggregateguid; } set { setFieldIfDifferent<string>(ref _aggregateguid, value, nameof(aggregateguid)); } }  
		#endregion

		// -------------------------------------
		// table string
		// -------------------------------------
		static string _tableName;
		/// <summary>
		/// Yields "rcmcapturelearn", matching the literal passed to the TableDefinition.
		/// </summary>
		public static string TableName { get{ 		if (_tableName == null) 	_tableName = typeof(rcmcapturelearn).Name; return _tableName; } }
		
		// -------------------------------------
		// This method is only called from the system and
		// is not intended for use by API developers.
		// This method sets the column mappings for 
		// the columns.
		// -------------------------------------
		protected override void
		InitializeColumns( DatabaseColumnBuilder builder )
		{
						
			// Binds all seven fields in definition order; the mapper works through the refs, so
			// the setters run only when code assigns the properties.
			builder.SetMapAction( delegate ( IDataObjectMapper objectMapper )
			{
				objectMapper	.MapColumn( ref this._payoritemnum, rcmcapturelearn.Columns.PAYORITEMNUM );

				objectMapper.MapColumn( ref this._doccapturetype, rcmcapturelearn.Columns.DOCCAPTURETYPE );

				objectMapper.MapColumn( ref this._itemtypenum, rcmcapturelearn.Columns.ITEMTYPENUM );

				objectMapper.MapColumn( ref this._learningtype, rcmcapturelearn.Columns.LEARNINGTYPE );

				objectMapper.MapColumn( ref this._languagetype, rcmcapturelearn.Columns.LANGUAGETYPE );

				objectMapper.MapColumn( ref this._obblobnum, rcmcapturelearn.Columns.OBBLOBNUM );

				objectMapper.MapColumn( ref this._aggregateguid, rcmcapturelearn.Columns.AGGREGATEGUID );
			} );
		}
		
		/// <summary>
		/// Empty because every column definition in this table has MaxNumKey 0 and none is primary
		/// or identity.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		
		// -------------------------------------
		// Must be called in a static initializer.
		// This method defines the TableDefinition.
		// -------------------------------------
		internal static TableDefinition
		initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[] {}; 
			// Seven definitions with a single string column, the fixed-length aggregateguid of 50
			// characters.
			columns	= EADGlobal.appendArray(columns,

			new ColumnDefinition( "payoritemnum", DataType.Long ) { Property = "_payoritemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition( "doccapturetype", DataType.Long ) { Property = "_doccapturetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition( "itemtypenum", DataType.Long ) { Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition( "learningtype", DataType.Long ) { Property = "_learningtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition( "languagetype", DataType.Long ) { Property = "_languagetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition( "obblobnum", DataType.Long ) { Property = "_obblobnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition( "aggregateguid", DataType.StringFixedLength, columnLength: 50 ) { Property = "_aggregateguid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			); 
			// Index Defintions
			IndexDefinition[] indexDefs = new IndexDefinition[] {};   
			// Like rcmcapturekwtag, this table gets no indexes and is placed in the data space.
			return new TableDefinition( "rcmcapturelearn", columns, indexDefs, DbSpace.Data, typeof( rcmcapturelearn ), "dranerel" );
		}
	
		/// <summary>
		/// Built once per type initialization and shared by every instance through
		/// GetTableDefinition.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		
		public rcmcapturelearn()
		{ }

		/// <summary>
		/// Every entry is looked up by name in _tableDef, so a misspelled name here would not match
		/// any column in the definition.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn PAYORITEMNUM = DatabaseColumn.Create<IntegerColumn>( "payoritemnum", _tableDef );
			public static readonly IntegerColumn DOCCAPTURETYPE = DatabaseColumn.Create<IntegerColumn>( "doccapturetype", _tableDef );
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>( "itemtypenum", _tableDef );
			public static readonly IntegerColumn LEARNINGTYPE = DatabaseColumn.Create<IntegerColumn>( "learningtype", _tableDef );
			public static readonly IntegerColumn LANGUAGETYPE = DatabaseColumn.Create<IntegerColumn>( "languagetype", _tableDef );
			public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>( "obblobnum", _tableDef );
			public static readonly CharColumn AGGREGATEGUID = DatabaseColumn.Create<CharColumn>( "aggregateguid", _tableDef );
			public static readonly AllColumns All = DatabaseColumn.Create(
				PAYORITEMNUM,
				DOCCAPTURETYPE,
				ITEMTYPENUM,
				LEARNINGTYPE,
				LANGUAGETYPE,
				OBBLOBNUM,
				AGGREGATEGUID
			);
		}

		/// <summary>
		/// Compile-time copies of the seven column names, usable without touching the static
		/// definition.
		/// </summary>
		public static class ColumnNames
		{
			public const string PAYORITEMNUM = "payoritemnum";
			public const string DOCCAPTURETYPE = "doccapturetype";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string LEARNINGTYPE = "learningtype";
			public const string LANGUAGETYPE = "languagetype";
			public const string OBBLOBNUM = "obblobnum";
			public const string AGGREGATEGUID = "aggregateguid";
		}
	}
}
