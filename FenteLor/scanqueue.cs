/*
 * Maps one row of the scanqueue table onto a serializable DataObject with 29 columns, each backed
 * by one private field. When the type initializes, initTableDef builds a single static
 * TableDefinition. GetTableDefinition hands that shared instance to the base class, and the nested
 * Columns class creates its typed column objects against the same definition. Property setters
 * send changes through setFieldIfDifferent with the column name, while InitializeColumns registers
 * a mapper that reads and writes the same fields by reference. SetMaxnumKey fills in the queuenum
 * primary key from KeyGenerator, but only while it is still 0.
 */
using System;
using System.ComponentModel;

using Meldanix.Data;
using Meldanix.Types;

namespace FenteLor
{
    /// <summary>
    /// Instance fields are carried by serialization; the cached table name and the table definition
    /// are static, so they are never part of an instance's serialized state.
    /// </summary>
    [Serializable]
	public sealed class scanqueue : DataObject
	{
		#region Default constructor

		/// <summary>
		/// Leaves every long field at 0 and every string field at the shared default string from
		/// FenteLor.Common.Default. A fresh object therefore has queuenum 0, which is the value
		/// SetMaxnumKey treats as unassigned.
		/// </summary>
		public scanqueue()
		{
		}
		
		#endregion
		
		#region Protected methods 

		/// <summary>
		/// Returns the one static definition built by initTableDef, so every scanqueue instance
		/// reports the same table, columns and index; nothing is rebuilt per object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition ()
		{
			return _tableDef;
		}
		#endregion
		
		#region Properties

