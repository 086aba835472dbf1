/*
 * Describes one row of the aitagstats database table as a serializable data object: seventeen
 * backing fields, each exposed through a property whose setter goes through the base class's
 * setFieldIfDifferent. A static table definition is built once by initTableDef and lists every
 * column's data type, size and backing field, plus one index. The Columns and ColumnNames classes
 * expose the same column names as typed column objects and as string constants. InitializeColumns
 * binds each backing field by reference to its column object, so the column name strings must
 * agree across the properties, Columns, ColumnNames, the map action and initTableDef. Nothing in
 * this type assigns a key.
 */
using Meldanix.Data;
using System;



namespace FenteLor
{
	[Serializable]
	public sealed class aitagstats : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Leaves every field at its initializer value until the mapper or a setter changes it: the
		/// longs at zero and the three strings at the shared default string constant.
		/// </summary>
		public aitagstats() : base()
		{
		}

		#region Members

        /// <summary>
        /// Built once, when the type is first used, by calling initTableDef. The Columns fields
        /// read it, and reaching it from there runs this class's static initializer first, so they
        /// see the finished definition.
        /// </summary>
        [NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Numeric fields start at zero, which is what the properties report before any load or
		/// set.
		/// </summary>
		long _itemtypenum = 0L; 
		long _keytypenum = 0L; 
		/// <summary>
		/// The string fields start at a shared default constant rather than null; keywordtexttag
		/// maps to a CHAR column of size 255 in initTableDef.
		/// </summary>
		string _keywordtexttag = FenteLor.Common.Default.ONBASE_DEFAULT_STRING; 
		long _lefttrue = 0L; 
		long _abovetrue = 0L; 
		long _belowtrue = 0L; 
		long _doccount = 0L; 
		long _ignoretag = 0L; 
		long _xdistance = 0L; 
		long _ydistance = 0L; 
		long _rating = 0L; 
		long _keyworddatatype = 0L; 
		long _languagetype = 0L; 
		long _ailayoutnum = 0L;
		/// <summary>
		/// learnedtagdata is the only VARCHAR column, sized 64000 in initTableDef, while
		/// aggregateguid below is a CHAR column of size 50.
		/// </summary>
		string _learnedtagdata = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		string _aggregateguid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		long _capturedatatypenum = 0L;
		#endregion

		#region Properties
		/// <summary>
		/// Returns the one static definition, so every instance shares the same table layout.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

		
		
		/// <summary>
		/// Each setter passes the backing field by reference, the new value and the column name to
		/// setFieldIfDifferent. The name string must match the column name in initTableDef and
		/// ColumnNames, so renaming a column means changing it in each of these places.
		/// </summary>
		public long itemtypenum
		{
			get { return _itemtypenum; }
			set { setFieldIfDifferent<long>(ref _itemtypenum, value, "itemtypenum"); }
		}
		public long keytypenum
		{
			get { return _keytypenum; }
			set { setFieldIfDifferent<long>(ref _keytypenum, value, "keytypenum"); }
		}
		public string keywordtexttag
		{
			get { return _keywordtexttag; }
			set { setFieldIfDifferent<string>(ref _keywordtexttag, value, "keywordtexttag"); }
		}
		public long lefttrue
		{
			get { return _lefttrue; }
			set { setFieldIfDifferent<long>(ref _lefttrue, value, "lefttrue"); }
		}
		public long abovetrue
		{
			get { return _abovetrue; }
			set { setFieldIfDifferent<long>(ref _abovetrue, value, "abovetrue"); }
		}
		public long belowtrue
		{
			get { return _belowtrue; }
			set { setFieldIfDifferent<long>(ref _belowtrue, value, "belowtrue"); }
		}
		public long doccount
		{
			get { return _doccount; }
			set { setFieldIfDifferent<long>(ref _doccount, value, "doccount"); }
		}
		public long ignoretag
		{
			get { return _ignoretag; }
			set { setFieldIfDifferent<long>(ref _ignoretag, value, "ignoretag"); }
		}
		public long xdistance
		{
			get { return _xdistance; }
			set { setFieldIfDifferent<long>(ref _xdistance, value, "xdistance"); }
		}
		public long ydistance
		{
			get { return _ydistance; }
			set { setFieldIfDifferent<long>(ref _ydistance, value, "ydistance"); }
		}
		public long rating
		{
			get { return _rating; }
			set { setFieldIfDifferent<long>(ref _rating, value, "rating"); }
		}
		public long keyworddatatype
		{
			get { return _keyworddatatype; }
			set { setFieldIfDifferent<long>(ref _keyworddatatype, value, "keyworddatatype"); }
		}
		public long languagetype
		{
			get { return _languagetype; }
			set { setFieldIfDifferent<long>(ref _languagetype, value, "languagetype"); }
		}
		public long ailayoutnum
		{
			get { return _ailayoutnum; }
			set { setFieldIfDifferent<long>(ref _ailayoutnum, value, "ailayoutnum"); }
		}
		public string learnedtagdata
		{
			get { return _learnedtagdata; }
			set { setFieldIfDifferent<string>(ref _learnedtagdata, value, "learnedtagdata"); }
		}
		public string aggregateguid
		{
			get { return _aggregateguid; }
			set { setFieldIfDifferent<string>(ref _aggregateguid, value, "aggregateguid"); }
		}
		public long capturedatatypenum
		{
			get { return _capturedatatypenum; }
			set { setFieldIfDifferent<long>(ref _capturedatatypenum, value, "capturedatatypenum"); }
		}

		#endregion
		private static string _tableName = null; 
		/// <summary>
		/// Built lazily from the class name, so TableName is "aitagstats", the same text
		/// initTableDef passes to TableDefinition. Two threads that reach it first at the same
		/// moment would each assign that same string.
		/// </summary>
		public static string TableName { get { if (_tableName == null) { _tableName = typeof(aitagstats).Name; } return _tableName; } }

		#region Column Definitions
		/// <summary>
		/// Each column object is created from its name and _tableDef, so that name must exist in
		/// initTableDef. The column class follows the data type defined there: IntegerColumn for
		/// NESTEDINTEGER, CharColumn for CHAR and VarcharColumn for VARCHAR.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
			public static readonly CharColumn KEYWORDTEXTTAG = DatabaseColumn.Create<CharColumn>("keywordtexttag", _tableDef);
			public static readonly IntegerColumn LEFTTRUE = DatabaseColumn.Create<IntegerColumn>("lefttrue", _tableDef);
			public static readonly IntegerColumn ABOVETRUE = DatabaseColumn.Create<IntegerColumn>("abovetrue", _tableDef);
			public static readonly IntegerColumn BELOWTRUE = DatabaseColumn.Create<IntegerColumn>("belowtrue", _tableDef);
			public static readonly IntegerColumn DOCCOUNT = DatabaseColumn.Create<IntegerColumn>("doccount", _tableDef);
			public static readonly IntegerColumn IGNORETAG = DatabaseColumn.Create<IntegerColumn>("ignoretag", _tableDef);
			public static readonly IntegerColumn XDISTANCE = DatabaseColumn.Create<IntegerColumn>("xdistance", _tableDef);
			public static readonly IntegerColumn YDISTANCE = DatabaseColumn.Create<IntegerColumn>("ydistance", _tableDef);
			public static readonly IntegerColumn RATING = DatabaseColumn.Create<IntegerColumn>("rating", _tableDef);
			public static readonly IntegerColumn KEYWORDDATATYPE = DatabaseColumn.Create<IntegerColumn>("keyworddatatype", _tableDef);
			public static readonly IntegerColumn LANGUAGETYPE = DatabaseColumn.Create<IntegerColumn>("languagetype", _tableDef);
			public static readonly IntegerColumn AILAYOUTNUM = DatabaseColumn.Create<IntegerColumn>("ailayoutnum", _tableDef);
			public static readonly VarcharColumn LEARNEDTAGDATA = DatabaseColumn.Create<VarcharColumn>("learnedtagdata", _tableDef);
			public static readonly CharColumn AGGREGATEGUID = DatabaseColumn.Create<CharColumn>("aggregateguid", _tableDef);
			public static readonly IntegerColumn CAPTUREDATATYPENUM = DatabaseColumn.Create<IntegerColumn>("capturedatatypenum", _tableDef);
			/// <summary>
			/// All gathers the seventeen columns in the same order as the column definitions in
			/// initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
				ITEMTYPENUM,
				KEYTYPENUM,
				KEYWORDTEXTTAG,
				LEFTTRUE,
				ABOVETRUE,
				BELOWTRUE,
				DOCCOUNT,
				IGNORETAG,
				XDISTANCE,
				YDISTANCE,
				RATING,
				KEYWORDDATATYPE,
				LANGUAGETYPE,
				AILAYOUTNUM,
				LEARNEDTAGDATA,
				AGGREGATEGUID,
				CAPTUREDATATYPENUM
			);
		}
		/// <summary>
		/// String constants with the same text as the Columns names, for code that needs a column
		/// name as a compile-time constant.
		/// </summary>
		public static class ColumnNames
		{
			public const string ITEMTYPENUM = "itemtypenum";
			public const string KEYTYPENUM = "keytypenum";
			public const string KEYWORDTEXTTAG = "keywordtexttag";
			public const string LEFTTRUE = "lefttrue";
			public const string ABOVETRUE = "abovetrue";
			public const string BELOWTRUE = "belowtrue";
			public const string DOCCOUNT = "doccount";
			public const string IGNORETAG = "ignoretag";
			public const string XDISTANCE = "xdistance";
			public const string YDISTANCE = "ydistance";
			public const string RATING = "rating";
			public const string KEYWORDDATATYPE = "keyworddatatype";
			public const string LANGUAGETYPE = "languagetype";
			public const string AILAYOUTNUM = "ailayoutnum";
			public const string LEARNEDTAGDATA = "learnedtagdata";
			public const string AGGREGATEGUID = "aggregateguid";
			public const string CAPTUREDATATYPENUM = "capturedatatypenum";
		}
		#endregion
		/// <summary>
		/// The map action takes each backing field by reference rather than going through its
		/// property, so values moved by the mapper skip setFieldIfDifferent. Any field added to the
		/// class needs a line here as well as a matching column object and column definition.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref this._itemtypenum, aitagstats.Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref this._keytypenum, aitagstats.Columns.KEYTYPENUM);
				objectMapper.MapColumn(ref this._keywordtexttag, aitagstats.Columns.KEYWORDTEXTTAG);
				objectMapper.MapColumn(ref this._lefttrue, aitagstats.Columns.LEFTTRUE);
				objectMapper.MapColumn(ref this._abovetrue, aitagstats.Columns.ABOVETRUE);
				objectMapper.MapColumn(ref this._belowtrue, aitagstats.Columns.BELOWTRUE);
				objectMapper.MapColumn(ref this._doccount, aitagstats.Columns.DOCCOUNT);
				objectMapper.MapColumn(ref this._ignoretag, aitagstats.Columns.IGNORETAG);
				objectMapper.MapColumn(ref this._xdistance, aitagstats.Columns.XDISTANCE);
				objectMapper.MapColumn(ref this._ydistance, aitagstats.Columns.YDISTANCE);
				objectMapper.MapColumn(ref this._rating, aitagstats.Columns.RATING);
				objectMapper.MapColumn(ref this._keyworddatatype, aitagstats.Columns.KEYWORDDATATYPE);
				objectMapper.MapColumn(ref this._languagetype, aitagstats.Columns.LANGUAGETYPE);
				objectMapper.MapColumn(ref this._ailayoutnum, aitagstats.Columns.AILAYOUTNUM);
				objectMapper.MapColumn(ref this._learnedtagdata, aitagstats.Columns.LEARNEDTAGDATA);
				objectMapper.MapColumn(ref this._aggregateguid, aitagstats.Columns.AGGREGATEGUID);
				objectMapper.MapColumn(ref this._capturedatatypenum, aitagstats.Columns.CAPTUREDATATYPENUM);
			});
		}

		/// <summary>
		/// This method is only here to fold all the KeyGenerator stuff into a single place.
		/// </summary>
		/// <param name="dataSourceName">Datasource name.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			
		}

		/// <summary>
		/// Returns false. SetMaxnumKey is empty here and initTableDef marks no column as primary,
		/// so nothing in this type assigns a key.
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false; } }

		/// <summary>
		/// Builds the schema. Each ColumnDefinition gives the database column name, its data type,
		/// a size for character columns and, in Property, the backing field it reads and writes.
		/// Every column here is non-primary and non-identity, with MaxNumKey 0.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
