/*
 * Maps one row of the lbimssettings table, holding fourteen long fields and one DateTime field.
 * The static initTableDef builds the table definition once, during the class's static
 * initialization. The nested Columns class then creates its typed column objects against that same
 * definition, and InitializeColumns ties each backing field to its column for the object mapper.
 * Property setters pass the backing field by reference, with the property's name, to
 * setFieldIfDifferent rather than assigning it. The definition has no primary column, no identity
 * column and no index, and SetMaxnumKey assigns nothing.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Object class for indexer specific settings that were previously located
	/// in a legacy INI file
	/// </summary>
	[System.Serializable]
	public sealed class lbimssettings : DataObject
	{
        /// <summary>
        /// Built by initTableDef during static initialization, and shared by every Columns field
        /// and by GetTableDefinition. Columns reads it while initializing, and that read runs this
        /// class's static initializer first, so the definition exists before any typed column is
        /// created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Class containing the column definitions for the table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each typed column is looked up by its ColumnNames text within _tableDef, so every
            /// ColumnNames constant must equal a name passed to a ColumnDefinition in initTableDef.
            /// </summary>
            public static readonly IntegerColumn SERVERTIMEZONE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SERVERTIMEZONE, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            public static readonly IntegerColumn KEYTYPENUM1 = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYTYPENUM1, _tableDef);
            public static readonly IntegerColumn KEYTYPENUM2 = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYTYPENUM2, _tableDef);
            public static readonly IntegerColumn KEYTYPENUM3 = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYTYPENUM3, _tableDef);
            public static readonly IntegerColumn KEYTYPENUM4 = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYTYPENUM4, _tableDef);
            public static readonly IntegerColumn RESULTSCHUNK = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RESULTSCHUNK, _tableDef);
            public static readonly IntegerColumn DOCRESULTSCHUNK = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DOCRESULTSCHUNK, _tableDef);
            public static readonly IntegerColumn MAXRESULTS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MAXRESULTS, _tableDef);
            public static readonly IntegerColumn MAXDOCRESULTS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MAXDOCRESULTS, _tableDef);
            public static readonly IntegerColumn DEFITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DEFITEMTYPENUM, _tableDef);
            public static readonly IntegerColumn INDEXITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.INDEXITEMTYPENUM, _tableDef);
            public static readonly IntegerColumn ADMINCUSTOMERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ADMINCUSTOMERNUM, _tableDef);
            /// <summary>
            /// The only non-integer column; DateTimeColumn matches the DataType.DateTime given to
            /// column 13 in initTableDef.
            /// </summary>
            public static readonly DateTimeColumn NOTIFYUPDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.NOTIFYUPDATE, _tableDef);
            public static readonly IntegerColumn KEYGROUPTABLENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYGROUPTABLENUM, _tableDef);
            /// <summary>
            /// All lists the fifteen columns in the same order as the definition array and the
            /// mapping in InitializeColumns; a new column has to be added here as well as in both
            /// of those places.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				SERVERTIMEZONE,
				FLAGS,
				KEYTYPENUM1,
				KEYTYPENUM2,
				KEYTYPENUM3,
				KEYTYPENUM4,
				RESULTSCHUNK,
				DOCRESULTSCHUNK,
				MAXRESULTS,
				MAXDOCRESULTS,
				DEFITEMTYPENUM,
				INDEXITEMTYPENUM,
				ADMINCUSTOMERNUM,
				NOTIFYUPDATE,
				KEYGROUPTABLENUM
			});
        }

        /// <summary>
        /// Class containing the column names for the table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These strings are the database column names; initTableDef repeats them as literals
            /// instead of using these constants, so a rename has to be made in both places.
            /// </summary>
            public const string SERVERTIMEZONE = "servertimezone";
            public const string FLAGS = "flags";
            public const string KEYTYPENUM1 = "keytypenum1";
            public const string KEYTYPENUM2 = "keytypenum2";
            public const string KEYTYPENUM3 = "keytypenum3";
            public const string KEYTYPENUM4 = "keytypenum4";
            public const string RESULTSCHUNK = "resultschunk";
            public const string DOCRESULTSCHUNK = "docresultschunk";
            public const string MAXRESULTS = "maxresults";
            public const string MAXDOCRESULTS = "maxdocresults";
            public const string DEFITEMTYPENUM = "defitemtypenum";
            public const string INDEXITEMTYPENUM = "indexitemtypenum";
            public const string ADMINCUSTOMERNUM = "admincustomernum";
            public const string NOTIFYUPDATE = "notifyupdate";
            public const string KEYGROUPTABLENUM = "keygrouptablenum";
        }
        /// <summary>
        /// Returns the one shared static definition, so every instance reports the same table
        /// layout.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

		/// <summary>
		/// The long backing fields start at 0; since no key is generated for this table, a new
		/// object keeps 0 in any field the caller does not set.
		/// </summary>
		private long _servertimezone = default;
        public long servertimezone
        {
            get { return _servertimezone; }
            // Writes go through setFieldIfDifferent with the field by reference and the property
            // name instead of plain assignment; every property here follows this pattern, and new
            // ones should too so that all writes take the same path.
            set { setFieldIfDifferent(ref _servertimezone, value, nameof(servertimezone)); }
        }	//DATABASE:servertimezone INTEGER
		
		private long _flags = default;
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, nameof(flags)); }
        }	//DATABASE:flags INTEGER
		
		private long _keytypenum1 = default;
        public long keytypenum1
        {
            get { return _keytypenum1; }
            set { setFieldIfDifferent(ref _keytypenum1, value, nameof(keytypenum1)); }
        }	//DATABASE:keytypenum1 INTEGER
		
		private long _keytypenum2 = default;
        public long keytypenum2
        {
            get { return _keytypenum2; }
            set { setFieldIfDifferent(ref _keytypenum2, value, nameof(keytypenum2)); }
        }	//DATABASE:keytypenum2 INTEGER
		
		private long _keytypenum3 = default;
        public long keytypenum3
        {
            get { return _keytypenum3; }
            set { setFieldIfDifferent(ref _keytypenum3, value, nameof(keytypenum3)); }
        }	//DATABASE:keytypenum3 INTEGER
		
		private long _keytypenum4 = default;
        public long keytypenum4
        {
            get { return _keytypenum4; }
            set { setFieldIfDifferent(ref _keytypenum4, value, nameof(keytypenum4)); }
        }	//DATABASE:keytypenum4 INTEGER
		
		private long _resultschunk = default;
        public long resultschunk
        {
            get { return _resultschunk; }
            set { setFieldIfDifferent(ref _resultschunk, value, nameof(resultschunk)); }
        }	//DATABASE:resultschunk INTEGER
		
		private long _docresultschunk = default;
        public long docresultschunk
        {
            get { return _docresultschunk; }
            set { setFieldIfDifferent(ref _docresultschunk, value, nameof(docresultschunk)); }
        }	//DATABASE:docresultschunk INTEGER
		
		private long _maxresults = default;
        public long maxresults
        {
            get { return _maxresults; }
            set { setFieldIfDifferent(ref _maxresults, value, nameof(maxresults)); }
        }	//DATABASE:maxresults INTEGER
		
		private long _maxdocresults = default;
        public long maxdocresults
        {
            get { return _maxdocresults; }
            set { setFieldIfDifferent(ref _maxdocresults, value, nameof(maxdocresults)); }
        }	//DATABASE:maxdocresults INTEGER
		
		private long _defitemtypenum = default;
        public long defitemtypenum
        {
            get { return _defitemtypenum; }
            set { setFieldIfDifferent(ref _defitemtypenum, value, nameof(defitemtypenum)); }
        }	//DATABASE:defitemtypenum INTEGER
		
		private long _indexitemtypenum = default;
        public long indexitemtypenum
        {
            get { return _indexitemtypenum; }
            set { setFieldIfDifferent(ref _indexitemtypenum, value, nameof(indexitemtypenum)); }
        }	//DATABASE:indexitemtypenum INTEGER
		
		private long _admincustomernum = default;
        public long admincustomernum
        {
            get { return _admincustomernum; }
            set { setFieldIfDifferent(ref _admincustomernum, value, nameof(admincustomernum)); }
        }	//DATABASE:admincustomernum INTEGER
		
		/// <summary>
		/// Unlike the long fields, this starts at the shared DateTime default from Common.Default
		/// rather than at DateTime's own default.
		/// </summary>
		private DateTime _notifyupdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        public DateTime notifyupdate
        {
            get { return _notifyupdate; }
            set { setFieldIfDifferent(ref _notifyupdate, value, nameof(notifyupdate)); }
        }	//DATABASE:notifyupdate DATETIME
		
		private long _keygrouptablenum = default;
        public long keygrouptablenum
        {
            get { return _keygrouptablenum; }
            set { setFieldIfDifferent(ref _keygrouptablenum, value, nameof(keygrouptablenum)); }
        }	//DATABASE:keygrouptablenum INTEGER
		
		/// <summary>
		/// Cached lazily from the type name, which gives "lbimssettings", the same text
		/// initTableDef passes as the table name; renaming the class changes this value but not the
		/// definition's name.
		/// </summary>
		private static string _tableName;
		public static string TableName
		{
			get
			{
				// Concurrent first reads may each assign the field, but every one of them assigns
				// the same string.
				if(_tableName == null)
				{
					_tableName = typeof(lbimssettings).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Registers one delegate that maps each backing field by reference to its column, so the
		/// mapper reaches the fields directly rather than through the property setters.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				// Fields are mapped in the same order as the columns in initTableDef and
				// Columns.All.
				objectMapper.MapColumn(ref _servertimezone, Columns.SERVERTIMEZONE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _keytypenum1, Columns.KEYTYPENUM1);
				objectMapper.MapColumn(ref _keytypenum2, Columns.KEYTYPENUM2);
				objectMapper.MapColumn(ref _keytypenum3, Columns.KEYTYPENUM3);
				objectMapper.MapColumn(ref _keytypenum4, Columns.KEYTYPENUM4);
				objectMapper.MapColumn(ref _resultschunk, Columns.RESULTSCHUNK);
				objectMapper.MapColumn(ref _docresultschunk, Columns.DOCRESULTSCHUNK);
				objectMapper.MapColumn(ref _maxresults, Columns.MAXRESULTS);
				objectMapper.MapColumn(ref _maxdocresults, Columns.MAXDOCRESULTS);
				objectMapper.MapColumn(ref _defitemtypenum, Columns.DEFITEMTYPENUM);
				objectMapper.MapColumn(ref _indexitemtypenum, Columns.INDEXITEMTYPENUM);
				objectMapper.MapColumn(ref _admincustomernum, Columns.ADMINCUSTOMERNUM);
				objectMapper.MapColumn(ref _notifyupdate, Columns.NOTIFYUPDATE);
				objectMapper.MapColumn(ref _keygrouptablenum, Columns.KEYGROUPTABLENUM);
			});
		}
		
        /// <summary>
        /// Left empty because no column in this table is primary (IsPrimary is false on all
        /// fifteen), so no key is drawn here, unlike lbimsusergroup, which fills usergroupnum in
        /// this method.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
			// No keys set for this object; can omit setting any keys.
		}

        public override bool UseNonStandardKeyGeneration => false;

		/// <summary>
		/// Builds fifteen column definitions at indexes 0 to 14, all non-primary, non-identity and
		/// with MaxNumKey 0. Each Property string must equal a backing field's name, so renaming a
		/// field means updating its string here. The empty index array means the definition
		/// declares no index.
		/// </summary>
		internal static TableDefinition initTableDef() {
			// The array size must equal the number of columns assigned below. Adding a column
			// without enlarging it throws IndexOutOfRangeException during static initialization,
			// surfacing as TypeInitializationException on first use of the type.
			ColumnDefinition []column = new ColumnDefinition[15];
			column[0] = new ColumnDefinition("servertimezone", DataType.Integer);
			column[0].Property = "_servertimezone";
			column[0].IsPrimary = false;
			column[0].IsIdentity = false;
			column[0].MaxNumKey = 0;
			column[1] = new ColumnDefinition("flags", DataType.Integer);
			column[1].Property = "_flags";
			column[1].IsPrimary = false;
			column[1].IsIdentity = false;
			column[1].MaxNumKey = 0;
			column[2] = new ColumnDefinition("keytypenum1", DataType.Integer);
			column[2].Property = "_keytypenum1";
			column[2].IsPrimary = false;
			column[2].IsIdentity = false;
			column[2].MaxNumKey = 0;
			column[3] = new ColumnDefinition("keytypenum2", DataType.Integer);
			column[3].Property = "_keytypenum2";
			column[3].IsPrimary = false;
			column[3].IsIdentity = false;
			column[3].MaxNumKey = 0;
			column[4] = new ColumnDefinition("keytypenum3", DataType.Integer);
			column[4].Property = "_keytypenum3";
			column[4].IsPrimary = false;
			column[4].IsIdentity = false;
			column[4].MaxNumKey = 0;
			column[5] = new ColumnDefinition("keytypenum4", DataType.Integer);
			column[5].Property = "_keytypenum4";
			column[5].IsPrimary = false;
			column[5].IsIdentity = false;
			column[5].MaxNumKey = 0;
			column[6] = new ColumnDefinition("resultschunk", DataType.Integer);
			column[6].Property = "_resultschunk";
			column[6].IsPrimary = false;
			column[6].IsIdentity = false;
			column[6].MaxNumKey = 0;
			column[7] = new ColumnDefinition("docresultschunk", DataType.Integer);
			column[7].Property = "_docresultschunk";
			column[7].IsPrimary = false;
			column[7].IsIdentity = false;
			column[7].MaxNumKey = 0;
			column[8] = new ColumnDefinition("maxresults", DataType.Integer);
			column[8].Property = "_maxresults";
			column[8].IsPrimary = false;
			column[8].IsIdentity = false;
			column[8].MaxNumKey = 0;
			column[9] = new ColumnDefinition("maxdocresults", DataType.Integer);
			column[9].Property = "_maxdocresults";
			column[9].IsPrimary = false;
			column[9].IsIdentity = false;
			column[9].MaxNumKey = 0;
			column[10] = new ColumnDefinition("defitemtypenum", DataType.Integer);
			column[10].Property = "_defitemtypenum";
			column[10].IsPrimary = false;
			column[10].IsIdentity = false;
			column[10].MaxNumKey = 0;
			column[11] = new ColumnDefinition("indexitemtypenum", DataType.Integer);
			column[11].Property = "_indexitemtypenum";
			column[11].IsPrimary = false;
			column[11].IsIdentity = false;
			column[11].MaxNumKey = 0;
			column[12] = new ColumnDefinition("admincustomernum", DataType.Integer);
			column[12].Property = "_admincustomernum";
			column[12].IsPrimary = false;
			column[12].IsIdentity = false;
			column[12].MaxNumKey = 0;
			// Column 13 is the only DateTime column, matching the DateTime backing field and the
			// DateTimeColumn in Columns.
			column[13] = new ColumnDefinition("notifyupdate", DataType.DateTime);
			column[13].Property = "_notifyupdate";
			column[13].IsPrimary = false;
			column[13].IsIdentity = false;
			column[13].MaxNumKey = 0;
			column[14] = new ColumnDefinition("keygrouptablenum", DataType.Integer);
			column[14].Property = "_keygrouptablenum";
			column[14].IsPrimary = false;
			column[14].IsIdentity = false;
			column[14].MaxNumKey = 0;

			// The type argument ties the definition back to this class; the same storage space and
			// final string argument appear in the other two table definitions in this namespace.
			return new TableDefinition("lbimssettings", column, new IndexDefinition[] {}, DbSpace.Data4K, typeof(lbimssettings), "dranerel");
		}

		/// <summary>
		/// Parameterless constructor; every field default comes from the initializers above.
		/// </summary>
		public lbimssettings() : base() {}
	}
}