		/// <summary>
		/// Primary key column. It is the only column marked IsPrimary in initTableDef and the only
		/// member of the unique index scanqueue1.
		/// </summary>
		public long queuenum 
		{ 
			get
			{
				return _queuenum;
			}
			set
			{
				// Each setter passes the backing field by reference together with the column name
				// string, and that string matches the entries in Columns, ColumnNames and
				// initTableDef; every property below follows the same pattern.
				setFieldIfDifferent(ref _queuenum, value, "queuenum");
			}
		}
		/// <summary>
		/// Defined as VarChar(100) in initTableDef; the setter itself does not check length.
		/// </summary>
		public string queuename 
		{ 
			get
			{
				return _queuename;
			}
			set
			{
				setFieldIfDifferent(ref _queuename, value, "queuename");
			}
		}
		public long bitmapnum 
		{ 
			get
			{
				return _bitmapnum;
			}
			set
			{
				setFieldIfDifferent(ref _bitmapnum, value, "bitmapnum");
			}
		}
		public long creator 
		{ 
			get
			{
				return _creator;
			}
			set
			{
				setFieldIfDifferent(ref _creator, value, "creator");
			}
		}
		public long defscanformatnum 
		{ 
			get
			{
				return _defscanformatnum;
			}
			set
			{
				setFieldIfDifferent(ref _defscanformatnum, value, "defscanformatnum");
			}
		}
		public long diskgroupnum 
		{ 
			get
			{
				return _diskgroupnum;
			}
			set
			{
				setFieldIfDifferent(ref _diskgroupnum, value, "diskgroupnum");
			}
		}
		public long iconnum 
		{ 
			get
			{
				return _iconnum;
			}
			set
			{
				setFieldIfDifferent(ref _iconnum, value, "iconnum");
			}
		}
		/// <summary>
		/// The setter accepts any long value; nothing in this class limits it.
		/// </summary>
		public long maxdocnum 
		{ 
			get
			{
				return _maxdocnum;
			}
			set
			{
				setFieldIfDifferent(ref _maxdocnum, value, "maxdocnum");
			}
		}
		public long processtype 
		{ 
			get
			{
				return _processtype;
			}
			set
			{
				setFieldIfDifferent(ref _processtype, value, "processtype");
			}
		}
		/// <summary>
		/// Defined as VarChar(255) in initTableDef; as with the other string properties, the setter
		/// applies no length check.
		/// </summary>
		public string queuepath 
		{ 
			get
			{
				return _queuepath;
			}
			set
			{
				setFieldIfDifferent(ref _queuepath, value, "queuepath");
			}
		}
		public long scanfilenum 
		{ 
			get
			{
				return _scanfilenum;
			}
			set
			{
				setFieldIfDifferent(ref _scanfilenum, value, "scanfilenum");
			}
		}
		public long thresh 
		{ 
			get
			{
				return _thresh;
			}
			set
			{
				setFieldIfDifferent(ref _thresh, value, "thresh");
			}
		}
		/// <summary>
		/// Held as a plain long. This class gives no meaning to any bits of the scanflags columns,
		/// and its Enums region is empty.
		/// </summary>
		public long scanflags 
		{ 
			get
			{
				return _scanflags;
			}
			set
			{
				setFieldIfDifferent(ref _scanflags, value, "scanflags");
			}
		}
		/// <summary>
		/// Another VarChar(255) column, with no length check in the setter.
		/// </summary>
		public string sweepdir 
		{ 
			get
			{
				return _sweepdir;
			}
			set
			{
				setFieldIfDifferent(ref _sweepdir, value, "sweepdir");
			}
		}
		public long scanflags2 
		{ 
			get
			{
				return _scanflags2;
			}
			set
			{
				setFieldIfDifferent(ref _scanflags2, value, "scanflags2");
			}
		}
		public long scanflags3 
		{ 
			get
			{
				return _scanflags3;
			}
			set
			{
				setFieldIfDifferent(ref _scanflags3, value, "scanflags3");
			}
		}
		public long sliceitemtypenum 
		{ 
			get
			{
				return _sliceitemtypenum;
			}
			set
			{
				setFieldIfDifferent(ref _sliceitemtypenum, value, "sliceitemtypenum");
			}
		}
		/// <summary>
		/// Any long is accepted here; nothing in this class limits it to a percentage range.
		/// </summary>
		public long qapercent 
		{ 
			get
			{
				return _qapercent;
			}
			set
			{
				setFieldIfDifferent(ref _qapercent, value, "qapercent");
			}
		}
		public long scanflags4 
		{ 
			get
			{
				return _scanflags4;
			}
			set
			{
				setFieldIfDifferent(ref _scanflags4, value, "scanflags4");
			}
		}
		public long scanflags5 
		{ 
			get
			{
				return _scanflags5;
			}
			set
			{
				setFieldIfDifferent(ref _scanflags5, value, "scanflags5");
			}
		}
		public long sapservernum 
		{ 
			get
			{
				return _sapservernum;
			}
			set
			{
				setFieldIfDifferent(ref _sapservernum, value, "sapservernum");
			}
		}
		/// <summary>
		/// Defined as VarChar(150) in initTableDef, the shortest length after queuename's 100.
		/// </summary>
		public string autonamestring 
		{ 
			get
			{
				return _autonamestring;
			}
			set
			{
				setFieldIfDifferent(ref _autonamestring, value, "autonamestring");
			}
		}
		public long maxqitems 
		{ 
			get
			{
				return _maxqitems;
			}
			set
			{
				setFieldIfDifferent(ref _maxqitems, value, "maxqitems");
			}
		}
		public long vbscriptnum 
		{ 
			get
			{
				return _vbscriptnum;
			}
			set
			{
				setFieldIfDifferent(ref _vbscriptnum, value, "vbscriptnum");
			}
		}
		public long patchallow 
		{ 
			get
			{
				return _patchallow;
			}
			set
			{
				setFieldIfDifferent(ref _patchallow, value, "patchallow");
			}
		}
		public long scanflags6 
		{ 
			get
			{
				return _scanflags6;
			}
			set
			{
				setFieldIfDifferent(ref _scanflags6, value, "scanflags6");
			}
		}
		public long facilitynum 
		{ 
			get
			{
				return _facilitynum;
			}
			set
			{
				setFieldIfDifferent(ref _facilitynum, value, "facilitynum");
			}
		}
		public long scanflags7 
		{ 
			get
			{
				return _scanflags7;
			}
			set
			{
				setFieldIfDifferent(ref _scanflags7, value, "scanflags7");
			}
		}
		public long scanflags8 
		{ 
			get
			{
				return _scanflags8;
			}
			set
			{
				setFieldIfDifferent(ref _scanflags8, value, "scanflags8");
			}
		}
        /// <summary>
        /// Gives the table name without building a definition; the value is computed on the first
        /// read and then reused.
        /// </summary>
        public static string TableName 
        {
            get 
            {
                // typeof(scanqueue).Name yields "scanqueue", the same string initTableDef passes
                // to TableDefinition. Later reads find _tableName non-null and skip the
                // assignment.
                if (_tableName == null) _tableName = typeof(scanqueue).Name;
                return _tableName;
            }
        }

