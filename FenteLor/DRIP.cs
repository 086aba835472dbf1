/*
 * Maps rows of two database tables, "dripdirectory" and "dripkeywordtype", onto objects built on
 * the data layer's DataObject base. Each class builds one static TableDefinition when the type
 * initializes. That definition supplies GetTableDefinition, the column objects in the nested
 * Columns class, and, through them, the field bindings registered in InitializeColumns. Property
 * setters route every change through setFieldIfDifferent, tagged with the column name.
 * SetMaxnumKey fills the primary key from KeyGenerator only while that key is still zero, so it
 * can run before a save without replacing a key already loaded or assigned.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;

	/// <summary>
	/// One row of the dripdirectory table. The row is identified by dripprocessnum, which is both
	/// the only primary-key column and the only column of the table's unique index.
	/// </summary>
	[Serializable]

	public sealed class dripdirectory : DataObject
	{
		/// <summary>
		/// Primary key. It stays zero on a new object until SetMaxnumKey replaces it with a
		/// generated value.
		/// </summary>
		private long _dripprocessnum = default(long);
		private long _parsefilenum = default(long);
		private long _parentprocessnum = default(long);
		/// <summary>
		/// String fields start from the shared default string rather than null, so a new object
		/// carries that value until it is set or loaded.
		/// </summary>
		private string _procfoldername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _itemtypenum = default(long);
		private string _dripseparator = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags = default(long);


		

        /// <summary>
        /// Built once, during type initialization, and shared by every instance. The nested Columns
        /// class reads this field, so it must be assigned before any column object is created;
        /// touching Columns runs this class's static initialization first.
        /// </summary>
        [NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Every instance returns the same shared definition. No per-object copy exists.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

		
		public long dripprocessnum
		{
			get
			{
				return _dripprocessnum;
			}
			set
			{
				// The third argument must stay identical to the column name used in initTableDef
				// and ColumnNames; keep all three in step when renaming a column.
				this.setFieldIfDifferent<long>(ref _dripprocessnum, value, "dripprocessnum");
			}
		}

		public long parsefilenum
		{
			get
			{
				return _parsefilenum;
			}
			set
			{
				this.setFieldIfDifferent<long>(ref _parsefilenum, value, "parsefilenum");
			}
		}
        
		public long parentprocessnum
		{
			get
			{
				return _parentprocessnum;
			}
			set
			{
				this.setFieldIfDifferent<long>(ref _parentprocessnum, value, "parentprocessnum");
			}
		}

		public string procfoldername
		{
			get
			{
				return _procfoldername;
			}
			set
			{
				this.setFieldIfDifferent<string>(ref _procfoldername, value, "procfoldername");
			}
		}

		public long itemtypenum
		{
			get
			{
				return _itemtypenum;
			}
			set
			{
				this.setFieldIfDifferent<long>(ref _itemtypenum, value, "itemtypenum");
			}
		}

		public string dripseparator
		{
			get
			{
				return _dripseparator;
			}
			set
			{
				this.setFieldIfDifferent<string>(ref _dripseparator, value, "dripseparator");
			}
		}

		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				this.setFieldIfDifferent<long>(ref _flags, value, "flags");
			}
		}
		/// <summary>
		/// Filled lazily from the class name. This gives "dripdirectory", matching the literal
		/// table name passed to TableDefinition below; renaming the class would change this value
		/// but not that literal. Two threads racing here would only compute the same string twice.
		/// </summary>
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(dripdirectory).Name;
				}
				return _tableName;
			}
		}
		#region IDataObject Interface Members

		/// <summary>
		/// Registers a mapper callback rather than mapping immediately. The lambda captures this
		/// instance and passes each backing field by ref, so the mapper reads and writes these
		/// fields directly. Every column in Columns.All has exactly one MapColumn line here; a new
		/// column needs both.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref this._dripprocessnum, dripdirectory.Columns.DRIPPROCESSNUM);
				objectMapper.MapColumn(ref this._parsefilenum, dripdirectory.Columns.PARSEFILENUM);
				objectMapper.MapColumn(ref this._parentprocessnum, dripdirectory.Columns.PARENTPROCESSNUM);
				objectMapper.MapColumn(ref this._procfoldername, dripdirectory.Columns.PROCFOLDERNAME);
				objectMapper.MapColumn(ref this._itemtypenum, dripdirectory.Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref this._dripseparator, dripdirectory.Columns.DRIPSEPARATOR);
				objectMapper.MapColumn(ref this._flags, dripdirectory.Columns.FLAGS);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			
		
		// The zero test makes the call idempotent. For a new object, the first call sees 0 and
		// draws a key; a second call sees the nonzero value and does nothing, so one row never
		// consumes two keys.
		if (dripprocessnum == 0)
         {		
                 // Assigned through the property, so the generated key passes through
                 // setFieldIfDifferent like any other edit.
                 dripprocessnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DRIPProcessNum);
             
         }
		
		}

        /// <summary>
        /// Fixed to false for this class; dripkeywordtype answers the same.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
		#endregion

		#region Table Definition Init Method
		/// <summary>
		/// The order of this array matters. indexDefinitions refers to columns by position, and
		/// colDefs[0] must stay dripprocessnum for the unique index to cover the key. Each Property
		/// string names a private field exactly, and a nonzero MaxNumKey appears only on the
		/// primary-key column.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] colDefs ={
				new ColumnDefinition("dripprocessnum", DataType.Integer) {
					// Only this column has IsPrimary set, and no column here is an identity
					// column, so the database does not fill the key itself.
					Property = "_dripprocessnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 445	},
				new ColumnDefinition("parsefilenum", DataType.Integer) {
					Property = "_parsefilenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0	},
				new ColumnDefinition("parentprocessnum", DataType.Integer) {
					Property = "_parentprocessnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0	},
				new ColumnDefinition("procfoldername", DataType.VariableString, 255) {
					Property = "_procfoldername",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0	},
				new ColumnDefinition("itemtypenum", DataType.Integer) {
					Property = "_itemtypenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0	},
				new ColumnDefinition("dripseparator", DataType.VariableString, 15) {
					Property = "_dripseparator",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0	},
				new ColumnDefinition("flags", DataType.Integer) {
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0	}
			};
			
			// A single unique index on dripprocessnum alone, so two rows with the same process
			// number are rejected.
			IndexDefinition[] indexDefinitions = {
				new IndexDefinition("dripdirectory1", new ColumnDefinition[] {
						colDefs[0]
					}, DbSpace.Data) {
					IsUnique = true}
			};

			// The table name is given here as a literal, separately from TableName above, and the
			// last argument is passed as it stands.
			return new TableDefinition("dripdirectory", colDefs, indexDefinitions, DbSpace.Data, typeof(dripdirectory), "dranerel");
		}
		#endregion

		
		/// <summary>
		/// Nothing to do here; the field initializers already set numbers to 0 and strings to the
		/// shared default.
		/// </summary>
		public dripdirectory()
		{
			
		}
		
		/// <summary>
		/// Typed column objects resolved by name against _tableDef. Each name must exist in
		/// initTableDef, and CharColumn is used exactly where the definition says VariableString.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn DRIPPROCESSNUM = DatabaseColumn.Create<IntegerColumn>("dripprocessnum", dripdirectory._tableDef);
			public static readonly IntegerColumn PARSEFILENUM = DatabaseColumn.Create<IntegerColumn>("parsefilenum", dripdirectory._tableDef);
			public static readonly IntegerColumn PARENTPROCESSNUM = DatabaseColumn.Create<IntegerColumn>("parentprocessnum", dripdirectory._tableDef);
			public static readonly CharColumn PROCFOLDERNAME = DatabaseColumn.Create<CharColumn>("procfoldername", dripdirectory._tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", dripdirectory._tableDef);
			public static readonly CharColumn DRIPSEPARATOR = DatabaseColumn.Create<CharColumn>("dripseparator", dripdirectory._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", dripdirectory._tableDef);
			/// <summary>
			/// Lists all seven columns in the same order as colDefs, for callers that need the
			/// whole row.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				DRIPPROCESSNUM,
				PARSEFILENUM,
				PARENTPROCESSNUM,
				PROCFOLDERNAME,
				ITEMTYPENUM,
				DRIPSEPARATOR,
				FLAGS
			});
		}
		
		/// <summary>
		/// The same names as compile-time constants, usable where a static column object cannot be,
		/// such as in attributes or switch cases.
		/// </summary>
		public static class ColumnNames
		{
			public const string DRIPPROCESSNUM = "dripprocessnum";
			public const string PARSEFILENUM = "parsefilenum";
			public const string PARENTPROCESSNUM = "parentprocessnum";
			public const string PROCFOLDERNAME = "procfoldername";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string DRIPSEPARATOR = "dripseparator";
			public const string FLAGS = "flags";
		}
	}
	/// <summary>
	/// One row of the dripkeywordtype table. The row is identified by dripktnum, not by
	/// dripprocessnum; several rows may share one dripprocessnum, because that column's index is
	/// not unique.
	/// </summary>
	[Serializable]

	public sealed class dripkeywordtype : DataObject
	{
		/// <summary>
		/// Here dripprocessnum is an ordinary, non-key column, unlike in dripdirectory, where it is
		/// the primary key.
		/// </summary>
		private long _dripprocessnum = default(long);
		private long _parsefilenum = default(long);
		private long _keywordmappingnum = default(long);
		private long _seqnum = default(long);
		private long _keytypenum = default(long);
		private long _beginkeywordmod = default(long);
		private long _endkeywordmod = default(long);
		private long _currmask = default(long);
		/// <summary>
		/// Like the other string fields of this class, it starts from the shared default string.
		/// </summary>
		private string _decsymbol = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _decplaces = default(long);
		private string _grpsymbol = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _grpdigits = default(long);
		private string _currsymbol = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _dateseparator = default(long);
		private long _dateformat = default(long);
		private long _flags = default(long);
		/// <summary>
		/// Primary key of this table. It stays zero until SetMaxnumKey assigns a generated value.
		/// </summary>
		private long _dripktnum = default(long);
		private long _keywordmod = default(long);
		private string _stripchar = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _stripcount = default(long);


		

        /// <summary>
        /// Built once per type and shared by every instance; Columns below depends on it being
        /// assigned first.
        /// </summary>
        [NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

		
		public long dripprocessnum
		{
			get
			{
				return _dripprocessnum;
			}
			set
			{
				// Each setter passes the column name as its third argument; it must stay identical
				// to the name in initTableDef and ColumnNames.
				this.setFieldIfDifferent<long>(ref _dripprocessnum, value, "dripprocessnum");
			}
		}

		public long parsefilenum
		{
			get
			{
				return _parsefilenum;
			}
			set
			{
				this.setFieldIfDifferent<long>(ref _parsefilenum, value, "parsefilenum");
			}
		}

		public long keywordmappingnum
		{
			get
			{
				return _keywordmappingnum;
			}
			set
			{
				this.setFieldIfDifferent<long>(ref _keywordmappingnum, value, "keywordmappingnum");
			}
		}

		public long seqnum
		{
			get
			{
				return _seqnum;
			}
			set
			{
				this.setFieldIfDifferent<long>(ref _seqnum, value, "seqnum");
			}
		}

		public long keytypenum
		{
			get
			{
				return _keytypenum;
			}
			set
			{
				this.setFieldIfDifferent<long>(ref _keytypenum, value, "keytypenum");
			}
		}

		public long beginkeywordmod
		{
			get
			{
				return _beginkeywordmod;
			}
			set
			{
				this.setFieldIfDifferent<long>(ref _beginkeywordmod, value, "beginkeywordmod");
			}
		}

		public long endkeywordmod
		{
			get
			{
				return _endkeywordmod;
			}
			set
			{
				this.setFieldIfDifferent<long>(ref _endkeywordmod, value, "endkeywordmod");
			}
		}

		public long currmask
		{
			get
			{
				return _currmask;
			}
			set
			{
				this.setFieldIfDifferent<long>(ref _currmask, value, "currmask");
			}
		}

		public string decsymbol
		{
			get
			{
				return _decsymbol;
			}
			set
			{
				this.setFieldIfDifferent<string>(ref _decsymbol, value, "decsymbol");
			}
		}

		public long decplaces
		{
			get
			{
				return _decplaces;
			}
			set
			{
				this.setFieldIfDifferent<long>(ref _decplaces, value, "decplaces");
			}
		}

		public string grpsymbol
		{
			get
			{
				return _grpsymbol;
			}
			set
			{
				this.setFieldIfDifferent<string>(ref _grpsymbol, value, "grpsymbol");
			}
		}

		public long grpdigits
		{
			get
			{
				return _grpdigits;
			}
			set
			{
				this.setFieldIfDifferent<long>(ref _grpdigits, value, "grpdigits");
			}
		}

		public string currsymbol
		{
			get
			{
				return _currsymbol;
			}
			set
			{
				this.setFieldIfDifferent<string>(ref _currsymbol, value, "currsymbol");
			}
		}

		public long dateseparator
		{
			get
			{
				return _dateseparator;
			}
			set
			{
				this.setFieldIfDifferent<long>(ref _dateseparator, value, "dateseparator");
			}
		}

		public long dateformat
		{
			get
			{
				return _dateformat;
			}
			set
			{
				this.setFieldIfDifferent<long>(ref _dateformat, value, "dateformat");
			}
		}

		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				this.setFieldIfDifferent<long>(ref _flags, value, "flags");
			}
		}

		public long dripktnum
		{
			get
			{
				return _dripktnum;
			}
			set
			{
				this.setFieldIfDifferent<long>(ref _dripktnum, value, "dripktnum");
			}
		}

		public long keywordmod
		{
			get
			{
				return _keywordmod;
			}
			set
			{
				this.setFieldIfDifferent<long>(ref _keywordmod, value, "keywordmod");
			}
		}

		public string stripchar
		{
			get
			{
				return _stripchar;
			}
			set
			{
				this.setFieldIfDifferent<string>(ref _stripchar, value, "stripchar");
			}
		}

		public long stripcount
		{
			get
			{
				return _stripcount;
			}
			set
			{
				this.setFieldIfDifferent<long>(ref _stripcount, value, "stripcount");
			}
		}
		/// <summary>
		/// Lazily set to the class name "dripkeywordtype", which matches the literal table name
		/// used in initTableDef.
		/// </summary>
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(dripkeywordtype).Name;
				}
				return _tableName;
			}
		}
		#region IDataObject Interface Members

		/// <summary>
		/// The callback binds each of the twenty backing fields by ref to its column, in the same
		/// order as Columns.All.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref this._dripprocessnum, dripkeywordtype.Columns.DRIPPROCESSNUM);
				objectMapper.MapColumn(ref this._parsefilenum, dripkeywordtype.Columns.PARSEFILENUM);
				objectMapper.MapColumn(ref this._keywordmappingnum, dripkeywordtype.Columns.KEYWORDMAPPINGNUM);
				objectMapper.MapColumn(ref this._seqnum, dripkeywordtype.Columns.SEQNUM);
				objectMapper.MapColumn(ref this._keytypenum, dripkeywordtype.Columns.KEYTYPENUM);
				objectMapper.MapColumn(ref this._beginkeywordmod, dripkeywordtype.Columns.BEGINKEYWORDMOD);
				objectMapper.MapColumn(ref this._endkeywordmod, dripkeywordtype.Columns.ENDKEYWORDMOD);
				objectMapper.MapColumn(ref this._currmask, dripkeywordtype.Columns.CURRMASK);
				objectMapper.MapColumn(ref this._decsymbol, dripkeywordtype.Columns.DECSYMBOL);
				objectMapper.MapColumn(ref this._decplaces, dripkeywordtype.Columns.DECPLACES);
				objectMapper.MapColumn(ref this._grpsymbol, dripkeywordtype.Columns.GRPSYMBOL);
				objectMapper.MapColumn(ref this._grpdigits, dripkeywordtype.Columns.GRPDIGITS);
				objectMapper.MapColumn(ref this._currsymbol, dripkeywordtype.Columns.CURRSYMBOL);
				objectMapper.MapColumn(ref this._dateseparator, dripkeywordtype.Columns.DATESEPARATOR);
				objectMapper.MapColumn(ref this._dateformat, dripkeywordtype.Columns.DATEFORMAT);
				objectMapper.MapColumn(ref this._flags, dripkeywordtype.Columns.FLAGS);
				objectMapper.MapColumn(ref this._dripktnum, dripkeywordtype.Columns.DRIPKTNUM);
				objectMapper.MapColumn(ref this._keywordmod, dripkeywordtype.Columns.KEYWORDMOD);
				objectMapper.MapColumn(ref this._stripchar, dripkeywordtype.Columns.STRIPCHAR);
				objectMapper.MapColumn(ref this._stripcount, dripkeywordtype.Columns.STRIPCOUNT);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			
		
		// Same guard as in dripdirectory, but on dripktnum. A key already loaded or assigned is
		// never replaced, and a repeated call draws no second key.
		if (dripktnum == 0)
         {		
                 // The counter used here, DRIPKtNum, differs from the one dripdirectory uses, so
                 // keys for the two tables come from separate sources.
                 dripktnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DRIPKtNum);
             
         }
		
		}

        /// <summary>
        /// Fixed to false, as in dripdirectory.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
		#endregion

		#region Table Definition Init Method
		/// <summary>
		/// Position matters again. The primary key dripktnum sits at index 16, counting from
		/// dripprocessnum at 0, and the second index below addresses it as colDefs[16]. Inserting
		/// or removing any column before it would silently move that unique index onto another
		/// column. The four string columns are capped at 4, 4, 6 and 4 characters.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] colDefs ={
				new ColumnDefinition("dripprocessnum", DataType.Integer) {
					Property = "_dripprocessnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0	},
				new ColumnDefinition("parsefilenum", DataType.Integer) {
					Property = "_parsefilenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0	},
				new ColumnDefinition("keywordmappingnum", DataType.Integer) {
					Property = "_keywordmappingnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0	},
				new ColumnDefinition("seqnum", DataType.Integer) {
					Property = "_seqnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0	},
				new ColumnDefinition("keytypenum", DataType.Integer) {
					Property = "_keytypenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0	},
				new ColumnDefinition("beginkeywordmod", DataType.Integer) {
					Property = "_beginkeywordmod",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0	},
				new ColumnDefinition("endkeywordmod", DataType.Integer) {
					Property = "_endkeywordmod",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0	},
				new ColumnDefinition("currmask", DataType.Integer) {
					Property = "_currmask",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0	},
				new ColumnDefinition("decsymbol", DataType.VariableString, 4) {
					Property = "_decsymbol",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0	},
				new ColumnDefinition("decplaces", DataType.Integer) {
					Property = "_decplaces",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0	},
				new ColumnDefinition("grpsymbol", DataType.VariableString, 4) {
					Property = "_grpsymbol",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0	},
				new ColumnDefinition("grpdigits", DataType.Integer) {
					Property = "_grpdigits",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0	},
				new ColumnDefinition("currsymbol", DataType.VariableString, 6) {
					Property = "_currsymbol",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0	},
				new ColumnDefinition("dateseparator", DataType.Integer) {
					Property = "_dateseparator",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0	},
				new ColumnDefinition("dateformat", DataType.Integer) {
					Property = "_dateformat",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0	},
				new ColumnDefinition("flags", DataType.Integer) {
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0	},
				new ColumnDefinition("dripktnum", DataType.Integer) {
					Property = "_dripktnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 804	},
				new ColumnDefinition("keywordmod", DataType.Integer) {
					Property = "_keywordmod",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0	},
				new ColumnDefinition("stripchar", DataType.VariableString, 4) {
					Property = "_stripchar",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0	},
				new ColumnDefinition("stripcount", DataType.Integer) {
					Property = "_stripcount",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0	}
			};
			
			// Two indexes. The first, on dripprocessnum, is non-unique, so many keyword rows can
			// belong to one process number. The second, on dripktnum, is unique and enforces the
			// primary key.
			IndexDefinition[] indexDefinitions = {
				new IndexDefinition("dripkeywordtype1", new ColumnDefinition[] {
						colDefs[0]
					}, DbSpace.Data) {
					IsUnique = false},
				new IndexDefinition("dripkeywordtype2", new ColumnDefinition[] {
						colDefs[16]
					}, DbSpace.Data) {
					IsUnique = true}
			};

			// Table name given as a literal; the trailing string argument is passed as it stands.
			return new TableDefinition("dripkeywordtype", colDefs, indexDefinitions, DbSpace.Data, typeof(dripkeywordtype), "dranerel");
		}
		#endregion

		
		/// <summary>
		/// Field initializers already supply every default, so the constructor has no work to do.
		/// </summary>
		public dripkeywordtype()
		{
			
		}
		
		/// <summary>
		/// Column objects looked up by name in _tableDef; the five string columns use CharColumn,
		/// matching their VariableString definitions.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn DRIPPROCESSNUM = DatabaseColumn.Create<IntegerColumn>("dripprocessnum", dripkeywordtype._tableDef);
			public static readonly IntegerColumn PARSEFILENUM = DatabaseColumn.Create<IntegerColumn>("parsefilenum", dripkeywordtype._tableDef);
			public static readonly IntegerColumn KEYWORDMAPPINGNUM = DatabaseColumn.Create<IntegerColumn>("keywordmappingnum", dripkeywordtype._tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", dripkeywordtype._tableDef);
			public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", dripkeywordtype._tableDef);
			public static readonly IntegerColumn BEGINKEYWORDMOD = DatabaseColumn.Create<IntegerColumn>("beginkeywordmod", dripkeywordtype._tableDef);
			public static readonly IntegerColumn ENDKEYWORDMOD = DatabaseColumn.Create<IntegerColumn>("endkeywordmod", dripkeywordtype._tableDef);
			public static readonly IntegerColumn CURRMASK = DatabaseColumn.Create<IntegerColumn>("currmask", dripkeywordtype._tableDef);
			public static readonly CharColumn DECSYMBOL = DatabaseColumn.Create<CharColumn>("decsymbol", dripkeywordtype._tableDef);
			public static readonly IntegerColumn DECPLACES = DatabaseColumn.Create<IntegerColumn>("decplaces", dripkeywordtype._tableDef);
			public static readonly CharColumn GRPSYMBOL = DatabaseColumn.Create<CharColumn>("grpsymbol", dripkeywordtype._tableDef);
			public static readonly IntegerColumn GRPDIGITS = DatabaseColumn.Create<IntegerColumn>("grpdigits", dripkeywordtype._tableDef);
			public static readonly CharColumn CURRSYMBOL = DatabaseColumn.Create<CharColumn>("currsymbol", dripkeywordtype._tableDef);
			public static readonly IntegerColumn DATESEPARATOR = DatabaseColumn.Create<IntegerColumn>("dateseparator", dripkeywordtype._tableDef);
			public static readonly IntegerColumn DATEFORMAT = DatabaseColumn.Create<IntegerColumn>("dateformat", dripkeywordtype._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", dripkeywordtype._tableDef);
			public static readonly IntegerColumn DRIPKTNUM = DatabaseColumn.Create<IntegerColumn>("dripktnum", dripkeywordtype._tableDef);
			public static readonly IntegerColumn KEYWORDMOD = DatabaseColumn.Create<IntegerColumn>("keywordmod", dripkeywordtype._tableDef);
			public static readonly CharColumn STRIPCHAR = DatabaseColumn.Create<CharColumn>("stripchar", dripkeywordtype._tableDef);
			public static readonly IntegerColumn STRIPCOUNT = DatabaseColumn.Create<IntegerColumn>("stripcount", dripkeywordtype._tableDef);
			/// <summary>
			/// All twenty columns in colDefs order, with DRIPKTNUM at the same position 16.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				DRIPPROCESSNUM,
				PARSEFILENUM,
				KEYWORDMAPPINGNUM,
				SEQNUM,
				KEYTYPENUM,
				BEGINKEYWORDMOD,
				ENDKEYWORDMOD,
				CURRMASK,
				DECSYMBOL,
				DECPLACES,
				GRPSYMBOL,
				GRPDIGITS,
				CURRSYMBOL,
				DATESEPARATOR,
				DATEFORMAT,
				FLAGS,
				DRIPKTNUM,
				KEYWORDMOD,
				STRIPCHAR,
				STRIPCOUNT
			});
		}
		
		/// <summary>
		/// Constant copies of the column names for compile-time use. They must match the strings
		/// passed to each setter and to ColumnDefinition.
		/// </summary>
		public static class ColumnNames
		{
			public const string DRIPPROCESSNUM = "dripprocessnum";
			public const string PARSEFILENUM = "parsefilenum";
			public const string KEYWORDMAPPINGNUM = "keywordmappingnum";
			public const string SEQNUM = "seqnum";
			public const string KEYTYPENUM = "keytypenum";
			public const string BEGINKEYWORDMOD = "beginkeywordmod";
			public const string ENDKEYWORDMOD = "endkeywordmod";
			public const string CURRMASK = "currmask";
			public const string DECSYMBOL = "decsymbol";
			public const string DECPLACES = "decplaces";
			public const string GRPSYMBOL = "grpsymbol";
			public const string GRPDIGITS = "grpdigits";
			public const string CURRSYMBOL = "currsymbol";
			public const string DATESEPARATOR = "dateseparator";
			public const string DATEFORMAT = "dateformat";
			public const string FLAGS = "flags";
			public const string DRIPKTNUM = "dripktnum";
			public const string KEYWORDMOD = "keywordmod";
			public const string STRIPCHAR = "stripchar";
			public const string STRIPCOUNT = "stripcount";
		}
	}
}
