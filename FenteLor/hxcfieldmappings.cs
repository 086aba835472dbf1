/*
 * Describes one row of the hxcfieldmappings table as a serializable data object, together with the
 * table's schema. When the type is first initialised, initTableDef builds a single static
 * TableDefinition. The Columns handles, GetTableDefinition and the unique index all read that one
 * instance. Each public property wraps a private field and writes through setFieldIfDifferent,
 * while InitializeColumns binds the same fields, by reference, to the Columns handles. The key is
 * the pair hxcprocessnum and itemtypenum, and SetMaxnumKey leaves both untouched, so they keep
 * whatever values were assigned.
 */
using System;
using FenteLor.Common;
using Meldanix.Data;

namespace FenteLor 
{
	// hxcfieldmappinsg object
	[Serializable]
	public sealed class hxcfieldmappings : DataObject 
	{
		// Data object Fields and Table defintion
		#region DataObject Fields and Table definition
		// Table metadata constants
		public static class Columns
		{
			/// <summary>
			/// Each handle is created against _tableDef. Reading that static field forces the outer
			/// class's static initialiser, so initTableDef has already run when these handles are
			/// built. The string matches the name in initTableDef and in ColumnNames, so a rename
			/// has to change all three.
			/// </summary>
			public static readonly IntegerColumn HXCPROCESSNUM = DatabaseColumn.Create<IntegerColumn>("hxcprocessnum", _tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
			public static readonly CharColumn FIELDXMLTAG = DatabaseColumn.Create<CharColumn>("fieldxmltag", _tableDef);
			public static readonly CharColumn FIELDXMLATTRIB = DatabaseColumn.Create<CharColumn>("fieldxmlattrib", _tableDef);
			public static readonly IntegerColumn DATEFORMAT = DatabaseColumn.Create<IntegerColumn>("dateformat", _tableDef);
			public static readonly IntegerColumn DATESEPARATOR = DatabaseColumn.Create<IntegerColumn>("dateseparator", _tableDef);
			public static readonly CharColumn DECSYMBOL = DatabaseColumn.Create<CharColumn>("decsymbol", _tableDef);
			public static readonly CharColumn GRPSYMBOL = DatabaseColumn.Create<CharColumn>("grpsymbol", _tableDef);
			public static readonly CharColumn CURRSYMBOL = DatabaseColumn.Create<CharColumn>("currsymbol", _tableDef);
			public static readonly IntegerColumn GRPDIGITS = DatabaseColumn.Create<IntegerColumn>("grpdigits", _tableDef);
			public static readonly IntegerColumn DECPLACES = DatabaseColumn.Create<IntegerColumn>("decplaces", _tableDef);
			public static readonly IntegerColumn MAPPINGTYPE = DatabaseColumn.Create<IntegerColumn>("mappingtype", _tableDef);
			public static readonly IntegerColumn MAPPINGFLAGS = DatabaseColumn.Create<IntegerColumn>("mappingflags", _tableDef);
			public static readonly CharColumn FIELDXMLATTRIBMATCH = DatabaseColumn.Create<CharColumn>("fieldxmlattribmatch", _tableDef);
			public static readonly CharColumn FIELDXMLATTRIBKWVALUE = DatabaseColumn.Create<CharColumn>("fieldxmlattribkwvalue", _tableDef);
			public static readonly IntegerColumn CURRMASK = DatabaseColumn.Create<IntegerColumn>("currmask", _tableDef);
			/// <summary>
			/// All gathers the seventeen handles above in the same order that initTableDef declares
			/// the columns.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(HXCPROCESSNUM, 
			ITEMTYPENUM, 
			KEYTYPENUM, 
			FIELDXMLTAG, 
			FIELDXMLATTRIB, 
			DATEFORMAT, 
			DATESEPARATOR, 
			DECSYMBOL, 
			GRPSYMBOL, 
			CURRSYMBOL, 
			GRPDIGITS, 
			DECPLACES, 
			MAPPINGTYPE, 
			MAPPINGFLAGS, 
			FIELDXMLATTRIBMATCH, 
			FIELDXMLATTRIBKWVALUE, 
			CURRMASK);
		}
		/// <summary>
		/// These are compile-time constants with the same names, so they can be used where the
		/// readonly handles in Columns cannot, such as attribute arguments or switch case labels.
		/// </summary>
		public static class ColumnNames
		{
			public const string HXCPROCESSNUM = "hxcprocessnum";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string KEYTYPENUM = "keytypenum";
			public const string FIELDXMLTAG = "fieldxmltag";
			public const string FIELDXMLATTRIB = "fieldxmlattrib";
			public const string DATEFORMAT = "dateformat";
			public const string DATESEPARATOR = "dateseparator";
			public const string DECSYMBOL = "decsymbol";
			public const string GRPSYMBOL = "grpsymbol";
			public const string CURRSYMBOL = "currsymbol";
			public const string GRPDIGITS = "grpdigits";
			public const string DECPLACES = "decplaces";
			public const string MAPPINGTYPE = "mappingtype";
			public const string MAPPINGFLAGS = "mappingflags";
			public const string FIELDXMLATTRIBMATCH = "fieldxmlattribmatch";
			public const string FIELDXMLATTRIBKWVALUE = "fieldxmlattribkwvalue";
			public const string CURRMASK = "currmask";
		}
		// table fields
		private long _hxcprocessnum;
		private long _itemtypenum;
		private long _keytypenum;
		/// <summary>
		/// String fields start at the shared default string, not null. The trailing comments repeat
		/// the char widths declared in initTableDef. The long fields keep the language default of
		/// 0.
		/// </summary>
		private string _fieldxmltag = Default.ONBASE_DEFAULT_STRING;		// char(255)
		private string _fieldxmlattrib = Default.ONBASE_DEFAULT_STRING;		// char(255)
		private long _dateformat;
		private long _dateseparator;
		private string _decsymbol = Default.ONBASE_DEFAULT_STRING;		// char(4)
		private string _grpsymbol = Default.ONBASE_DEFAULT_STRING;		// char(4)
		private string _currsymbol = Default.ONBASE_DEFAULT_STRING;		// char(6)
		private long _grpdigits;
		private long _decplaces;
		private long _mappingtype;
		private long _mappingflags;
		private string _fieldxmlattribmatch = Default.ONBASE_DEFAULT_STRING;		// char(255)
		private string _fieldxmlattribkwvalue = Default.ONBASE_DEFAULT_STRING;		// char(255)
		private long _currmask;