ColumnDefinition[] columnDefs = new ColumnDefinition[] {
new ColumnDefinition("itemtypenum", Meldanix.Data.DataType.NESTEDINTEGER)
{
// Property holds the private field name with its underscore, and it must stay equal to the field's
// name when the field is renamed.
Property = "_itemtypenum",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0},
new ColumnDefinition("keytypenum", Meldanix.Data.DataType.NESTEDINTEGER)
{
Property = "_keytypenum",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0},
new ColumnDefinition("keywordtexttag", Meldanix.Data.DataType.CHAR, 255L)
{
Property = "_keywordtexttag",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0},
new ColumnDefinition("lefttrue", Meldanix.Data.DataType.NESTEDINTEGER)
{
Property = "_lefttrue",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0},
new ColumnDefinition("abovetrue", Meldanix.Data.DataType.NESTEDINTEGER)
{
Property = "_abovetrue",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0},
new ColumnDefinition("belowtrue", Meldanix.Data.DataType.NESTEDINTEGER)
{
Property = "_belowtrue",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0},
new ColumnDefinition("doccount", Meldanix.Data.DataType.NESTEDINTEGER)
{
Property = "_doccount",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0},
new ColumnDefinition("ignoretag", Meldanix.Data.DataType.NESTEDINTEGER)
{
Property = "_ignoretag",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0},
new ColumnDefinition("xdistance", Meldanix.Data.DataType.NESTEDINTEGER)
{
Property = "_xdistance",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0},
new ColumnDefinition("ydistance", Meldanix.Data.DataType.NESTEDINTEGER)
{
Property = "_ydistance",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0},
new ColumnDefinition("rating", Meldanix.Data.DataType.NESTEDINTEGER)
{
Property = "_rating",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0},
new ColumnDefinition("keyworddatatype", Meldanix.Data.DataType.NESTEDINTEGER)
{
Property = "_keyworddatatype",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0},
new ColumnDefinition("languagetype", Meldanix.Data.DataType.NESTEDINTEGER)
{
Property = "_languagetype",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0},
new ColumnDefinition("ailayoutnum", Meldanix.Data.DataType.NESTEDINTEGER)
{
Property = "_ailayoutnum",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0},
new ColumnDefinition("learnedtagdata", Meldanix.Data.DataType.VARCHAR, 64000L)
{
Property = "_learnedtagdata",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0},
new ColumnDefinition("aggregateguid", Meldanix.Data.DataType.CHAR, 50L)
{
Property = "_aggregateguid",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0},
new ColumnDefinition("capturedatatypenum", Meldanix.Data.DataType.NESTEDINTEGER)
{
Property = "_capturedatatypenum",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0},
				};				
// The index picks its columns by array position: positions 0, 1 and 7 are itemtypenum, keytypenum
// and ignoretag. Inserting or reordering column definitions above therefore changes which columns
// the index covers. IsUnique is not set here, unlike the index in aitrainingjob.
IndexDefinition[] indexDefs = new IndexDefinition[] {
new IndexDefinition("aitagstats1", new ColumnDefinition[] {columnDefs[0],
columnDefs[1],
columnDefs[7]},
DbSpace.INDEX_DEFAULT_DBSPACE),
};
// The table name and the type are given together here, with the schema owner "dranerel".
return new TableDefinition("aitagstats", columnDefs, indexDefs, DbSpace.DATA_DEFAULT_DBSPACE, typeof(aitagstats), "dranerel");
		}
	}

}
