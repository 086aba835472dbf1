using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Record for one row of the afpparsefields table; the row is identified by the three-part key
	/// parsefilenum, itemtypenum and keytypenum, and every column is mapped to a private field.
	/// </summary>
	[Serializable]
	public sealed class afpparsefields : DataObject
	{
		#region Table definition methods

		private const string INTERNAL_TABLE_NAME = "afpparsefields";
		/// <summary>
		/// Marked NonSerialized because the definition is shared by the type and rebuilt by the
		/// static initializer, not carried with each serialized row.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion Table definition methods

		private long _parsefilenum;
		private long _itemtypenum;
		private long _keytypenum;
		private long _dateformat;
		private long _dateseparator;
		private long _usevalidation;
		private long _decplaces;
		private long _grpdigits;
		private long _currmask;
		private long _onespace;
		private long _keywordflag;
		private long _flags;
		private long _fieldid;
		private long _currencyformatnum;

		// Schema Property Defaults
		private string _tagname = Default.ONBASE_DEFAULT_STRING;
		private string _tagvalue = Default.ONBASE_DEFAULT_STRING;
		private string _decsymbol = Default.ONBASE_DEFAULT_STRING;
		private string _grpsymbol = Default.ONBASE_DEFAULT_STRING;
		private string _currsymbol = Default.ONBASE_DEFAULT_STRING;
		private string _stripp = Default.ONBASE_DEFAULT_STRING;

		public afpparsefields()
		{
		}

		#region Column definitions
		public static class Columns
		{
			/// <summary>
			/// Each column object is bound to _tableDef, so the names passed here must match the
			/// names given in initTableDef exactly; a mismatch would bind to a column the
			/// definition does not declare.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn PARSEFILENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("parsefilenum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keytypenum", _tableDef);
			public static readonly Meldanix.Data.CharColumn TAGNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("tagname", _tableDef);
			public static readonly Meldanix.Data.CharColumn TAGVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("tagvalue", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn DATEFORMAT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("dateformat", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn DATESEPARATOR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("dateseparator", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn USEVALIDATION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usevalidation", _tableDef);
			public static readonly Meldanix.Data.CharColumn DECSYMBOL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("decsymbol", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn DECPLACES = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("decplaces", _tableDef);
			public static readonly Meldanix.Data.CharColumn GRPSYMBOL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("grpsymbol", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn GRPDIGITS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("grpdigits", _tableDef);
			public static readonly Meldanix.Data.CharColumn CURRSYMBOL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("currsymbol", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn CURRMASK = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("currmask", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ONESPACE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("onespace", _tableDef);
			public static readonly Meldanix.Data.CharColumn STRIPP = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("stripp", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn KEYWORDFLAG = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keywordflag", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FIELDID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fieldid", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn CURRENCYFORMATNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("currencyformatnum", _tableDef);
			/// <summary>
			/// The All set lists the same twenty columns in the same order as initTableDef; add or
			/// remove a column in both places together.
			/// </summary>
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {PARSEFILENUM, ITEMTYPENUM, KEYTYPENUM, TAGNAME, TAGVALUE, DATEFORMAT, DATESEPARATOR, USEVALIDATION, DECSYMBOL, DECPLACES, GRPSYMBOL, GRPDIGITS, CURRSYMBOL, CURRMASK, ONESPACE, STRIPP, KEYWORDFLAG, FLAGS, FIELDID, CURRENCYFORMATNUM});
		}
		#endregion Column definitions

		#region Column constant names
		public static class ColumnNames
		{
			/// <summary>
			/// The database column name for the <see cref="parsefilenum"/> column.
			/// </summary>
			public const string PARSEFILENUM = "parsefilenum";
			/// <summary>
			/// The database column name for the <see cref="itemtypenum"/> column.
			/// </summary>
			public const string ITEMTYPENUM = "itemtypenum";
			/// <summary>
			/// The database column name for the <see cref="keytypenum"/> column.
			/// </summary>
			public const string KEYTYPENUM = "keytypenum";
			/// <summary>
			/// The database column name for the <see cref="tagname"/> column.
			/// </summary>
			public const string TAGNAME = "tagname";
			/// <summary>
			/// The database column name for the <see cref="tagvalue"/> column.
			/// </summary>
			public const string TAGVALUE = "tagvalue";
			/// <summary>
			/// The database column name for the <see cref="dateformat"/> column.
			/// </summary>
			public const string DATEFORMAT = "dateformat";
			/// <summary>
			/// The database column name for the <see cref="dateseparator"/> column.
			/// </summary>
			public const string DATESEPARATOR = "dateseparator";
			/// <summary>
			/// The database column name for the <see cref="usevalidation"/> column.
			/// </summary>
			public const string USEVALIDATION = "usevalidation";
			/// <summary>
			/// The database column name for the <see cref="decsymbol"/> column.
			/// </summary>
			public const string DECSYMBOL = "decsymbol";
			/// <summary>
			/// The database column name for the <see cref="decplaces"/> column.
			/// </summary>
			public const string DECPLACES = "decplaces";
			/// <summary>
			/// The database column name for the <see cref="grpsymbol"/> column.
			/// </summary>
			public const string GRPSYMBOL = "grpsymbol";
			/// <summary>
			/// The database column name for the <see cref="grpdigits"/> column.
			/// </summary>
			public const string GRPDIGITS = "grpdigits";
			/// <summary>
			/// The database column name for the <see cref="currsymbol"/> column.
			/// </summary>
			public const string CURRSYMBOL = "currsymbol";
			/// <summary>
			/// The database column name for the <see cref="currmask"/> column.
			/// </summary>
			public const string CURRMASK = "currmask";
			/// <summary>
			/// The database column name for the <see cref="onespace"/> column.
			/// </summary>
			public const string ONESPACE = "onespace";
			/// <summary>
			/// The database column name for the <see cref="stripp"/> column.
			/// </summary>
			public const string STRIPP = "stripp";
			/// <summary>
			/// The database column name for the <see cref="keywordflag"/> column.
			/// </summary>
			public const string KEYWORDFLAG = "keywordflag";
			/// <summary>
			/// The database column name for the <see cref="flags"/> column.
			/// </summary>
			public const string FLAGS = "flags";
			/// <summary>
			/// The database column name for the <see cref="fieldid"/> column.
			/// </summary>
			public const string FIELDID = "fieldid";
			/// <summary>
			/// The database column name for the <see cref="currencyformatnum"/> column.
			/// </summary>
			public const string CURRENCYFORMATNUM = "currencyformatnum";
		}
		#endregion Column constant names

		#region Property setters and getters

		/// <summary>
		/// Corresponds to the parsefilenum database column.
		/// 
		/// Primary key column: 'parsefilenum', type: DataType.integer
		/// </summary>
		public long parsefilenum
		{
			get
			{
				return _parsefilenum;
			}
			set
			{
				setFieldIfDifferent(ref _parsefilenum, value, "parsefilenum");
			}
		}

		/// <summary>
		/// Corresponds to the itemtypenum database column.
		/// 
		/// Primary key column: 'itemtypenum', type: DataType.integer
		/// </summary>
		public long itemtypenum
		{
			get
			{
				return _itemtypenum;
			}
			set
			{
				setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
			}
		}

		/// <summary>
		/// Corresponds to the keytypenum database column.
		/// 
		/// Primary key column: 'keytypenum', type: DataType.integer
		/// </summary>
		public long keytypenum
		{
			get
			{
				return _keytypenum;
			}
			set
			{
				setFieldIfDifferent(ref _keytypenum, value, "keytypenum");
			}
		}

		/// <summary>
		/// Corresponds to the tagname database column.
		/// type: DataType.char(255)
		/// </summary>
		public string tagname
		{
			get
			{
				return _tagname;
			}
			set
			{
				setFieldIfDifferent(ref _tagname, value, "tagname");
			}
		}

		/// <summary>
		/// Corresponds to the tagvalue database column.
		/// type: DataType.char(255)
		/// </summary>
		public string tagvalue
		{
			get
			{
				return _tagvalue;
			}
			set
			{
				setFieldIfDifferent(ref _tagvalue, value, "tagvalue");
			}
		}

		/// <summary>
		/// Corresponds to the dateformat database column.
		/// type: DataType.integer
		/// </summary>
		public long dateformat
		{
			get
			{
				return _dateformat;
			}
			set
			{
				setFieldIfDifferent(ref _dateformat, value, "dateformat");
			}
		}

		/// <summary>
		/// Corresponds to the dateseparator database column.
		/// type: DataType.integer
		/// </summary>
		public long dateseparator
		{
			get
			{
				return _dateseparator;
			}
			set
			{
				setFieldIfDifferent(ref _dateseparator, value, "dateseparator");
			}
		}

		/// <summary>
		/// Corresponds to the usevalidation database column.
		/// type: DataType.integer
		/// </summary>
		public long usevalidation
		{
			get
			{
				return _usevalidation;
			}
			set
			{
				setFieldIfDifferent(ref _usevalidation, value, "usevalidation");
			}
		}

		/// <summary>
		/// Corresponds to the decsymbol database column.
		/// type: DataType.char(4)
		/// </summary>
		public string decsymbol
		{
			get
			{
				return _decsymbol;
			}
			set
			{
				setFieldIfDifferent(ref _decsymbol, value, "decsymbol");
			}
		}

		/// <summary>
		/// Corresponds to the decplaces database column.
		/// type: DataType.integer
		/// </summary>
		public long decplaces
		{
			get
			{
				return _decplaces;
			}
			set
			{
				setFieldIfDifferent(ref _decplaces, value, "decplaces");
			}
		}

		/// <summary>
		/// Corresponds to the grpsymbol database column.
		/// type: DataType.char(4)
		/// </summary>
		public string grpsymbol
		{
			get
			{
				return _grpsymbol;
			}
			set
			{
				setFieldIfDifferent(ref _grpsymbol, value, "grpsymbol");
			}
		}

		/// <summary>
		/// Corresponds to the grpdigits database column.
		/// type: DataType.integer
		/// </summary>
		public long grpdigits
		{
			get
			{
				return _grpdigits;
			}
			set
			{
				setFieldIfDifferent(ref _grpdigits, value, "grpdigits");
			}
		}

		/// <summary>
		/// Corresponds to the currsymbol database column.
		/// type: DataType.char(6)
		/// </summary>
		public string currsymbol
		{
			get
			{
				return _currsymbol;
			}
			set
			{
				setFieldIfDifferent(ref _currsymbol, value, "currsymbol");
			}
		}

		/// <summary>
		/// Corresponds to the currmask database column.
		/// type: DataType.integer
		/// </summary>
		public long currmask
		{
			get
			{
				return _currmask;
			}
			set
			{
				setFieldIfDifferent(ref _currmask, value, "currmask");
			}
		}

		/// <summary>
		/// Corresponds to the onespace database column.
		/// type: DataType.integer
		/// </summary>
		public long onespace
		{
			get
			{
				return _onespace;
			}
			set
			{
				setFieldIfDifferent(ref _onespace, value, "onespace");
			}
		}

		/// <summary>
		/// Corresponds to the stripp database column.
		/// type: DataType.char(2)
		/// </summary>
		public string stripp
		{
			get
			{
				return _stripp;
			}
			set
			{
				setFieldIfDifferent(ref _stripp, value, "stripp");
			}
		}

		/// <summary>
		/// Corresponds to the keywordflag database column.
		/// type: DataType.integer
		/// </summary>
		public long keywordflag
		{
			get
			{
				return _keywordflag;
			}
			set
			{
				setFieldIfDifferent(ref _keywordflag, value, "keywordflag");
			}
		}

		/// <summary>
		/// Corresponds to the flags database column.
		/// type: DataType.integer
		/// </summary>
		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}

		/// <summary>
		/// Corresponds to the fieldid database column.
		/// type: DataType.integer
		/// </summary>
		public long fieldid
		{
			get
			{
				return _fieldid;
			}
			set
			{
				setFieldIfDifferent(ref _fieldid, value, "fieldid");
			}
		}

		/// <summary>
		/// Corresponds to the currencyformatnum database column.
		/// type: DataType.integer
		/// </summary>
		public long currencyformatnum
		{
			get
			{
				return _currencyformatnum;
			}
			set
			{
				setFieldIfDifferent(ref _currencyformatnum, value, "currencyformatnum");
			}
		}
		#endregion Property setters and getters

		#region Sequence methods

		/// <summary>
		/// Left empty because no column in this table uses a generated key;
		/// UseNonStandardKeyGeneration returning false matches that.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		#endregion Sequence methods

		#region Table definition

		public static string TableName
		{
			get
			{
				// The name is computed once from the class name and then cached; because the class
				// name equals INTERNAL_TABLE_NAME, both give "afpparsefields".
				if( _tableName == null )
					_tableName = typeof( afpparsefields ).Name;
				return _tableName;
			}
		}
		private static string _tableName;

		protected override void InitializeColumns( DatabaseColumnBuilder builder)
		{
			// The mapper reads and writes the fields by reference, so every column must appear
			// here once; a missing line leaves that property at its default when a row is loaded.
			builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn( ref _parsefilenum, Columns.PARSEFILENUM );
				objectMapper.MapColumn( ref _itemtypenum, Columns.ITEMTYPENUM );
				objectMapper.MapColumn( ref _keytypenum, Columns.KEYTYPENUM );
				objectMapper.MapColumn( ref _tagname, Columns.TAGNAME );
				objectMapper.MapColumn( ref _tagvalue, Columns.TAGVALUE );
				objectMapper.MapColumn( ref _dateformat, Columns.DATEFORMAT );
				objectMapper.MapColumn( ref _dateseparator, Columns.DATESEPARATOR );
				objectMapper.MapColumn( ref _usevalidation, Columns.USEVALIDATION );
				objectMapper.MapColumn( ref _decsymbol, Columns.DECSYMBOL );
				objectMapper.MapColumn( ref _decplaces, Columns.DECPLACES );
				objectMapper.MapColumn( ref _grpsymbol, Columns.GRPSYMBOL );
				objectMapper.MapColumn( ref _grpdigits, Columns.GRPDIGITS );
				objectMapper.MapColumn( ref _currsymbol, Columns.CURRSYMBOL );
				objectMapper.MapColumn( ref _currmask, Columns.CURRMASK );
				objectMapper.MapColumn( ref _onespace, Columns.ONESPACE );
				objectMapper.MapColumn( ref _stripp, Columns.STRIPP );
				objectMapper.MapColumn( ref _keywordflag, Columns.KEYWORDFLAG );
				objectMapper.MapColumn( ref _flags, Columns.FLAGS );
				objectMapper.MapColumn( ref _fieldid, Columns.FIELDID );
				objectMapper.MapColumn( ref _currencyformatnum, Columns.CURRENCYFORMATNUM );
			});
		}

		internal static TableDefinition initTableDef()
		{
  			// The array size must equal the number of column definitions that follow; adding a
  			// column without growing it throws IndexOutOfRangeException during type
  			// initialization, which makes the whole type unusable.
  			ColumnDefinition[] columns = new ColumnDefinition[20];
            columns[0] = new ColumnDefinition( "parsefilenum", DataType.integer );
        	// Property names the backing field, including the leading underscore, so renaming a
        	// field without updating this string breaks the link between column and field.
        	columns[0].Property = "_parsefilenum";
        	// Columns 0, 1 and 2 together form the primary key; a row is unique only by the
        	// combination, not by any one of them.
        	columns[0].IsPrimary = true;
        	columns[0].IsIdentity = false;
			// MaxNumKey stays 0 on every column because no column here takes a generated number;
			// keys are always supplied by the caller.
			columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition( "itemtypenum", DataType.integer );
        	columns[1].Property = "_itemtypenum";
        	columns[1].IsPrimary = true;
        	columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition( "keytypenum", DataType.integer );
        	columns[2].Property = "_keytypenum";
        	columns[2].IsPrimary = true;
        	columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
            // Char columns carry a maximum length here, 255 for tagname and tagvalue, and the
            // property setters do not shorten longer strings, so values must fit before they are
            // saved.
            columns[3] = new ColumnDefinition( "tagname", DataType.@char, 255 );
        	columns[3].Property = "_tagname";
        	columns[3].IsPrimary = false;
        	columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition( "tagvalue", DataType.@char, 255 );
        	columns[4].Property = "_tagvalue";
        	columns[4].IsPrimary = false;
        	columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition( "dateformat", DataType.integer );
        	columns[5].Property = "_dateformat";
        	columns[5].IsPrimary = false;
        	columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition( "dateseparator", DataType.integer );
        	columns[6].Property = "_dateseparator";
        	columns[6].IsPrimary = false;
        	columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;
            columns[7] = new ColumnDefinition( "usevalidation", DataType.integer );
        	columns[7].Property = "_usevalidation";
        	columns[7].IsPrimary = false;
        	columns[7].IsIdentity = false;
			columns[7].MaxNumKey = 0;
            // The separator and symbol columns are narrow: decsymbol and grpsymbol hold up to 4
            // characters, currsymbol 6 and stripp 2.
            columns[8] = new ColumnDefinition( "decsymbol", DataType.@char, 4 );
        	columns[8].Property = "_decsymbol";
        	columns[8].IsPrimary = false;
        	columns[8].IsIdentity = false;
			columns[8].MaxNumKey = 0;
            columns[9] = new ColumnDefinition( "decplaces", DataType.integer );
        	columns[9].Property = "_decplaces";
        	columns[9].IsPrimary = false;
        	columns[9].IsIdentity = false;
			columns[9].MaxNumKey = 0;
            columns[10] = new ColumnDefinition( "grpsymbol", DataType.@char, 4 );
        	columns[10].Property = "_grpsymbol";
        	columns[10].IsPrimary = false;
        	columns[10].IsIdentity = false;
			columns[10].MaxNumKey = 0;
            columns[11] = new ColumnDefinition( "grpdigits", DataType.integer );
        	columns[11].Property = "_grpdigits";
        	columns[11].IsPrimary = false;
        	columns[11].IsIdentity = false;
			columns[11].MaxNumKey = 0;
            columns[12] = new ColumnDefinition( "currsymbol", DataType.@char, 6 );
        	columns[12].Property = "_currsymbol";
        	columns[12].IsPrimary = false;
        	columns[12].IsIdentity = false;
			columns[12].MaxNumKey = 0;
            columns[13] = new ColumnDefinition( "currmask", DataType.integer );
        	columns[13].Property = "_currmask";
        	columns[13].IsPrimary = false;
        	columns[13].IsIdentity = false;
			columns[13].MaxNumKey = 0;
            columns[14] = new ColumnDefinition( "onespace", DataType.integer );
        	columns[14].Property = "_onespace";
        	columns[14].IsPrimary = false;
        	columns[14].IsIdentity = false;
			columns[14].MaxNumKey = 0;
            columns[15] = new ColumnDefinition( "stripp", DataType.@char, 2 );
        	columns[15].Property = "_stripp";
        	columns[15].IsPrimary = false;
        	columns[15].IsIdentity = false;
			columns[15].MaxNumKey = 0;
            columns[16] = new ColumnDefinition( "keywordflag", DataType.integer );
        	columns[16].Property = "_keywordflag";
        	columns[16].IsPrimary = false;
        	columns[16].IsIdentity = false;
			columns[16].MaxNumKey = 0;
            columns[17] = new ColumnDefinition( "flags", DataType.integer );
        	columns[17].Property = "_flags";
        	columns[17].IsPrimary = false;
        	columns[17].IsIdentity = false;
			columns[17].MaxNumKey = 0;
            columns[18] = new ColumnDefinition( "fieldid", DataType.integer );
        	columns[18].Property = "_fieldid";
        	columns[18].IsPrimary = false;
        	columns[18].IsIdentity = false;
			columns[18].MaxNumKey = 0;
            columns[19] = new ColumnDefinition( "currencyformatnum", DataType.integer );
        	columns[19].Property = "_currencyformatnum";
        	columns[19].IsPrimary = false;
        	columns[19].IsIdentity = false;
			columns[19].MaxNumKey = 0;

        	// The single index covers only parsefilenum and itemtypenum, the first two key
        	// columns; lookups that also filter by keytypenum still use this prefix.
        	IndexDefinition[] indices = new IndexDefinition[1];

			indices[0] = new IndexDefinition( "afpparsefields1",
				new ColumnDefinition[] { columns[0], columns[1] }, DbSpace.DranerelLong );
			// Table and index are both placed in DbSpace.DranerelLong, and the table is registered
			// under the "dranerel" owner together with this class type.
			return new TableDefinition( INTERNAL_TABLE_NAME, columns,
						indices, DbSpace.DranerelLong, typeof( afpparsefields ), "dranerel" );
		}
		#endregion Table definition
	}
}
