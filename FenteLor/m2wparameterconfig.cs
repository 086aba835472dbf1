/*
 * Maps one row of the m2wparameterconfig table onto a Meldanix.Data.DataObject. The row holds a
 * parameter name, a source code and input source name, a default, a type code, a prompt number, a
 * context source, two further type codes, a format string and flags. Properties write their
 * backing fields through setFieldIfDifferent, and InitializeColumns binds the same fields by
 * reference to the column objects in Columns. All of these share the static TableDefinition built
 * by initTableDef. SetMaxnumKey fills a zero mwparameternum from a legacy counter for the given
 * data source. The table definition makes that column primary with a unique index and adds a
 * second index on userpromptnum.
 */
using Meldanix.Data;

namespace FenteLor
{
	#pragma warning disable IDE1006
	#pragma warning disable CA2243
	#pragma warning disable CA1034
	#pragma warning disable CA1056
	#pragma warning disable CA2227
	#pragma warning disable CA2237
	#pragma warning disable CA1810
	#pragma warning disable CA1707
	#pragma warning restore IDE1006 // Naming Styles
	#pragma warning restore CA2243 // Attribute string literals should parse correctly
	#pragma warning restore CA1034 // Nested types should not be visible
	#pragma warning restore CA1056 // URI-like properties should not be strings
	#pragma warning restore CA2227 // Collection properties should be read only
	#pragma warning restore CA2237 // Mark ISerializable types with serializable.
	#pragma warning restore CA1810 // Initialize reference type static fields inline
	#pragma warning restore CA1707 // Identifiers should not contain underscores
	[System.Serializable()]
	public sealed partial class m2wparameterconfig : Meldanix.Data.DataObject
	{
		/// <summary>
		/// The primary key. Zero stands for "not yet assigned", and SetMaxnumKey replaces only that
		/// value.
		/// </summary>
		private long _mwparameternum;
		/// <summary>
		/// String fields start at ONBASE_DEFAULT_STRING and long fields at 0, so an unsaved object
		/// already holds a value for each of the twelve columns.
		/// </summary>
		private string _mwparametername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _satisfyfromcode;
		private string _parainputsource = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _parameterdefault = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _parametertypecode;
		/// <summary>
		/// This is the column covered by the second index, m2wparameterconfig2, so queries that
		/// filter on the prompt number have an index to use.
		/// </summary>
		private long _userpromptnum;
		private string _contextsource = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _fromtypecode;
		private long _totypecode;
		private string _paramformat = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;

		#region Data Members

		/// <summary>
		///pk
		/// </summary>
		public long mwparameternum
		{
			get { return _mwparameternum; }
			// Setters pass a literal equal to the ColumnNames constant. A column rename must
			// change the literal, the constant and the initTableDef name together.
			set { setFieldIfDifferent(ref _mwparameternum, value, "mwparameternum"); }
		}

		/// <summary>
		///the name of the parameter for processaction
		/// </summary>
		public string mwparametername
		{
			get { return _mwparametername; }
			set { setFieldIfDifferent(ref _mwparametername, value, "mwparametername"); }
		}

		/// <summary>
		///decides what to pull the parameter from
		/// </summary>
		public long satisfyfromcode
		{
			get { return _satisfyfromcode; }
			set { setFieldIfDifferent(ref _satisfyfromcode, value, "satisfyfromcode"); }
		}

		/// <summary>
		///name of the urlparams.variable_n variable to get the parameter from must be set if satisfywithparametercode = -1
		/// </summary>
		public string parainputsource
		{
			get { return _parainputsource; }
			set { setFieldIfDifferent(ref _parainputsource, value, "parainputsource"); }
		}

		/// <summary>
		///stores the default value if no other source
		/// </summary>
		public string parameterdefault
		{
			get { return _parameterdefault; }
			set { setFieldIfDifferent(ref _parameterdefault, value, "parameterdefault"); }
		}

		/// <summary>
		///the data type of the parameter for processing/validation
		/// </summary>
		public long parametertypecode
		{
			get { return _parametertypecode; }
			set { setFieldIfDifferent(ref _parametertypecode, value, "parametertypecode"); }
		}

		/// <summary>
		///user prompt needs to be set if using user prompt extension
		/// </summary>
		public long userpromptnum
		{
			get { return _userpromptnum; }
			set { setFieldIfDifferent(ref _userpromptnum, value, "userpromptnum"); }
		}

		/// <summary>
		///the field to get the context from if applicable
		/// </summary>
		public string contextsource
		{
			get { return _contextsource; }
			set { setFieldIfDifferent(ref _contextsource, value, "contextsource"); }
		}

