/*
 * Maps one row of the eismbsendqueue table onto a serializable DataObject with eighteen columns:
 * twelve long values and six timestamps. Each column appears in several parallel places that must
 * agree: a private field, a typed entry in Columns, a string in ColumnNames, a property, a line in
 * the map action built by InitializeColumns, and a ColumnDefinition in initTableDef. The table
 * definition is built once when the type initializes, and every instance and every Columns entry
 * shares it. SetMaxnumKey fills the primary key eismsgnum from the legacy key generator, but only
 * while that key is still zero.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
namespace FenteLor
{
	/// <summary>
	/// Instances carry only the per-row fields. The schema is held in a static field shared by
	/// every instance and reached through GetTableDefinition.
	/// </summary>
	[Serializable]
	public sealed class eismbsendqueue : DataObject
	{
		/// <summary>
		/// Primary key of the row. Zero means no key has been assigned yet, and SetMaxnumKey
		/// depends on that.
		/// </summary>
		private long _eismsgnum;
		private long _eismsgtypenum;
		private long _status;
		private long _obobjecttype;
		private long _obobjectid;
		private long _requestblobnum;
		private long _responseblobnum;
		private long _eisclientnum;
		private long _batchnum;
		private long _retrycount;
		private long _flags;
		private long _usernum;
		/// <summary>
		/// All six timestamps start at the same shared default date constant. An instance that was
		/// never loaded or set reports that value instead of a real time, so code testing for an
		/// unset timestamp should compare against the same constant.
		/// </summary>
		private DateTime _queuedts = Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _checkedts = Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _sentts = Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _responsets = Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _completedts = Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _nextretryts = Common.Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// Typed column handles created against _tableDef, used where a column object rather than a
		/// name string is needed, as in the map action in InitializeColumns. Each name string must
		/// match a ColumnDefinition name in initTableDef.
		/// </summary>
		public static class Columns{
            public static readonly IntegerColumn EISMSGNUM = DatabaseColumn.Create<IntegerColumn>("eismsgnum", _tableDef);
			public static readonly IntegerColumn EISMSGTYPENUM = DatabaseColumn.Create<IntegerColumn>("eismsgtypenum", _tableDef);
			public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
			public static readonly IntegerColumn OBOBJECTTYPE = DatabaseColumn.Create<IntegerColumn>("obobjecttype", _tableDef);
			public static readonly IntegerColumn OBOBJECTID = DatabaseColumn.Create<IntegerColumn>("obobjectid", _tableDef);
			public static readonly IntegerColumn REQUESTBLOBNUM = DatabaseColumn.Create<IntegerColumn>("requestblobnum", _tableDef);
			public static readonly IntegerColumn RESPONSEBLOBNUM = DatabaseColumn.Create<IntegerColumn>("responseblobnum", _tableDef);
			public static readonly IntegerColumn EISCLIENTNUM = DatabaseColumn.Create<IntegerColumn>("eisclientnum", _tableDef);
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
			public static readonly DateTimeColumn QUEUEDTS = DatabaseColumn.Create<DateTimeColumn>("queuedts", _tableDef);
			public static readonly DateTimeColumn CHECKEDTS = DatabaseColumn.Create<DateTimeColumn>("checkedts", _tableDef);
			public static readonly DateTimeColumn SENTTS = DatabaseColumn.Create<DateTimeColumn>("sentts", _tableDef);
			public static readonly DateTimeColumn RESPONSETS = DatabaseColumn.Create<DateTimeColumn>("responsets", _tableDef);
			public static readonly DateTimeColumn COMPLETEDTS = DatabaseColumn.Create<DateTimeColumn>("completedts", _tableDef);
			public static readonly DateTimeColumn NEXTRETRYTS = DatabaseColumn.Create<DateTimeColumn>("nextretryts", _tableDef);
			public static readonly IntegerColumn RETRYCOUNT = DatabaseColumn.Create<IntegerColumn>("retrycount", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			/// <summary>
			/// All lists the eighteen handles in the same order as the ColumnDefinition array. A
			/// column added above must also be added here to be part of this set.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[]{EISMSGNUM, EISMSGTYPENUM, STATUS, OBOBJECTTYPE, OBOBJECTID, REQUESTBLOBNUM, RESPONSEBLOBNUM, EISCLIENTNUM, BATCHNUM, QUEUEDTS, CHECKEDTS, SENTTS, RESPONSETS, COMPLETEDTS, NEXTRETRYTS, RETRYCOUNT, FLAGS, USERNUM});
		}
		/// <summary>
		/// Compile-time string constants for the same names, usable where a constant is required,
		/// such as switch cases or attribute arguments. They duplicate the literals in Columns, in
		/// the setters and in initTableDef, so a rename must change all of them together.
		/// </summary>
		public static class ColumnNames{
			public const string EISMSGNUM = "eismsgnum";
			public const string EISMSGTYPENUM = "eismsgtypenum";
			public const string STATUS = "status";
			public const string OBOBJECTTYPE = "obobjecttype";
			public const string OBOBJECTID = "obobjectid";
			public const string REQUESTBLOBNUM = "requestblobnum";
			public const string RESPONSEBLOBNUM = "responseblobnum";
			public const string EISCLIENTNUM = "eisclientnum";
			public const string BATCHNUM = "batchnum";
			public const string QUEUEDTS = "queuedts";
			public const string CHECKEDTS = "checkedts";
			public const string SENTTS = "sentts";
			public const string RESPONSETS = "responsets";
			public const string COMPLETEDTS = "completedts";
			public const string NEXTRETRYTS = "nextretryts";
			public const string RETRYCOUNT = "retrycount";
			public const string FLAGS = "flags";
			public const string USERNUM = "usernum";
		}
		/// <summary>
		/// Filled once by initTableDef during static initialization. Columns reads this field, so
		/// its handles refer to this same definition object.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Returns the shared static definition rather than building a new one, so every call
		/// yields the same object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		/// <summary>
		/// Each setter passes its column name string to the base class's setFieldIfDifferent, and
		/// that string must match the name in initTableDef. Writing the private fields directly
		/// skips that call.
		/// </summary>
		public long eismsgnum
		{
			get { return _eismsgnum; }
			set { setFieldIfDifferent(ref _eismsgnum, value, "eismsgnum"); }
		}
		public long eismsgtypenum
		{
			get { return _eismsgtypenum; }
			set { setFieldIfDifferent(ref _eismsgtypenum, value, "eismsgtypenum"); }
		}
		public long status
		{
			get { return _status; }
			set { setFieldIfDifferent(ref _status, value, "status"); }
		}
		public long obobjecttype
		{
			get { return _obobjecttype; }
			set { setFieldIfDifferent(ref _obobjecttype, value, "obobjecttype"); }
		}
		public long obobjectid
		{
			get { return _obobjectid; }
			set { setFieldIfDifferent(ref _obobjectid, value, "obobjectid"); }
		}
		public long requestblobnum
		{
			get { return _requestblobnum; }
			set { setFieldIfDifferent(ref _requestblobnum, value, "requestblobnum"); }
		}
		public long responseblobnum
		{
			get { return _responseblobnum; }
			set { setFieldIfDifferent(ref _responseblobnum, value, "responseblobnum"); }
		}
		public long eisclientnum
		{
			get { return _eisclientnum; }
			set { setFieldIfDifferent(ref _eisclientnum, value, "eisclientnum"); }
		}
		public long batchnum
		{
			get { return _batchnum; }
			set { setFieldIfDifferent(ref _batchnum, value, "batchnum"); }
		}
		public DateTime queuedts
		{
			get { return _queuedts; }
			set { setFieldIfDifferent(ref _queuedts, value, "queuedts"); }
		}
		public DateTime checkedts
		{
			get { return _checkedts; }
			set { setFieldIfDifferent(ref _checkedts, value, "checkedts"); }
		}
		public DateTime sentts
		{
			get { return _sentts; }
			set { setFieldIfDifferent(ref _sentts, value, "sentts"); }
		}
		public DateTime responsets
		{
			get { return _responsets; }
			set { setFieldIfDifferent(ref _responsets, value, "responsets"); }
		}
		public DateTime completedts
		{
			get { return _completedts; }
			set { setFieldIfDifferent(ref _completedts, value, "completedts"); }
		}
		public DateTime nextretryts
		{
			get { return _nextretryts; }
			set { setFieldIfDifferent(ref _nextretryts, value, "nextretryts"); }
		}
		public long retrycount
		{
			get { return _retrycount; }
			set { setFieldIfDifferent(ref _retrycount, value, "retrycount"); }
		}
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		public long usernum
		{
			get { return _usernum; }
			set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
		}
		private static string _tableName;
        /// <summary>
        /// Computed lazily from the class name, giving "eismbsendqueue", which equals the literal
        /// passed to TableDefinition in initTableDef. Renaming the class would change this value
        /// but not the definition's table name.
        /// </summary>
        public static string TableName
		{
			get
			{
				if(_tableName == null)
				{
					_tableName = typeof(eismbsendqueue).Name;
				}
				return _tableName;
			}
		}
		/// <summary>
		/// Registers one delegate that passes each private field by reference together with its
		/// typed column, so the mapper works on the fields themselves. A field left out here is not
		/// mapped, even if it has a ColumnDefinition.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _eismsgnum, Columns.EISMSGNUM);
				objectMapper.MapColumn(ref _eismsgtypenum, Columns.EISMSGTYPENUM);
				objectMapper.MapColumn(ref _status, Columns.STATUS);
				objectMapper.MapColumn(ref _obobjecttype, Columns.OBOBJECTTYPE);
				objectMapper.MapColumn(ref _obobjectid, Columns.OBOBJECTID);
				objectMapper.MapColumn(ref _requestblobnum, Columns.REQUESTBLOBNUM);
				objectMapper.MapColumn(ref _responseblobnum, Columns.RESPONSEBLOBNUM);
				objectMapper.MapColumn(ref _eisclientnum, Columns.EISCLIENTNUM);
				objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
				objectMapper.MapColumn(ref _queuedts, Columns.QUEUEDTS);
				objectMapper.MapColumn(ref _checkedts, Columns.CHECKEDTS);
				objectMapper.MapColumn(ref _sentts, Columns.SENTTS);
				objectMapper.MapColumn(ref _responsets, Columns.RESPONSETS);
				objectMapper.MapColumn(ref _completedts, Columns.COMPLETEDTS);
				objectMapper.MapColumn(ref _nextretryts, Columns.NEXTRETRYTS);
				objectMapper.MapColumn(ref _retrycount, Columns.RETRYCOUNT);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
			});
		}
		/// <summary>
		/// Assigns the key only while eismsgnum is zero. A new object holding 0 gets a key from
		/// KeyGenerator.GenerateLegacyKey for the given data source, while an object already
		/// holding 42 keeps 42. Repeated calls therefore never replace a key once one is set.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if(eismsgnum == 0)
			{
				eismsgnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EISMessageNum);
			}
		}
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
        /// <summary>
        /// Builds the table schema. The order of the eighteen ColumnDefinitions matters, because
        /// the index definitions below pick their columns by array position.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[]{
new ColumnDefinition("eismsgnum", DataType.INT)
{
// eismsgnum is the only primary column and is not an identity column, so its value must come from
// the object itself through SetMaxnumKey. It is also the only column with a nonzero MaxNumKey.
Property="_eismsgnum",
IsPrimary=true,
IsIdentity=false,
MaxNumKey=1091},
new ColumnDefinition("eismsgtypenum", DataType.INT)
{
Property="_eismsgtypenum",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0},
new ColumnDefinition("status", DataType.INT)
{
Property="_status",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0},
new ColumnDefinition("obobjecttype", DataType.INT)
{
Property="_obobjecttype",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0},
new ColumnDefinition("obobjectid", DataType.INT)
{
Property="_obobjectid",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0},
new ColumnDefinition("requestblobnum", DataType.INT)
{
Property="_requestblobnum",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0},
new ColumnDefinition("responseblobnum", DataType.INT)
{
Property="_responseblobnum",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0},
new ColumnDefinition("eisclientnum", DataType.INT)
{
Property="_eisclientnum",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0},
new ColumnDefinition("batchnum", DataType.INT)
{
Property="_batchnum",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0},
new ColumnDefinition("queuedts", DataType.DATETIME)
{
Property="_queuedts",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0},
new ColumnDefinition("checkedts", DataType.DATETIME)
{
Property="_checkedts",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0},
new ColumnDefinition("sentts", DataType.DATETIME)
{
Property="_sentts",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0},
new ColumnDefinition("responsets", DataType.DATETIME)
{
Property="_responsets",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0},
new ColumnDefinition("completedts", DataType.DATETIME)
{
Property="_completedts",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0},
new ColumnDefinition("nextretryts", DataType.DATETIME)
{
Property="_nextretryts",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0},
new ColumnDefinition("retrycount", DataType.INT)
{
Property="_retrycount",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0},
new ColumnDefinition("flags", DataType.INT)
{
Property="_flags",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0},
new ColumnDefinition("usernum", DataType.INT)
{
Property="_usernum",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0}
};
            // eismbsendqueue1 is a unique index on eismsgnum alone. eismbsendqueue3 picks columns
            // by position: 0, 1, 2, 7, 15, 8, 14, 9, 11 and 12 resolve to eismsgnum,
            // eismsgtypenum, status, eisclientnum, retrycount, batchnum, nextretryts, queuedts,
            // sentts and responsets, in that order. Inserting or reordering an entry in the
            // columns array silently changes which columns these indexes cover.
            IndexDefinition[] indexes = new IndexDefinition[]{
new IndexDefinition("eismbsendqueue1",new ColumnDefinition[]{columns[0]},DbSpace.dranerel_data){IsUnique=true},
new IndexDefinition("eismbsendqueue3",new ColumnDefinition[]{columns[0],columns[1],columns[2],columns[7],columns[15],columns[8],columns[14],columns[9],columns[11],columns[12]},DbSpace.dranerel_data)
};
            // Table lives in the dranerel_data space under the "dranerel" schema.
            return new TableDefinition("eismbsendqueue", columns, indexes, DbSpace.dranerel_data, typeof(eismbsendqueue), "dranerel");
        }
	}
}