        #endregion
        #region Columns
        /// <summary>
        /// Typed column objects for building queries against this table, all bound to the shared
        /// _tableDef.
        /// </summary>
        public static class Columns
        {
			/// <summary>
			/// Reading scanqueue._tableDef from this nested class runs the outer type initializer
			/// first if it has not run yet. That way each column binds to the definition
			/// initTableDef produced; the fields then initialize in textual order.
			/// </summary>
			public static readonly IntegerColumn QUEUENUM = DatabaseColumn.Create<IntegerColumn>("queuenum", _tableDef);
			public static readonly CharColumn QUEUENAME = DatabaseColumn.Create<CharColumn>("queuename", _tableDef);
			public static readonly IntegerColumn BITMAPNUM = DatabaseColumn.Create<IntegerColumn>("bitmapnum", _tableDef);
			public static readonly IntegerColumn CREATOR = DatabaseColumn.Create<IntegerColumn>("creator", _tableDef);
			public static readonly IntegerColumn DEFSCANFORMATNUM = DatabaseColumn.Create<IntegerColumn>("defscanformatnum", _tableDef);
			public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
			public static readonly IntegerColumn ICONNUM = DatabaseColumn.Create<IntegerColumn>("iconnum", _tableDef);
			public static readonly IntegerColumn MAXDOCNUM = DatabaseColumn.Create<IntegerColumn>("maxdocnum", _tableDef);
			public static readonly IntegerColumn PROCESSTYPE = DatabaseColumn.Create<IntegerColumn>("processtype", _tableDef);
			public static readonly CharColumn QUEUEPATH = DatabaseColumn.Create<CharColumn>("queuepath", _tableDef);
			public static readonly IntegerColumn SCANFILENUM = DatabaseColumn.Create<IntegerColumn>("scanfilenum", _tableDef);
			public static readonly IntegerColumn THRESH = DatabaseColumn.Create<IntegerColumn>("thresh", _tableDef);
			public static readonly IntegerColumn SCANFLAGS = DatabaseColumn.Create<IntegerColumn>("scanflags", _tableDef);
			public static readonly CharColumn SWEEPDIR = DatabaseColumn.Create<CharColumn>("sweepdir", _tableDef);
			public static readonly IntegerColumn SCANFLAGS2 = DatabaseColumn.Create<IntegerColumn>("scanflags2", _tableDef);
			public static readonly IntegerColumn SCANFLAGS3 = DatabaseColumn.Create<IntegerColumn>("scanflags3", _tableDef);
			public static readonly IntegerColumn SLICEITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("sliceitemtypenum", _tableDef);
			public static readonly IntegerColumn QAPERCENT = DatabaseColumn.Create<IntegerColumn>("qapercent", _tableDef);
			public static readonly IntegerColumn SCANFLAGS4 = DatabaseColumn.Create<IntegerColumn>("scanflags4", _tableDef);
			public static readonly IntegerColumn SCANFLAGS5 = DatabaseColumn.Create<IntegerColumn>("scanflags5", _tableDef);
			public static readonly IntegerColumn SAPSERVERNUM = DatabaseColumn.Create<IntegerColumn>("sapservernum", _tableDef);
			public static readonly CharColumn AUTONAMESTRING = DatabaseColumn.Create<CharColumn>("autonamestring", _tableDef);
			public static readonly IntegerColumn MAXQITEMS = DatabaseColumn.Create<IntegerColumn>("maxqitems", _tableDef);
			public static readonly IntegerColumn VBSCRIPTNUM = DatabaseColumn.Create<IntegerColumn>("vbscriptnum", _tableDef);
			public static readonly IntegerColumn PATCHALLOW = DatabaseColumn.Create<IntegerColumn>("patchallow", _tableDef);
			public static readonly IntegerColumn SCANFLAGS6 = DatabaseColumn.Create<IntegerColumn>("scanflags6", _tableDef);
			public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>("facilitynum", _tableDef);
			public static readonly IntegerColumn SCANFLAGS7 = DatabaseColumn.Create<IntegerColumn>("scanflags7", _tableDef);
			public static readonly IntegerColumn SCANFLAGS8 = DatabaseColumn.Create<IntegerColumn>("scanflags8", _tableDef);
			/// <summary>
			/// Bundles all 29 columns in the same order as the ColumnDefinition array in
			/// initTableDef and the MapColumn calls. A new column has to be added to each of these
			/// lists, to ColumnNames, and to the fields.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				QUEUENUM,
				QUEUENAME,
				BITMAPNUM,
				CREATOR,
				DEFSCANFORMATNUM,
				DISKGROUPNUM,
				ICONNUM,
				MAXDOCNUM,
				PROCESSTYPE,
				QUEUEPATH,
				SCANFILENUM,
				THRESH,
				SCANFLAGS,
				SWEEPDIR,
				SCANFLAGS2,
				SCANFLAGS3,
				SLICEITEMTYPENUM,
				QAPERCENT,
				SCANFLAGS4,
				SCANFLAGS5,
				SAPSERVERNUM,
				AUTONAMESTRING,
				MAXQITEMS,
				VBSCRIPTNUM,
				PATCHALLOW,
				SCANFLAGS6,
				FACILITYNUM,
				SCANFLAGS7,
				SCANFLAGS8
			});
        }
        /// <summary>
        /// The same column name strings as Columns, declared as compile-time constants for places
        /// that need a constant expression, such as attribute arguments or switch labels.
        /// </summary>
        public static class ColumnNames
        {
			public const string QUEUENUM = "queuenum";
			public const string QUEUENAME = "queuename";
			public const string BITMAPNUM = "bitmapnum";
			public const string CREATOR = "creator";
			public const string DEFSCANFORMATNUM = "defscanformatnum";
			public const string DISKGROUPNUM = "diskgroupnum";
			public const string ICONNUM = "iconnum";
			public const string MAXDOCNUM = "maxdocnum";
			public const string PROCESSTYPE = "processtype";
			public const string QUEUEPATH = "queuepath";
			public const string SCANFILENUM = "scanfilenum";
			public const string THRESH = "thresh";
			public const string SCANFLAGS = "scanflags";
			public const string SWEEPDIR = "sweepdir";
			public const string SCANFLAGS2 = "scanflags2";
			public const string SCANFLAGS3 = "scanflags3";
			public const string SLICEITEMTYPENUM = "sliceitemtypenum";
			public const string QAPERCENT = "qapercent";
			public const string SCANFLAGS4 = "scanflags4";
			public const string SCANFLAGS5 = "scanflags5";
			public const string SAPSERVERNUM = "sapservernum";
			public const string AUTONAMESTRING = "autonamestring";
			public const string MAXQITEMS = "maxqitems";
			public const string VBSCRIPTNUM = "vbscriptnum";
			public const string PATCHALLOW = "patchallow";
			public const string SCANFLAGS6 = "scanflags6";
			public const string FACILITYNUM = "facilitynum";
			public const string SCANFLAGS7 = "scanflags7";
			public const string SCANFLAGS8 = "scanflags8";
        }
        #endregion
        #region Enums
        #endregion

        #region Private variables
		/// <summary>
		/// Backing fields, one per column, in table order; the long fields start at 0 by default.
		/// </summary>
		private long _queuenum;
		/// <summary>
		/// String fields start at the shared default string rather than null, so a new object
		/// exposes that value until a setter or the mapper replaces it.
		/// </summary>
		private string _queuename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _bitmapnum;
		private long _creator;
		private long _defscanformatnum;
		private long _diskgroupnum;
		private long _iconnum;
		private long _maxdocnum;
		private long _processtype;
		private string _queuepath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _scanfilenum;
		private long _thresh;
		private long _scanflags;
		private string _sweepdir = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _scanflags2;
		private long _scanflags3;
		private long _sliceitemtypenum;
		private long _qapercent;
		private long _scanflags4;
		private long _scanflags5;
		private long _sapservernum;
		private string _autonamestring = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _maxqitems;
		private long _vbscriptnum;
		private long _patchallow;
		private long _scanflags6;
		private long _facilitynum;
		private long _scanflags7;
		private long _scanflags8;
        /// <summary>
        /// Null until TableName is first read, then holds the cached name.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Built once during type initialization and shared by GetTableDefinition and the Columns
        /// class.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

		#endregion

		#region Mapping

		/// <summary>
		/// Tells the base class how to move column values in and out of this object: it registers
		/// one map action that links each backing field to its typed column.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The lambda captures this instance, so each field reference inside it points at this
			// object's own storage whenever the mapper runs the action.
			builder.SetMapAction(objectMapper =>
			{
				// Because the field is passed by ref, the mapper reads or writes it directly.
				// Values moved this way bypass the property setters and setFieldIfDifferent.
				objectMapper.MapColumn(ref _queuenum, Columns.QUEUENUM);
				objectMapper.MapColumn(ref _queuename, Columns.QUEUENAME);
				objectMapper.MapColumn(ref _bitmapnum, Columns.BITMAPNUM);
				objectMapper.MapColumn(ref _creator, Columns.CREATOR);
				objectMapper.MapColumn(ref _defscanformatnum, Columns.DEFSCANFORMATNUM);
				objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
				objectMapper.MapColumn(ref _iconnum, Columns.ICONNUM);
				objectMapper.MapColumn(ref _maxdocnum, Columns.MAXDOCNUM);
				objectMapper.MapColumn(ref _processtype, Columns.PROCESSTYPE);
				objectMapper.MapColumn(ref _queuepath, Columns.QUEUEPATH);
				objectMapper.MapColumn(ref _scanfilenum, Columns.SCANFILENUM);
				objectMapper.MapColumn(ref _thresh, Columns.THRESH);
				objectMapper.MapColumn(ref _scanflags, Columns.SCANFLAGS);
				objectMapper.MapColumn(ref _sweepdir, Columns.SWEEPDIR);
				objectMapper.MapColumn(ref _scanflags2, Columns.SCANFLAGS2);
				objectMapper.MapColumn(ref _scanflags3, Columns.SCANFLAGS3);
				objectMapper.MapColumn(ref _sliceitemtypenum, Columns.SLICEITEMTYPENUM);
				objectMapper.MapColumn(ref _qapercent, Columns.QAPERCENT);
				objectMapper.MapColumn(ref _scanflags4, Columns.SCANFLAGS4);
				objectMapper.MapColumn(ref _scanflags5, Columns.SCANFLAGS5);
				objectMapper.MapColumn(ref _sapservernum, Columns.SAPSERVERNUM);
				objectMapper.MapColumn(ref _autonamestring, Columns.AUTONAMESTRING);
				objectMapper.MapColumn(ref _maxqitems, Columns.MAXQITEMS);
				objectMapper.MapColumn(ref _vbscriptnum, Columns.VBSCRIPTNUM);
				objectMapper.MapColumn(ref _patchallow, Columns.PATCHALLOW);
				objectMapper.MapColumn(ref _scanflags6, Columns.SCANFLAGS6);
				objectMapper.MapColumn(ref _facilitynum, Columns.FACILITYNUM);
				objectMapper.MapColumn(ref _scanflags7, Columns.SCANFLAGS7);
				objectMapper.MapColumn(ref _scanflags8, Columns.SCANFLAGS8);
			});
		}

		/// <summary>
		/// Assigns a primary key only to an object that lacks one. For example, a new scanqueue has
		/// queuenum 0, so the first call asks KeyGenerator for a ScanQueueItemNum legacy key from
		/// dataSourceName. If queuenum was already set to 42, the call leaves it unchanged.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero is the only value treated as unassigned; any other value, including a negative
			// one, is kept.
			if (queuenum == 0)
			{
				// The key is assigned through the property rather than the field, so it goes
				// through setFieldIfDifferent like any other change.
				this.queuenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ScanQueueItemNum);
			}
		}

        /// <summary>
        /// Returns false for every instance, with no condition.
        /// </summary>
        public override bool UseNonStandardKeyGeneration 
        {
            get { return false;  }
        }

        /// <summary>
        /// Describes the physical table: its 29 columns with name, type, length and key settings,
        /// one unique index, and the table name. The static _tableDef initializer calls this once.
        /// </summary>
        internal static TableDefinition initTableDef()
		{
			// One slot for each backing field; indices 0 to 28 follow the same column order as
			// Columns.All and the MapColumn calls.
			ColumnDefinition[] columns = new ColumnDefinition[29];
			columns[0] = new ColumnDefinition("queuenum", DataType.Integer);
			// Property holds the private field name, leading underscore included, not the public
			// property name.
			columns[0].Property = "_queuenum";
			// Column 0 is the only column with IsPrimary true; IsIdentity is false here and on
			// every other column.
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			// The only nonzero MaxNumKey in the table; every other column sets it to 0.
			columns[0].MaxNumKey = (7+14);
			// VarChar columns carry a length argument: 100 here, 255 for queuepath and sweepdir,
			// and 150 for autonamestring. Integer columns take none.
			columns[1] = new ColumnDefinition("queuename", DataType.VarChar, (100));
			columns[1].Property = "_queuename";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("bitmapnum", DataType.Integer);
			columns[2].Property = "_bitmapnum";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("creator", DataType.Integer);
			columns[3].Property = "_creator";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition("defscanformatnum", DataType.Integer);
			columns[4].Property = "_defscanformatnum";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5] = new ColumnDefinition("diskgroupnum", DataType.Integer);
			columns[5].Property = "_diskgroupnum";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			columns[6] = new ColumnDefinition("iconnum", DataType.Integer);
			columns[6].Property = "_iconnum";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;
			columns[7] = new ColumnDefinition("maxdocnum", DataType.Integer);
			columns[7].Property = "_maxdocnum";
			columns[7].IsPrimary = false;
			columns[7].IsIdentity = false;
			columns[7].MaxNumKey = 0;
			columns[8] = new ColumnDefinition("processtype", DataType.Integer);
			columns[8].Property = "_processtype";
			columns[8].IsPrimary = false;
			columns[8].IsIdentity = false;
			columns[8].MaxNumKey = 0;
			columns[9] = new ColumnDefinition("queuepath", DataType.VarChar, (255));
			columns[9].Property = "_queuepath";
			columns[9].IsPrimary = false;
			columns[9].IsIdentity = false;
			columns[9].MaxNumKey = 0;
			columns[10] = new ColumnDefinition("scanfilenum", DataType.Integer);
			columns[10].Property = "_scanfilenum";
			columns[10].IsPrimary = false;
			columns[10].IsIdentity = false;
			columns[10].MaxNumKey = 0;
			columns[11] = new ColumnDefinition("thresh", DataType.Integer);
			columns[11].Property = "_thresh";
			columns[11].IsPrimary = false;
			columns[11].IsIdentity = false;
			columns[11].MaxNumKey = 0;
			columns[12] = new ColumnDefinition("scanflags", DataType.Integer);
			columns[12].Property = "_scanflags";
			columns[12].IsPrimary = false;
			columns[12].IsIdentity = false;
			columns[12].MaxNumKey = 0;
			columns[13] = new ColumnDefinition("sweepdir", DataType.VarChar, (255));
			columns[13].Property = "_sweepdir";
			columns[13].IsPrimary = false;
			columns[13].IsIdentity = false;
			columns[13].MaxNumKey = 0;
			columns[14] = new ColumnDefinition("scanflags2", DataType.Integer);
			columns[14].Property = "_scanflags2";
			columns[14].IsPrimary = false;
			columns[14].IsIdentity = false;
			columns[14].MaxNumKey = 0;
			columns[15] = new ColumnDefinition("scanflags3", DataType.Integer);
			columns[15].Property = "_scanflags3";
			columns[15].IsPrimary = false;
			columns[15].IsIdentity = false;
			columns[15].MaxNumKey = 0;
			columns[16] = new ColumnDefinition("sliceitemtypenum", DataType.Integer);
			columns[16].Property = "_sliceitemtypenum";
			columns[16].IsPrimary = false;
			columns[16].IsIdentity = false;
			columns[16].MaxNumKey = 0;
			columns[17] = new ColumnDefinition("qapercent", DataType.Integer);
			columns[17].Property = "_qapercent";
			columns[17].IsPrimary = false;
			columns[17].IsIdentity = false;
			columns[17].MaxNumKey = 0;
			columns[18] = new ColumnDefinition("scanflags4", DataType.Integer);
			columns[18].Property = "_scanflags4";
			columns[18].IsPrimary = false;
			columns[18].IsIdentity = false;
			columns[18].MaxNumKey = 0;
			columns[19] = new ColumnDefinition("scanflags5", DataType.Integer);
			columns[19].Property = "_scanflags5";
			columns[19].IsPrimary = false;
			columns[19].IsIdentity = false;
			columns[19].MaxNumKey = 0;
			columns[20] = new ColumnDefinition("sapservernum", DataType.Integer);
			columns[20].Property = "_sapservernum";
			columns[20].IsPrimary = false;
			columns[20].IsIdentity = false;
			columns[20].MaxNumKey = 0;
			columns[21] = new ColumnDefinition("autonamestring", DataType.VarChar, (150));
			columns[21].Property = "_autonamestring";
			columns[21].IsPrimary = false;
			columns[21].IsIdentity = false;
			columns[21].MaxNumKey = 0;
			columns[22] = new ColumnDefinition("maxqitems", DataType.Integer);
			columns[22].Property = "_maxqitems";
			columns[22].IsPrimary = false;
			columns[22].IsIdentity = false;
			columns[22].MaxNumKey = 0;
			columns[23] = new ColumnDefinition("vbscriptnum", DataType.Integer);
			columns[23].Property = "_vbscriptnum";
			columns[23].IsPrimary = false;
			columns[23].IsIdentity = false;
			columns[23].MaxNumKey = 0;
			columns[24] = new ColumnDefinition("patchallow", DataType.Integer);
			columns[24].Property = "_patchallow";
			columns[24].IsPrimary = false;
			columns[24].IsIdentity = false;
			columns[24].MaxNumKey = 0;
			columns[25] = new ColumnDefinition("scanflags6", DataType.Integer);
			columns[25].Property = "_scanflags6";
			columns[25].IsPrimary = false;
			columns[25].IsIdentity = false;
			columns[25].MaxNumKey = 0;
			columns[26] = new ColumnDefinition("facilitynum", DataType.Integer);
			columns[26].Property = "_facilitynum";
			columns[26].IsPrimary = false;
			columns[26].IsIdentity = false;
			columns[26].MaxNumKey = 0;
			columns[27] = new ColumnDefinition("scanflags7", DataType.Integer);
			columns[27].Property = "_scanflags7";
			columns[27].IsPrimary = false;
			columns[27].IsIdentity = false;
			columns[27].MaxNumKey = 0;
			columns[28] = new ColumnDefinition("scanflags8", DataType.Integer);
			columns[28].Property = "_scanflags8";
			columns[28].IsPrimary = false;
			columns[28].IsIdentity = false;
			columns[28].MaxNumKey = 0;
			// Holds the table's only index.
			IndexDefinition[] indexes = new IndexDefinition[1];
			// The index covers columns[0] alone, so the unique rule applies to queuenum only and
			// not to queuename or any other column.
			indexes[0] = new IndexDefinition("scanqueue1", new ColumnDefinition[] {columns[0]}, DbSpace.Index);
			indexes[0].IsUnique = true;

			// The table name argument equals the value TableName returns, and typeof(scanqueue)
			// ties the definition to this class.
			return new TableDefinition("scanqueue", columns, indexes, DbSpace.Index, typeof(scanqueue),"dranerel");
		}

		#endregion
	}
}
