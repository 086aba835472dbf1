/*
 * Maps one row of the dcruntimelog table onto an eleven-column serializable object. The columns
 * are a template number, user and register numbers, a logdate timestamp, action and subaction
 * numbers, message text, severity, trace level and flags. initTableDef builds one TableDefinition
 * at type load, and every instance and the typed handles in the nested Columns class share it.
 * InitializeColumns binds each backing field to its handle, and setters route changes through the
 * base helper by column name. SetMaxnumKey assigns a generated dcruntimelognum only while the key
 * is still 0, and the table carries a unique key index plus indexes on dctemplatenum and logdate.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;
	
	[Serializable]
	public sealed class dcruntimelog : DataObject
	{
		/// <summary>
		/// Static and shared. The Columns initializers read it, which forces this class's static
		/// setup to complete before any handle is created.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Primary key. It stays 0 until SetMaxnumKey or a caller assigns it, and SetMaxnumKey
		/// reads 0 as unassigned.
		/// </summary>
		private long _dcruntimelognum;
		private long _dctemplatenum;
		private long _usernum;
		private long _registernum;
		/// <summary>
		/// The only DateTime field. It starts from the shared default value and maps to the
		/// DATETIME column logdate.
		/// </summary>
		private DateTime _logdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _actionnum;
		private long _subactionnum;
		/// <summary>
		/// Maps to messagetext, the table's only CHAR column, with size 200.
		/// </summary>
		private string _messagetext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _severityflag;
		private long _tracelvl;
		private long _flags;
		private static string _tableName;

		/// <summary>
		/// Returns the definition built once at type load, so every instance gives the base class
		/// the same object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		// PUBLIC PROPERTIES
		public long dcruntimelognum 
		{ 
			get { return _dcruntimelognum; }
			// Each setter passes its column name as text to the base helper, spelled the same as
			// the ColumnNames constant.
			set { setFieldIfDifferent<long>( ref _dcruntimelognum, value, "dcruntimelognum" ); }
		}
		public long dctemplatenum 
		{ 
			get { return _dctemplatenum; }
			set { setFieldIfDifferent<long>( ref _dctemplatenum, value, "dctemplatenum" ); }
		}
		public long usernum 
		{ 
			get { return _usernum; }
			set { setFieldIfDifferent<long>( ref _usernum, value, "usernum" ); }
		}
		public long registernum 
		{ 
			get { return _registernum; }
			set { setFieldIfDifferent<long>( ref _registernum, value, "registernum" ); }
		}
		public DateTime logdate 
		{ 
			get { return _logdate; }
			// The DateTime value goes through the same generic setter as the long and string
			// fields.
			set { setFieldIfDifferent<DateTime>( ref _logdate, value, "logdate" ); }
		}
		public long actionnum 
		{ 
			get { return _actionnum; }
			set { setFieldIfDifferent<long>( ref _actionnum, value, "actionnum" ); }
		}
		public long subactionnum 
		{ 
			get { return _subactionnum; }
			set { setFieldIfDifferent<long>( ref _subactionnum, value, "subactionnum" ); }
		}
		public String messagetext 
		{ 
			get { return _messagetext; }
			set { setFieldIfDifferent<string>( ref _messagetext, value, "messagetext" ); }
		}
		public long severityflag 
		{ 
			get { return _severityflag; }
			set { setFieldIfDifferent<long>( ref _severityflag, value, "severityflag" ); }
		}
		public long tracelvl 
		{ 
			get { return _tracelvl; }
			set { setFieldIfDifferent<long>( ref _tracelvl, value, "tracelvl" ); }
		}
		public long flags 
		{ 
			get { return _flags; }
			set { setFieldIfDifferent<long>( ref _flags, value, "flags" ); }
		}

		/// <summary>
		/// Caches typeof(dcruntimelog).Name on the first read. The result, "dcruntimelog", is the
		/// same text initTableDef passes as the table name.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(dcruntimelog).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Binds all eleven fields by ref, in the same order as initTableDef and Columns.All.
			builder.SetMapAction( objectMapper =>
				{
					objectMapper.MapColumn(ref _dcruntimelognum, Columns.DCRUNTIMELOGNUM);
					objectMapper.MapColumn(ref _dctemplatenum, Columns.DCTEMPLATENUM);
					objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
					objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
					objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
					objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
					objectMapper.MapColumn(ref _subactionnum, Columns.SUBACTIONNUM);
					objectMapper.MapColumn(ref _messagetext, Columns.MESSAGETEXT);
					objectMapper.MapColumn(ref _severityflag, Columns.SEVERITYFLAG);
					objectMapper.MapColumn(ref _tracelvl, Columns.TRACELVL);
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				} );
		}

		/// <summary>
		/// A new log object with key 0 gets a key from the generator for dataSourceName, under its
		/// own LegacyKeys entry. An object already holding a nonzero key keeps it, so calling this
		/// again never renumbers a row.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if ( this.dcruntimelognum == 0 )
			{
				this.dcruntimelognum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.DocCompRuntimeLogNum );
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		/// <summary>
		/// Builds eleven column definitions, each with Property naming its backing field. Only
		/// dcruntimelognum is primary, and only it has a nonzero MaxNumKey.
		/// </summary>
		internal static TableDefinition initTableDef()
		{

			ColumnDefinition[] columns = new ColumnDefinition[11];
			columns[0] = new ColumnDefinition("dcruntimelognum", DataType.INTEGER);
			columns[0].Property = "_dcruntimelognum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 1353;
			columns[1] = new ColumnDefinition("dctemplatenum", DataType.INTEGER);
			columns[1].Property = "_dctemplatenum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("usernum", DataType.INTEGER);
			columns[2].Property = "_usernum";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("registernum", DataType.INTEGER);
			columns[3].Property = "_registernum";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			// The only DATETIME column, and the one the third index is built on.
			columns[4] = new ColumnDefinition("logdate", DataType.DATETIME);
			columns[4].Property = "_logdate";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5] = new ColumnDefinition("actionnum", DataType.INTEGER);
			columns[5].Property = "_actionnum";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			columns[6] = new ColumnDefinition("subactionnum", DataType.INTEGER);
			columns[6].Property = "_subactionnum";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;
			// The only CHAR column, with a size argument of 200.
			columns[7] = new ColumnDefinition("messagetext", DataType.CHAR, 200);
			columns[7].Property = "_messagetext";
			columns[7].IsPrimary = false;
			columns[7].IsIdentity = false;
			columns[7].MaxNumKey = 0;
			columns[8] = new ColumnDefinition("severityflag", DataType.INTEGER);
			columns[8].Property = "_severityflag";
			columns[8].IsPrimary = false;
			columns[8].IsIdentity = false;
			columns[8].MaxNumKey = 0;
			columns[9] = new ColumnDefinition("tracelvl", DataType.INTEGER);
			columns[9].Property = "_tracelvl";
			columns[9].IsPrimary = false;
			columns[9].IsIdentity = false;
			columns[9].MaxNumKey = 0;
			columns[10] = new ColumnDefinition("flags", DataType.INTEGER);
			columns[10].Property = "_flags";
			columns[10].IsPrimary = false;
			columns[10].IsIdentity = false;
			columns[10].MaxNumKey = 0;

			// Three indexes. The first, on the key, is marked unique; the other two, on
			// dctemplatenum (columns[1]) and logdate (columns[4]), are not. If the columns are
			// reordered, these array positions must still point at those columns.
			IndexDefinition[] indexes = new IndexDefinition[3];
			// The table and all three indexes use DbSpace.TMP, while the other two tables in these
			// files use DbSpace.BM.
			indexes[0] = new IndexDefinition("dcruntimelog1", new ColumnDefinition[]{columns[0]}, DbSpace.TMP);
			indexes[0].IsUnique = true;
			indexes[1] = new IndexDefinition("dcruntimelog2", new ColumnDefinition[]{columns[1]}, DbSpace.TMP);
			indexes[2] = new IndexDefinition("dcruntimelog3", new ColumnDefinition[]{columns[4]}, DbSpace.TMP);

			return new TableDefinition("dcruntimelog", columns, indexes, DbSpace.TMP, typeof(dcruntimelog), "dranerel");
		}

		// default constructor
		public dcruntimelog()
			: base() {}

		// PUBLIC STATIC COLUMNS
		public static class Columns
		{
			/// <summary>
			/// Each handle type follows its column's DataType: IntegerColumn for INTEGER,
			/// DateTimeColumn for DATETIME and CharColumn for CHAR.
			/// </summary>
			public static readonly IntegerColumn DCRUNTIMELOGNUM = DatabaseColumn.Create<IntegerColumn>("dcruntimelognum", _tableDef);
			public static readonly IntegerColumn DCTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("dctemplatenum", _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
			public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
			public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);
			public static readonly IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>("subactionnum", _tableDef);
			public static readonly CharColumn MESSAGETEXT = DatabaseColumn.Create<CharColumn>("messagetext", _tableDef);
			public static readonly IntegerColumn SEVERITYFLAG = DatabaseColumn.Create<IntegerColumn>("severityflag", _tableDef);
			public static readonly IntegerColumn TRACELVL = DatabaseColumn.Create<IntegerColumn>("tracelvl", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// Lists all eleven handles in the table's column order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
				DCRUNTIMELOGNUM,
				DCTEMPLATENUM,
				USERNUM,
				REGISTERNUM,
				LOGDATE,
				ACTIONNUM,
				SUBACTIONNUM,
				MESSAGETEXT,
				SEVERITYFLAG,
				TRACELVL,
				FLAGS);
		}

		// PUBLIC STATIC COLUMN NAMES
		public static class ColumnNames 
		{
			/// <summary>
			/// Compile-time copies of the column names, equal to the strings used in initTableDef,
			/// the setters and Columns.
			/// </summary>
			public const string DCRUNTIMELOGNUM = "dcruntimelognum";
			public const string DCTEMPLATENUM = "dctemplatenum";
			public const string USERNUM = "usernum";
			public const string REGISTERNUM = "registernum";
			public const string LOGDATE = "logdate";
			public const string ACTIONNUM = "actionnum";
			public const string SUBACTIONNUM = "subactionnum";
			public const string MESSAGETEXT = "messagetext";
			public const string SEVERITYFLAG = "severityflag";
			public const string TRACELVL = "tracelvl";
			public const string FLAGS = "flags";
		}
	}
}