		// table indexs
        [NonSerialized]
        private static TableDefinition _tableDef = hxcfieldmappings.initTableDef();
		/// <summary>
		/// Stays null until TableName is first read, which fills it.
		/// </summary>
		private static string _tableName;

		// Table metadata
		protected internal override TableDefinition GetTableDefinition()
		{
			// Returns the shared static definition, so every instance reports the same schema
			// object.
			return _tableDef;
		}
		#endregion

		#region Entity Fields
		// Entity based Field Constraints
		public long hxcprocessnum { get { return _hxcprocessnum; } set { 
			// Each setter passes its column name as a literal that matches the ColumnNames
			// constant. A renamed column needs both changed, or changes are recorded under the old
			// name.
			setFieldIfDifferent(ref _hxcprocessnum, value, "hxcprocessnum"); } } // Primary key
		public long itemtypenum { get { return _itemtypenum; } set { 
			setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); } } // Primary key
		public long keytypenum { get { return _keytypenum; } set { 
			// keytypenum is not part of the primary key, but it is the third column of the unique
			// index hxcfieldmappings1.
			setFieldIfDifferent(ref _keytypenum, value, "keytypenum"); } }
		public string fieldxmltag { get { return _fieldxmltag; } set { 
			setFieldIfDifferent(ref _fieldxmltag, value, "fieldxmltag"); } }
		public string fieldxmlattrib { get { return _fieldxmlattrib; } set { 
			setFieldIfDifferent(ref _fieldxmlattrib, value, "fieldxmlattrib"); } }
		public long dateformat { get { return _dateformat; } set { 
			setFieldIfDifferent(ref _dateformat, value, "dateformat"); } }
		public long dateseparator { get { return _dateseparator; } set { 
			setFieldIfDifferent(ref _dateseparator, value, "dateseparator"); } }
		public string decsymbol { get { return _decsymbol; } set { 
			setFieldIfDifferent(ref _decsymbol, value, "decsymbol"); } }
		public string grpsymbol { get { return _grpsymbol; } set { 
			setFieldIfDifferent(ref _grpsymbol, value, "grpsymbol"); } }
		public string currsymbol { get { return _currsymbol; } set { 
			setFieldIfDifferent(ref _currsymbol, value, "currsymbol"); } }
		public long grpdigits { get { return _grpdigits; } set { 
			setFieldIfDifferent(ref _grpdigits, value, "grpdigits"); } }
		public long decplaces { get { return _decplaces; } set { 
			setFieldIfDifferent(ref _decplaces, value, "decplaces"); } }
		public long mappingtype { get { return _mappingtype; } set { 
			setFieldIfDifferent(ref _mappingtype, value, "mappingtype"); } }
		public long mappingflags { get { return _mappingflags; } set { 
			setFieldIfDifferent(ref _mappingflags, value, "mappingflags"); } }
		public string fieldxmlattribmatch { get { return _fieldxmlattribmatch; } set { 
			setFieldIfDifferent(ref _fieldxmlattribmatch, value, "fieldxmlattribmatch"); } }
		public string fieldxmlattribkwvalue { get { return _fieldxmlattribkwvalue; } set { 
			setFieldIfDifferent(ref _fieldxmlattribkwvalue, value, "fieldxmlattribkwvalue"); } }
		public long currmask { get { return _currmask; } set { 
			setFieldIfDifferent(ref _currmask, value, "currmask"); } }
		#endregion