		/// <summary>
		///the format specied for the date/datetime variable optional but used by user prompt configs
		/// </summary>
		public long fromtypecode
		{
			get { return _fromtypecode; }
			set { setFieldIfDifferent(ref _fromtypecode, value, "fromtypecode"); }
		}

		/// <summary>
		/// Stored as an integer column, like fromtypecode. No value is checked or converted in this
		/// class.
		/// </summary>
		public long totypecode
		{
			get { return _totypecode; }
			set { setFieldIfDifferent(ref _totypecode, value, "totypecode"); }
		}

		/// <summary>
		/// initTableDef limits this to 100 characters, as it does every string column of this
		/// table.
		/// </summary>
		public string paramformat
		{
			get { return _paramformat; }
			set { setFieldIfDifferent(ref _paramformat, value, "paramformat"); }
		}

		/// <summary>
		///flags for future use
		/// </summary>
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}


		#endregion
		#region Constructors

		public m2wparameterconfig():base()
		{
		}

		#endregion

		#region Table Information

		/// <summary>
		/// This is built once per type during static initialization, and every instance gets this
		/// same object from GetTableDefinition.
		/// </summary>
		[System.NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public static class ColumnNames
		{
			public const string MWPARAMETERNUM = "mwparameternum";
			public const string MWPARAMETERNAME = "mwparametername";
			public const string SATISFYFROMCODE = "satisfyfromcode";
			public const string PARAINPUTSOURCE = "parainputsource";
			public const string PARAMETERDEFAULT = "parameterdefault";
			public const string PARAMETERTYPECODE = "parametertypecode";
			public const string USERPROMPTNUM = "userpromptnum";
			public const string CONTEXTSOURCE = "contextsource";
			public const string FROMTYPECODE = "fromtypecode";
			public const string TOTYPECODE = "totypecode";
			public const string PARAMFORMAT = "paramformat";
			public const string FLAGS = "flags";
		}

		/// <summary>
		/// This lazily caches the class name, which matches the table name passed to
		/// TableDefinition. Concurrent first reads may both assign, but each writes the same
		/// string.
		/// </summary>
		private static string _tableName;

		public static string TableName
		{
			get
			{
				if( _tableName == null )
				{
					_tableName = typeof( m2wparameterconfig ).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Column objects are created on the first use of this nested type. Reading _tableDef from
		/// here runs the outer static initializer first if needed, so each column is built against
		/// a finished definition.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn MWPARAMETERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MWPARAMETERNUM, _tableDef);
			public static readonly CharColumn MWPARAMETERNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.MWPARAMETERNAME, _tableDef);
			public static readonly IntegerColumn SATISFYFROMCODE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SATISFYFROMCODE, _tableDef);
			public static readonly CharColumn PARAINPUTSOURCE = DatabaseColumn.Create<CharColumn>(ColumnNames.PARAINPUTSOURCE, _tableDef);
			public static readonly CharColumn PARAMETERDEFAULT = DatabaseColumn.Create<CharColumn>(ColumnNames.PARAMETERDEFAULT, _tableDef);
			public static readonly IntegerColumn PARAMETERTYPECODE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PARAMETERTYPECODE, _tableDef);
			public static readonly IntegerColumn USERPROMPTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERPROMPTNUM, _tableDef);
			public static readonly CharColumn CONTEXTSOURCE = DatabaseColumn.Create<CharColumn>(ColumnNames.CONTEXTSOURCE, _tableDef);
			public static readonly IntegerColumn FROMTYPECODE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FROMTYPECODE, _tableDef);
			public static readonly IntegerColumn TOTYPECODE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TOTYPECODE, _tableDef);
			public static readonly CharColumn PARAMFORMAT = DatabaseColumn.Create<CharColumn>(ColumnNames.PARAMFORMAT, _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			/// <summary>
			/// All lists the twelve columns in the same order as the columns array in initTableDef.
			/// </summary>
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(MWPARAMETERNUM,
				MWPARAMETERNAME,
				SATISFYFROMCODE,
				PARAINPUTSOURCE,
				PARAMETERDEFAULT,
				PARAMETERTYPECODE,
				USERPROMPTNUM,
				CONTEXTSOURCE,
				FROMTYPECODE,
				TOTYPECODE,
				PARAMFORMAT,
				FLAGS);
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each backing field is handed to the mapper by reference, so mapping works on the
			// fields directly rather than through the setters. A new field needs an entry here and
			// a ColumnDefinition whose Property names it.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _mwparameternum, Columns.MWPARAMETERNUM);
				objectMapper.MapColumn(ref _mwparametername, Columns.MWPARAMETERNAME);
				objectMapper.MapColumn(ref _satisfyfromcode, Columns.SATISFYFROMCODE);
				objectMapper.MapColumn(ref _parainputsource, Columns.PARAINPUTSOURCE);
				objectMapper.MapColumn(ref _parameterdefault, Columns.PARAMETERDEFAULT);
				objectMapper.MapColumn(ref _parametertypecode, Columns.PARAMETERTYPECODE);
				objectMapper.MapColumn(ref _userpromptnum, Columns.USERPROMPTNUM);
				objectMapper.MapColumn(ref _contextsource, Columns.CONTEXTSOURCE);
				objectMapper.MapColumn(ref _fromtypecode, Columns.FROMTYPECODE);
				objectMapper.MapColumn(ref _totypecode, Columns.TOTYPECODE);
				objectMapper.MapColumn(ref _paramformat, Columns.PARAMFORMAT);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});

		}

		/// <summary>
		/// Takes the data source name and passes it to the legacy key generator, so the counter
		/// used belongs to that data source.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Only a zero key is replaced. An object loaded with key 42 keeps 42. On a new object,
			// a first call might set 17; a second call then sees a nonzero key and allocates
			// nothing more.
			if (mwparameternum == (long)0)
			{
				// The key comes from the legacy counter LegacyKeys.MWParameterNum for the given
				// data source, not from an identity column; IsIdentity is false for every column.
				// Assigning through the property marks the field changed via setFieldIfDifferent,
				// so the new key gets written with the row.
				mwparameternum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MWParameterNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		internal static TableDefinition initTableDef()
		{
			// Order in this array matters: the indexes below pick columns by position, columns[0]
			// for the key and columns[6] for userpromptnum, so inserting or reordering entries
			// would shift them onto other columns.
			ColumnDefinition[] columns = new ColumnDefinition[12];
			// This is the only column marked IsPrimary and the only one with a nonzero MaxNumKey.
			// Property names the private field, so renaming _mwparameternum also means changing
			// this string.
			columns[0] = new ColumnDefinition("mwparameternum", DataType.Integer)
			{
				Property = "_mwparameternum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 505,
			};
			columns[1] = new ColumnDefinition("mwparametername", DataType.Char, 100)
			{
				Property = "_mwparametername",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			columns[2] = new ColumnDefinition("satisfyfromcode", DataType.Integer)
			{
				Property = "_satisfyfromcode",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			columns[3] = new ColumnDefinition("parainputsource", DataType.Char, 100)
			{
				Property = "_parainputsource",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			columns[4] = new ColumnDefinition("parameterdefault", DataType.Char, 100)
			{
				Property = "_parameterdefault",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			columns[5] = new ColumnDefinition("parametertypecode", DataType.Integer)
			{
				Property = "_parametertypecode",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			// Position 6 is what index m2wparameterconfig2 refers to below, so this entry must
			// stay at this slot.
			columns[6] = new ColumnDefinition("userpromptnum", DataType.Integer)
			{
				Property = "_userpromptnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			columns[7] = new ColumnDefinition("contextsource", DataType.Char, 100)
			{
				Property = "_contextsource",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			columns[8] = new ColumnDefinition("fromtypecode", DataType.Integer)
			{
				Property = "_fromtypecode",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			columns[9] = new ColumnDefinition("totypecode", DataType.Integer)
			{
				Property = "_totypecode",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			columns[10] = new ColumnDefinition("paramformat", DataType.Char, 100)
			{
				Property = "_paramformat",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			columns[11] = new ColumnDefinition("flags", DataType.Integer)
			{
				Property = "_flags",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			IndexDefinition[] indices = new IndexDefinition[2];
			indices[0] = new IndexDefinition("m2wparameterconfig1", new ColumnDefinition[]{ columns[0],}, Meldanix.Data.DbSpace.DataCurrent);
			// IsUnique is set only on the key index, so the database refuses a second row with the
			// same mwparameternum. It is left unset on the userpromptnum index.
			indices[0].IsUnique = true;
			indices[1] = new IndexDefinition("m2wparameterconfig2", new ColumnDefinition[]{ columns[6],}, Meldanix.Data.DbSpace.DataCurrent);
			// The table name string matches TableName, which is read from the class name, so
			// renaming the class would make the two differ.
			return new TableDefinition("m2wparameterconfig", columns, indices, Meldanix.Data.DbSpace.DataCurrent, typeof(m2wparameterconfig), "dranerel");
		}
		#endregion
	}
}
