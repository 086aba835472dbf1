/*
 * Defines the data record for the mfsettings table, which has 19 columns (one character path and
 * eighteen long values), no primary key and no indexes. Loading the type runs initTableDef once to
 * build a shared TableDefinition. GetTableDefinition returns it, and the nested Columns class
 * binds typed column objects to it. Each instance registers a mapper delegate in InitializeColumns
 * that pairs every backing field with its column, so the DataObject base class can move values
 * between rows and fields. Public setters pass changes to the inherited setFieldIfDifferent. Key
 * generation does nothing here because the table has no key.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;
	
	/// <summary>
	/// Serialization covers the instance backing fields. The static _tableDef and _tableName are
	/// never part of an instance's serialized state, so a deserialized record keeps using the
	/// definition already built in the receiving process.
	/// </summary>
	[System.Serializable()]
	public sealed class mfsettings : DataObject
	{
		public static class Columns
		{
			
			/// <summary>
			/// These bind to the outer _tableDef, which is built before any of these fields are
			/// read.
			/// </summary>
			public static readonly CharColumn COMMONFILESPATH = DatabaseColumn.Create<CharColumn>(ColumnNames.COMMONFILESPATH, _tableDef);
			/// <summary>
			/// Every numeric column uses IntegerColumn, matching DataType.Integer in initTableDef,
			/// while its backing field is a long. Changing a column's type means changing both
			/// places.
			/// </summary>
			public static readonly IntegerColumn WFLCNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WFLCNUM, _tableDef);
			public static readonly IntegerColumn WFSTATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WFSTATENUM, _tableDef);
			public static readonly IntegerColumn WFKEYTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WFKEYTYPENUM, _tableDef);
			public static readonly IntegerColumn FOLDERTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FOLDERTYPENUM, _tableDef);
			public static readonly IntegerColumn TEMPLATEITNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TEMPLATEITNUM, _tableDef);
			public static readonly IntegerColumn TEMPLATEKTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TEMPLATEKTNUM, _tableDef);
			public static readonly IntegerColumn REVIEWITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REVIEWITEMTYPENUM, _tableDef);
			public static readonly IntegerColumn DSITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DSITEMTYPENUM, _tableDef);
			public static readonly IntegerColumn DSKEYTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DSKEYTYPENUM, _tableDef);
			public static readonly IntegerColumn MFCONFIGVERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MFCONFIGVERNUM, _tableDef);
			public static readonly IntegerColumn FOLDERTYPENUMRVW = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FOLDERTYPENUMRVW, _tableDef);
			public static readonly IntegerColumn RELATEITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RELATEITEMTYPENUM, _tableDef);
			public static readonly IntegerColumn CREATEKEYTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CREATEKEYTYPENUM, _tableDef);
			public static readonly IntegerColumn REVBYKEYTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REVBYKEYTYPENUM, _tableDef);
			public static readonly IntegerColumn FILECABINETNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FILECABINETNUM, _tableDef);
			public static readonly IntegerColumn FILECABINETNUMRVW = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FILECABINETNUMRVW, _tableDef);
			public static readonly IntegerColumn MFSETTINGSFLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MFSETTINGSFLAGS, _tableDef);
			public static readonly IntegerColumn ATTACHITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ATTACHITEMTYPENUM, _tableDef);
			
			/// <summary>
			/// Holds all 19 columns, the same set and order as ColumnNames, the backing fields, the
			/// mapper delegate and initTableDef. Keep all five in step when adding or removing a
			/// column.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				COMMONFILESPATH,
				WFLCNUM,
				WFSTATENUM,
				WFKEYTYPENUM,
				FOLDERTYPENUM,
				TEMPLATEITNUM,
				TEMPLATEKTNUM,
				REVIEWITEMTYPENUM,
				DSITEMTYPENUM,
				DSKEYTYPENUM,
				MFCONFIGVERNUM,
				FOLDERTYPENUMRVW,
				RELATEITEMTYPENUM,
				CREATEKEYTYPENUM,
				REVBYKEYTYPENUM,
				FILECABINETNUM,
				FILECABINETNUMRVW,
				MFSETTINGSFLAGS,
				ATTACHITEMTYPENUM});
		}
		
		/// <summary>
		/// These are const strings, so both Columns and initTableDef read the same name for each
		/// column. Assemblies that reference them compile the value in and need rebuilding after a
		/// rename.
		/// </summary>
		public static class ColumnNames
		{
			public const string COMMONFILESPATH = "commonfilespath";
			public const string WFLCNUM = "wflcnum";
			public const string WFSTATENUM = "wfstatenum";
			public const string WFKEYTYPENUM = "wfkeytypenum";
			public const string FOLDERTYPENUM = "foldertypenum";
			public const string TEMPLATEITNUM = "templateitnum";
			public const string TEMPLATEKTNUM = "templatektnum";
			public const string REVIEWITEMTYPENUM = "reviewitemtypenum";
			public const string DSITEMTYPENUM = "dsitemtypenum";
			public const string DSKEYTYPENUM = "dskeytypenum";
			public const string MFCONFIGVERNUM = "mfconfigvernum";
			public const string FOLDERTYPENUMRVW = "foldertypenumrvw";
			public const string RELATEITEMTYPENUM = "relateitemtypenum";
			public const string CREATEKEYTYPENUM = "createkeytypenum";
			public const string REVBYKEYTYPENUM = "revbykeytypenum";
			public const string FILECABINETNUM = "filecabinetnum";
			public const string FILECABINETNUMRVW = "filecabinetnumrvw";
			public const string MFSETTINGSFLAGS = "mfsettingsflags";
			public const string ATTACHITEMTYPENUM = "attachitemtypenum";
		}
		
		/// <summary>
		/// Starts at the shared default string rather than null, as mfmapping._mffieldid does. A
		/// new record therefore writes that default unless the value is set.
		/// </summary>
		private string _commonfilespath = Common.Default.ONBASE_DEFAULT_STRING;
		
		/// <summary>
		/// This field and the seventeen long fields below it start at 0. A new record that never
		/// sets them writes 0 to each column, not a null.
		/// </summary>
		private long _wflcnum;
		
		private long _wfstatenum;
		
		private long _wfkeytypenum;
		
		private long _foldertypenum;
		
		private long _templateitnum;
		
		private long _templatektnum;
		
		private long _reviewitemtypenum;
		
		private long _dsitemtypenum;
		
		private long _dskeytypenum;
		
		private long _mfconfigvernum;
		
		private long _foldertypenumrvw;
		
		private long _relateitemtypenum;
		
		private long _createkeytypenum;
		
		private long _revbykeytypenum;
		
		private long _filecabinetnum;
		
		private long _filecabinetnumrvw;
		
		private long _mfsettingsflags;
		
		private long _attachitemtypenum;
		
		/// <summary>
		/// Built during type initialization before any instance exists. If initTableDef throws, the
		/// type cannot initialize, and every later use of mfsettings fails with
		/// TypeInitializationException.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		
		/// <summary>
		/// Stays null until TableName is first read, then caches the class name. It is not readonly
		/// because the getter fills it lazily.
		/// </summary>
		private static string _tableName;
		
		/// <summary>
		/// Gets the defintion of the database table for this object.
		/// </summary>
		/// <returns>The table definition.</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			// Returns the single shared definition. Every mfsettings instance sees the same
			// object, so a change to it affects all of them.
			return _tableDef;
		}
		
		/// <summary>
		/// The setter does no length check of its own against the 255 bound that initTableDef gives
		/// this column.
		/// </summary>
		public string commonfilespath
		{
			get
			{
				return _commonfilespath;
			}
			set
			{
				// Each setter passes its own property name as a literal. A copied setter whose
				// string is not updated reports the change under the wrong name.
				setFieldIfDifferent(ref _commonfilespath, value, "commonfilespath");
			}
		}
		
		/// <summary>
		/// Like every long property below it, the getter returns the field as it is and the setter
		/// delegates to setFieldIfDifferent with the property's own name.
		/// </summary>
		public long wflcnum
		{
			get
			{
				return _wflcnum;
			}
			set
			{
				setFieldIfDifferent(ref _wflcnum, value, "wflcnum");
			}
		}
		
		public long wfstatenum
		{
			get
			{
				return _wfstatenum;
			}
			set
			{
				setFieldIfDifferent(ref _wfstatenum, value, "wfstatenum");
			}
		}
		
		public long wfkeytypenum
		{
			get
			{
				return _wfkeytypenum;
			}
			set
			{
				setFieldIfDifferent(ref _wfkeytypenum, value, "wfkeytypenum");
			}
		}
		
		public long foldertypenum
		{
			get
			{
				return _foldertypenum;
			}
			set
			{
				setFieldIfDifferent(ref _foldertypenum, value, "foldertypenum");
			}
		}
		
		public long templateitnum
		{
			get
			{
				return _templateitnum;
			}
			set
			{
				setFieldIfDifferent(ref _templateitnum, value, "templateitnum");
			}
		}
		
		public long templatektnum
		{
			get
			{
				return _templatektnum;
			}
			set
			{
				setFieldIfDifferent(ref _templatektnum, value, "templatektnum");
			}
		}
		
		public long reviewitemtypenum
		{
			get
			{
				return _reviewitemtypenum;
			}
			set
			{
				setFieldIfDifferent(ref _reviewitemtypenum, value, "reviewitemtypenum");
			}
		}
		
		public long dsitemtypenum
		{
			get
			{
				return _dsitemtypenum;
			}
			set
			{
				setFieldIfDifferent(ref _dsitemtypenum, value, "dsitemtypenum");
			}
		}
		
		public long dskeytypenum
		{
			get
			{
				return _dskeytypenum;
			}
			set
			{
				setFieldIfDifferent(ref _dskeytypenum, value, "dskeytypenum");
			}
		}
		
		/// <summary>
		/// Nothing in this class changes this value on its own. It changes only through this setter
		/// or when the mapper fills the field from a row.
		/// </summary>
		public long mfconfigvernum
		{
			get
			{
				return _mfconfigvernum;
			}
			set
			{
				setFieldIfDifferent(ref _mfconfigvernum, value, "mfconfigvernum");
			}
		}
		
		public long foldertypenumrvw
		{
			get
			{
				return _foldertypenumrvw;
			}
			set
			{
				setFieldIfDifferent(ref _foldertypenumrvw, value, "foldertypenumrvw");
			}
		}
		
		public long relateitemtypenum
		{
			get
			{
				return _relateitemtypenum;
			}
			set
			{
				setFieldIfDifferent(ref _relateitemtypenum, value, "relateitemtypenum");
			}
		}
		
		public long createkeytypenum
		{
			get
			{
				return _createkeytypenum;
			}
			set
			{
				setFieldIfDifferent(ref _createkeytypenum, value, "createkeytypenum");
			}
		}
		
		public long revbykeytypenum
		{
			get
			{
				return _revbykeytypenum;
			}
			set
			{
				setFieldIfDifferent(ref _revbykeytypenum, value, "revbykeytypenum");
			}
		}
		
		public long filecabinetnum
		{
			get
			{
				return _filecabinetnum;
			}
			set
			{
				setFieldIfDifferent(ref _filecabinetnum, value, "filecabinetnum");
			}
		}
		
		public long filecabinetnumrvw
		{
			get
			{
				return _filecabinetnumrvw;
			}
			set
			{
				setFieldIfDifferent(ref _filecabinetnumrvw, value, "filecabinetnumrvw");
			}
		}
		
		/// <summary>
		/// Stored and passed on as one long. This class gives no meaning to individual bits.
		/// </summary>
		public long mfsettingsflags
		{
			get
			{
				return _mfsettingsflags;
			}
			set
			{
				setFieldIfDifferent(ref _mfsettingsflags, value, "mfsettingsflags");
			}
		}
		
		public long attachitemtypenum
		{
			get
			{
				return _attachitemtypenum;
			}
			set
			{
				setFieldIfDifferent(ref _attachitemtypenum, value, "attachitemtypenum");
			}
		}
		
		public static string TableName
		{
			get
			{
				// No lock is taken. Concurrent first calls each compute typeof(mfsettings).Name
				// and store the same string, so every caller gets "mfsettings".
				if (_tableName == null)
				{
					// Gives "mfsettings", matching the table name literal in initTableDef. Both
					// must change together if the class is renamed.
					_tableName = typeof(mfsettings).Name;
				}
				return _tableName;
			}
		}
		
		/// <summary>
		/// The anonymous delegate refers to this instance's fields, so each record registers its
		/// own map action instead of sharing one across instances.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each MapColumn call pairs a backing field with its column by reference. A field left
			// out here is never read from or written to the database, even when it appears in
			// Columns.All.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
									// The order matches Columns.All and initTableDef. Because
									// fields are passed by ref, the mapper can assign them
									// directly when it reads a row, without going through the
									// public setters and their change reporting.
									objectMapper.MapColumn(ref _commonfilespath, Columns.COMMONFILESPATH);
									objectMapper.MapColumn(ref _wflcnum, Columns.WFLCNUM);
									objectMapper.MapColumn(ref _wfstatenum, Columns.WFSTATENUM);
									objectMapper.MapColumn(ref _wfkeytypenum, Columns.WFKEYTYPENUM);
									objectMapper.MapColumn(ref _foldertypenum, Columns.FOLDERTYPENUM);
									objectMapper.MapColumn(ref _templateitnum, Columns.TEMPLATEITNUM);
									objectMapper.MapColumn(ref _templatektnum, Columns.TEMPLATEKTNUM);
									objectMapper.MapColumn(ref _reviewitemtypenum, Columns.REVIEWITEMTYPENUM);
									objectMapper.MapColumn(ref _dsitemtypenum, Columns.DSITEMTYPENUM);
									objectMapper.MapColumn(ref _dskeytypenum, Columns.DSKEYTYPENUM);
									objectMapper.MapColumn(ref _mfconfigvernum, Columns.MFCONFIGVERNUM);
									objectMapper.MapColumn(ref _foldertypenumrvw, Columns.FOLDERTYPENUMRVW);
									objectMapper.MapColumn(ref _relateitemtypenum, Columns.RELATEITEMTYPENUM);
									objectMapper.MapColumn(ref _createkeytypenum, Columns.CREATEKEYTYPENUM);
									objectMapper.MapColumn(ref _revbykeytypenum, Columns.REVBYKEYTYPENUM);
									objectMapper.MapColumn(ref _filecabinetnum, Columns.FILECABINETNUM);
									objectMapper.MapColumn(ref _filecabinetnumrvw, Columns.FILECABINETNUMRVW);
									objectMapper.MapColumn(ref _mfsettingsflags, Columns.MFSETTINGSFLAGS);
									// attachitemtypenum is the last of the 19 mappings and lines
									// up with columns[18] in initTableDef.
									objectMapper.MapColumn(ref _attachitemtypenum, Columns.ATTACHITEMTYPENUM);
								});
			
		}

        /// <summary>
        /// This table defines no primary key and no MaxNumKey column, so there is no legacy key to
        /// assign and the override does nothing.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Both records return false here. mfmapping still gets its key through SetMaxnumKey, and
        /// this table has no generated key at all.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Always false, with no dependence on instance state.
            get { return false; }
        }

        /// <summary>
        /// Runs once through the static field initializer. Calling it again builds a new, separate
        /// definition that nothing in this class uses.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
			// The array size must equal the number of columns defined below. A column added
			// without enlarging it throws IndexOutOfRangeException while the type initializes, and
			// then every use of the type fails.
			ColumnDefinition[] columns = new ColumnDefinition[19];
			// The 255 length bounds commonfilespath, which is the only character column in this
			// table. mfmapping's mffieldid uses 100.
			columns[0] = new ColumnDefinition(ColumnNames.COMMONFILESPATH, DataType.Char, 255);
			// As in mfmapping, Property names the private backing field. If the field is renamed
			// and this string is not, the definition and the field no longer match.
			columns[0].Property = "_commonfilespath";
			// All 19 columns set IsPrimary and IsIdentity to false and MaxNumKey to 0. That is why
			// SetMaxnumKey has nothing to do here.
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			// From here on, every column follows the same five-step pattern with DataType.Integer
			// and no length argument, unlike the Char column above.
			columns[1] = new ColumnDefinition(ColumnNames.WFLCNUM, DataType.Integer);
			columns[1].Property = "_wflcnum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition(ColumnNames.WFSTATENUM, DataType.Integer);
			columns[2].Property = "_wfstatenum";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition(ColumnNames.WFKEYTYPENUM, DataType.Integer);
			columns[3].Property = "_wfkeytypenum";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition(ColumnNames.FOLDERTYPENUM, DataType.Integer);
			columns[4].Property = "_foldertypenum";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5] = new ColumnDefinition(ColumnNames.TEMPLATEITNUM, DataType.Integer);
			columns[5].Property = "_templateitnum";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			columns[6] = new ColumnDefinition(ColumnNames.TEMPLATEKTNUM, DataType.Integer);
			columns[6].Property = "_templatektnum";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;
			columns[7] = new ColumnDefinition(ColumnNames.REVIEWITEMTYPENUM, DataType.Integer);
			columns[7].Property = "_reviewitemtypenum";
			columns[7].IsPrimary = false;
			columns[7].IsIdentity = false;
			columns[7].MaxNumKey = 0;
			columns[8] = new ColumnDefinition(ColumnNames.DSITEMTYPENUM, DataType.Integer);
			columns[8].Property = "_dsitemtypenum";
			columns[8].IsPrimary = false;
			columns[8].IsIdentity = false;
			columns[8].MaxNumKey = 0;
			columns[9] = new ColumnDefinition(ColumnNames.DSKEYTYPENUM, DataType.Integer);
			columns[9].Property = "_dskeytypenum";
			columns[9].IsPrimary = false;
			columns[9].IsIdentity = false;
			columns[9].MaxNumKey = 0;
			columns[10] = new ColumnDefinition(ColumnNames.MFCONFIGVERNUM, DataType.Integer);
			columns[10].Property = "_mfconfigvernum";
			columns[10].IsPrimary = false;
			columns[10].IsIdentity = false;
			columns[10].MaxNumKey = 0;
			columns[11] = new ColumnDefinition(ColumnNames.FOLDERTYPENUMRVW, DataType.Integer);
			columns[11].Property = "_foldertypenumrvw";
			columns[11].IsPrimary = false;
			columns[11].IsIdentity = false;
			columns[11].MaxNumKey = 0;
			columns[12] = new ColumnDefinition(ColumnNames.RELATEITEMTYPENUM, DataType.Integer);
			columns[12].Property = "_relateitemtypenum";
			columns[12].IsPrimary = false;
			columns[12].IsIdentity = false;
			columns[12].MaxNumKey = 0;
			columns[13] = new ColumnDefinition(ColumnNames.CREATEKEYTYPENUM, DataType.Integer);
			columns[13].Property = "_createkeytypenum";
			columns[13].IsPrimary = false;
			columns[13].IsIdentity = false;
			columns[13].MaxNumKey = 0;
			columns[14] = new ColumnDefinition(ColumnNames.REVBYKEYTYPENUM, DataType.Integer);
			columns[14].Property = "_revbykeytypenum";
			columns[14].IsPrimary = false;
			columns[14].IsIdentity = false;
			columns[14].MaxNumKey = 0;
			columns[15] = new ColumnDefinition(ColumnNames.FILECABINETNUM, DataType.Integer);
			columns[15].Property = "_filecabinetnum";
			columns[15].IsPrimary = false;
			columns[15].IsIdentity = false;
			columns[15].MaxNumKey = 0;
			columns[16] = new ColumnDefinition(ColumnNames.FILECABINETNUMRVW, DataType.Integer);
			columns[16].Property = "_filecabinetnumrvw";
			columns[16].IsPrimary = false;
			columns[16].IsIdentity = false;
			columns[16].MaxNumKey = 0;
			columns[17] = new ColumnDefinition(ColumnNames.MFSETTINGSFLAGS, DataType.Integer);
			columns[17].Property = "_mfsettingsflags";
			columns[17].IsPrimary = false;
			columns[17].IsIdentity = false;
			columns[17].MaxNumKey = 0;
			columns[18] = new ColumnDefinition(ColumnNames.ATTACHITEMTYPENUM, DataType.Integer);
			columns[18].Property = "_attachitemtypenum";
			columns[18].IsPrimary = false;
			columns[18].IsIdentity = false;
			// Index 18 is the nineteenth and last slot, which fills the array allocated with size
			// 19.
			columns[18].MaxNumKey = 0;
			// The index array is empty and no column is primary, so rows cannot be looked up by
			// key. The table lives in OBMetricData, unlike mfmapping, which uses OBBackupData.
			return new TableDefinition("mfsettings", columns, new IndexDefinition[] {
						}, DbSpace.OBMetricData, typeof(mfsettings), "dranerel");
		}
	}
}