        #region DataObject Metadata

        /// <summary>
        /// Gets the static Unqualified Table Name for this type.
        /// </summary>
        public static string TableName
        {
            get
            {
                // typeof(...).Name gives the type name without its namespace, "hxcfieldmappings".
                // This is the same literal initTableDef passes as the table name. After the first
                // read, the cached string is returned.
                if (_tableName == null)
                {
                    _tableName = typeof(hxcfieldmappings).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action hands each backing field to the mapper by reference, not the
            // property. Values moved through the mapper therefore never pass through
            // setFieldIfDifferent. The order follows initTableDef.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _hxcprocessnum, Columns.HXCPROCESSNUM);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _fieldxmltag, Columns.FIELDXMLTAG);
                objectMapper.MapColumn(ref _fieldxmlattrib, Columns.FIELDXMLATTRIB);
                objectMapper.MapColumn(ref _dateformat, Columns.DATEFORMAT);
                objectMapper.MapColumn(ref _dateseparator, Columns.DATESEPARATOR);
                objectMapper.MapColumn(ref _decsymbol, Columns.DECSYMBOL);
                objectMapper.MapColumn(ref _grpsymbol, Columns.GRPSYMBOL);
                objectMapper.MapColumn(ref _currsymbol, Columns.CURRSYMBOL);
                objectMapper.MapColumn(ref _grpdigits, Columns.GRPDIGITS);
                objectMapper.MapColumn(ref _decplaces, Columns.DECPLACES);
                objectMapper.MapColumn(ref _mappingtype, Columns.MAPPINGTYPE);
                objectMapper.MapColumn(ref _mappingflags, Columns.MAPPINGFLAGS);
                objectMapper.MapColumn(ref _fieldxmlattribmatch, Columns.FIELDXMLATTRIBMATCH);
                objectMapper.MapColumn(ref _fieldxmlattribkwvalue, Columns.FIELDXMLATTRIBKWVALUE);
                objectMapper.MapColumn(ref _currmask, Columns.CURRMASK);
			});
		}

		/// <summary>
		/// No key is generated here. hxcprocessnum and itemtypenum keep whatever was assigned,
		/// including the default 0 if nothing was.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// Reports false for this type, the same as hxcjob.
				return false;
			}
		}
		
		internal static TableDefinition initTableDef()
		{
			// The array order fixes the indexes used below: columns[0] is hxcprocessnum,
			// columns[1] is itemtypenum and columns[2] is keytypenum. Inserting a column earlier
			// in the array shifts every later index in the setup line and in the index definition.
			var columns = new ColumnDefinition[] {new ColumnDefinition("hxcprocessnum", DataType.Integer)
					  , new ColumnDefinition("itemtypenum", DataType.Integer)
					  , new ColumnDefinition("keytypenum", DataType.Integer)
					  , new ColumnDefinition("fieldxmltag", DataType.Char, 255)
					  , new ColumnDefinition("fieldxmlattrib", DataType.Char, 255)
					  , new ColumnDefinition("dateformat", DataType.Integer)
					  , new ColumnDefinition("dateseparator", DataType.Integer)
					  , new ColumnDefinition("decsymbol", DataType.Char, 4)
					  , new ColumnDefinition("grpsymbol", DataType.Char, 4)
					  , new ColumnDefinition("currsymbol", DataType.Char, 6)
					  , new ColumnDefinition("grpdigits", DataType.Integer)
					  , new ColumnDefinition("decplaces", DataType.Integer)
					  , new ColumnDefinition("mappingtype", DataType.Integer)
					  , new ColumnDefinition("mappingflags", DataType.Integer)
					  , new ColumnDefinition("fieldxmlattribmatch", DataType.Char, 255)
					  , new ColumnDefinition("fieldxmlattribkwvalue", DataType.Char, 255)
					  , new ColumnDefinition("currmask", DataType.Integer) };
			// Each column's Property is the name of its private backing field, underscore
			// included. Columns 0 and 1 are the only ones marked primary, no column is an identity
			// column, and every MaxNumKey is 0.
			columns[0].Property = "_hxcprocessnum"; columns[0].IsPrimary = true; columns[0].IsIdentity = false; columns[0].MaxNumKey = 0; columns[1].Property = "_itemtypenum"; columns[1].IsPrimary = true; columns[1].IsIdentity = false; columns[1].MaxNumKey = 0; columns[2].Property = "_keytypenum"; columns[2].IsPrimary = false; columns[2].IsIdentity = false; columns[2].MaxNumKey = 0; columns[3].Property = "_fieldxmltag"; columns[3].IsPrimary = false; columns[3].IsIdentity = false; columns[3].MaxNumKey = 0; columns[4].Property = "_fieldxmlattrib"; columns[4].IsPrimary = false; columns[4].IsIdentity = false; columns[4].MaxNumKey = 0; columns[5].Property = "_dateformat"; columns[5].IsPrimary = false; columns[5].IsIdentity = false; columns[5].MaxNumKey = 0; columns[6].Property = "_dateseparator"; columns[6].IsPrimary = false; columns[6].IsIdentity = false; columns[6].MaxNumKey = 0; columns[7].Property = "_decsymbol"; columns[7].IsPrimary = false; columns[7].IsIdentity = false; columns[7].MaxNumKey = 0; columns[8].Property = "_grpsymbol"; columns[8].IsPrimary = false; columns[8].IsIdentity = false; columns[8].MaxNumKey = 0; columns[9].Property = "_currsymbol"; columns[9].IsPrimary = false; columns[9].IsIdentity = false; columns[9].MaxNumKey = 0; columns[10].Property = "_grpdigits"; columns[10].IsPrimary = false; columns[10].IsIdentity = false; columns[10].MaxNumKey = 0; columns[11].Property = "_decplaces"; columns[11].IsPrimary = false; columns[11].IsIdentity = false; columns[11].MaxNumKey = 0; columns[12].Property = "_mappingtype"; columns[12].IsPrimary = false; columns[12].IsIdentity = false; columns[12].MaxNumKey = 0; columns[13].Property = "_mappingflags"; columns[13].IsPrimary = false; columns[13].IsIdentity = false; columns[13].MaxNumKey = 0; columns[14].Property = "_fieldxmlattribmatch"; columns[14].IsPrimary = false; columns[14].IsIdentity = false; columns[14].MaxNumKey = 0; columns[15].Property = "_fieldxmlattribkwvalue"; columns[15].IsPrimary = false; columns[15].IsIdentity = false; columns[15].MaxNumKey = 0; columns[16].Property = "_currmask"; columns[16].IsPrimary = false; columns[16].IsIdentity = false; columns[16].MaxNumKey = 0;
			// The unique index covers hxcprocessnum, itemtypenum and keytypenum, one column more
			// than the two primary key columns, and uses DbSpace.Index4K8.
			var indexes = new IndexDefinition[] {
			new IndexDefinition("hxcfieldmappings1", new ColumnDefinition[]{columns[0],columns[1],columns[2],}, DbSpace.Index4K8)
				{ IsUnique = true, }
			, };
			// The table name literal here equals what TableName returns. The class type and the
			// same Index4K8 space are passed along with the columns and the single index.
			return new TableDefinition("hxcfieldmappings", columns, indexes, DbSpace.Index4K8, typeof(hxcfieldmappings), "dranerel");
		}
		#endregion
	}
}
