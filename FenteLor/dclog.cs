using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Auditing log entries for application batch processing.  This table keeps track of each OnBase batch process, what it is called and what 
	/// automated action ran each batch, etc.
	/// </summary>
	[Serializable]
	public sealed class dclog : DataObject
	{
		#region generated
		/// <summary>
		/// Auto increment number.
		/// </summary>
		public long dclognum
      { 
          // Every setter goes through setFieldIfDifferent with the column name as a string, so
          // that name must match the column name in initTableDef exactly, or the change is tracked
          // against the wrong column.
          get{ return _dclognum; }
          set { setFieldIfDifferent(ref _dclognum, value, "dclognum"); }
      }
		private long _dclognum;

		/// <summary>
		/// User number of the user assigned to this batch.
		/// </summary>
		public long usernum
      { 
          get{ return _usernum; }
          set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
      }
		private long _usernum;

		public long registernum
      { 
          get{ return _registernum; }
          set { setFieldIfDifferent(ref _registernum, value, "registernum"); }
      }
		private long _registernum;

		/// <summary>
		/// The timestamp stating when this batch started.
		/// </summary>
		public DateTime logdate
      { 
          get{ return _logdate; }
          set { setFieldIfDifferent(ref _logdate, value, "logdate"); }
      }
		/// <summary>
		/// Date and string fields start at the shared defaults rather than at DateTime.MinValue or
		/// null, so a new row that never sets them still saves the same values as other tables.
		/// </summary>
		private DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;

		/// <summary>
		/// This number can be used to differentiate between a batch and a batch end.
		/// </summary>
		public long actionnum
      { 
          get{ return _actionnum; }
          set { setFieldIfDifferent(ref _actionnum, value, "actionnum"); }
      }
		private long _actionnum;

		/// <summary>
		/// The name of this batch process.
		/// </summary>
		public string messagetext
      { 
          get{ return _messagetext; }
          set { setFieldIfDifferent(ref _messagetext, value, "messagetext"); }
      }
		private string _messagetext = Common.Default.ONBASE_DEFAULT_STRING;

		public long dctemplatenum
      { 
          get{ return _dctemplatenum; }
          set { setFieldIfDifferent(ref _dctemplatenum, value, "dctemplatenum"); }
      }
		private long _dctemplatenum;

		public long storeditemnum
      { 
          get{ return _storeditemnum; }
          set { setFieldIfDifferent(ref _storeditemnum, value, "storeditemnum"); }
      }
		private long _storeditemnum;

		public string workerid
      { 
          get{ return _workerid; }
          set { setFieldIfDifferent(ref _workerid, value, "workerid"); }
      }
		private string _workerid = Common.Default.ONBASE_DEFAULT_STRING;

		public long totaltime
      { 
          get{ return _totaltime; }
          set { setFieldIfDifferent(ref _totaltime, value, "totaltime"); }
      }
		private long _totaltime;

		public long tracelvl
      { 
          get{ return _tracelvl; }
          set { setFieldIfDifferent(ref _tracelvl, value, "tracelvl"); }
      }
		private long _tracelvl;

		public long severityflag
      { 
          get{ return _severityflag; }
          set { setFieldIfDifferent(ref _severityflag, value, "severityflag"); }
      }
		private long _severityflag;

		public long logsource
      { 
          get{ return _logsource; }
          set { setFieldIfDifferent(ref _logsource, value, "logsource"); }
      }
		private long _logsource;

		public DateTime requesttime
      { 
          get{ return _requesttime; }
          set { setFieldIfDifferent(ref _requesttime, value, "requesttime"); }
      }
		private DateTime _requesttime = Common.Default.ONBASE_DEFAULT_DATETIME;

		public DateTime contextstart
      { 
          get{ return _contextstart; }
          set { setFieldIfDifferent(ref _contextstart, value, "contextstart"); }
      }
		private DateTime _contextstart = Common.Default.ONBASE_DEFAULT_DATETIME;

		public DateTime contextstop
      { 
          get{ return _contextstop; }
          set { setFieldIfDifferent(ref _contextstop, value, "contextstop"); }
      }
		private DateTime _contextstop = Common.Default.ONBASE_DEFAULT_DATETIME;

		public DateTime expansionstart
      { 
          get{ return _expansionstart; }
          set { setFieldIfDifferent(ref _expansionstart, value, "expansionstart"); }
      }
		private DateTime _expansionstart = Common.Default.ONBASE_DEFAULT_DATETIME;

		/// <summary>
		/// The name of this table.
		/// </summary>
		public static string TableName { get { if(_tableName == null){ _tableName = typeof(dclog).Name;} return _tableName;}}
		/// <summary>
		/// Filled on first read from the class name, not from the literal passed to
		/// TableDefinition, so renaming the class changes TableName but leaves the definition
		/// saying "dclog".
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Nested class containing properties that return references to columns in this table.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Reference to the dclognum column.
			/// </summary>
			public static readonly IntegerColumn DCLOGNUM = DatabaseColumn.Create<IntegerColumn>("dclognum", _tableDef);
			/// <summary>
			/// Reference to the usernum column.
			/// </summary>
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			/// <summary>
			/// Reference to the registernum column.
			/// </summary>
			public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
			/// <summary>
			/// Reference to the logdate column.
			/// </summary>
			public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
			/// <summary>
			/// Reference to the actionnum column.
			/// </summary>
			public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);
			/// <summary>
			/// Reference to the messagetext column.
			/// </summary>
			public static readonly CharColumn MESSAGETEXT = DatabaseColumn.Create<CharColumn>("messagetext", _tableDef);
			/// <summary>
			/// Reference to the dctemplatenum column.
			/// </summary>
			public static readonly IntegerColumn DCTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("dctemplatenum", _tableDef);
			/// <summary>
			/// Reference to the storeditemnum column.
			/// </summary>
			public static readonly IntegerColumn STOREDITEMNUM = DatabaseColumn.Create<IntegerColumn>("storeditemnum", _tableDef);
			/// <summary>
			/// Reference to the workerid column.
			/// </summary>
			public static readonly CharColumn WORKERID = DatabaseColumn.Create<CharColumn>("workerid", _tableDef);
			/// <summary>
			/// Reference to the totaltime column.
			/// </summary>
			public static readonly IntegerColumn TOTALTIME = DatabaseColumn.Create<IntegerColumn>("totaltime", _tableDef);
			/// <summary>
			/// Reference to the tracelvl column.
			/// </summary>
			public static readonly IntegerColumn TRACELVL = DatabaseColumn.Create<IntegerColumn>("tracelvl", _tableDef);
			/// <summary>
			/// Reference to the severityflag column.
			/// </summary>
			public static readonly IntegerColumn SEVERITYFLAG = DatabaseColumn.Create<IntegerColumn>("severityflag", _tableDef);
			/// <summary>
			/// Reference to the logsource column.
			/// </summary>
			public static readonly IntegerColumn LOGSOURCE = DatabaseColumn.Create<IntegerColumn>("logsource", _tableDef);
			/// <summary>
			/// Reference to the requesttime column.
			/// </summary>
			public static readonly DateTimeColumn REQUESTTIME = DatabaseColumn.Create<DateTimeColumn>("requesttime", _tableDef);
			/// <summary>
			/// Reference to the contextstart column.
			/// </summary>
			public static readonly DateTimeColumn CONTEXTSTART = DatabaseColumn.Create<DateTimeColumn>("contextstart", _tableDef);
			/// <summary>
			/// Reference to the contextstop column.
			/// </summary>
			public static readonly DateTimeColumn CONTEXTSTOP = DatabaseColumn.Create<DateTimeColumn>("contextstop", _tableDef);
			/// <summary>
			/// Reference to the expansionstart column.
			/// </summary>
			public static readonly DateTimeColumn EXPANSIONSTART = DatabaseColumn.Create<DateTimeColumn>("expansionstart", _tableDef);

			/// <summary>
			/// Represents all the columns in this table.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				DCLOGNUM,
				USERNUM,
				REGISTERNUM,
				LOGDATE,
				ACTIONNUM,
				MESSAGETEXT,
				DCTEMPLATENUM,
				STOREDITEMNUM,
				WORKERID,
				TOTALTIME,
				TRACELVL,
				SEVERITYFLAG,
				LOGSOURCE,
				REQUESTTIME,
				CONTEXTSTART,
				CONTEXTSTOP,
				EXPANSIONSTART});
		}
		/// <summary>
		/// Nested class containing the string names of the columns in this table.
		/// Can be used to reference columns by name in the other data services database methods.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Reference to the dclognum column name.
			/// </summary>
			public const string DCLOGNUM = "dclognum";
			/// <summary>
			/// Reference to the usernum column name.
			/// </summary>
			public const string USERNUM = "usernum";
			/// <summary>
			/// Reference to the registernum column name.
			/// </summary>
			public const string REGISTERNUM = "registernum";
			/// <summary>
			/// Reference to the logdate column name.
			/// </summary>
			public const string LOGDATE = "logdate";
			/// <summary>
			/// Reference to the actionnum column name.
			/// </summary>
			public const string ACTIONNUM = "actionnum";
			/// <summary>
			/// Reference to the messagetext column name.
			/// </summary>
			public const string MESSAGETEXT = "messagetext";
			/// <summary>
			/// Reference to the dctemplatenum column name.
			/// </summary>
			public const string DCTEMPLATENUM = "dctemplatenum";
			/// <summary>
			/// Reference to the storeditemnum column name.
			/// </summary>
			public const string STOREDITEMNUM = "storeditemnum";
			/// <summary>
			/// Reference to the workerid column name.
			/// </summary>
			public const string WORKERID = "workerid";
			/// <summary>
			/// Reference to the totaltime column name.
			/// </summary>
			public const string TOTALTIME = "totaltime";
			/// <summary>
			/// Reference to the tracelvl column name.
			/// </summary>
			public const string TRACELVL = "tracelvl";
			/// <summary>
			/// Reference to the severityflag column name.
			/// </summary>
			public const string SEVERITYFLAG = "severityflag";
			/// <summary>
			/// Reference to the logsource column name.
			/// </summary>
			public const string LOGSOURCE = "logsource";
			/// <summary>
			/// Reference to the requesttime column name.
			/// </summary>
			public const string REQUESTTIME = "requesttime";
			/// <summary>
			/// Reference to the contextstart column name.
			/// </summary>
			public const string CONTEXTSTART = "contextstart";
			/// <summary>
			/// Reference to the contextstop column name.
			/// </summary>
			public const string CONTEXTSTOP = "contextstop";
			/// <summary>
			/// Reference to the expansionstart column name.
			/// </summary>
			public const string EXPANSIONSTART = "expansionstart";
		}
		/// <summary>
		/// Implementation of GetTableDefinition(), which simply returns the generated
		/// _tableDef static member.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			// The definition is built once per type and shared by all instances, so no instance
			// may change it.
			return _tableDef;
		}
		/// <summary>
		/// The Columns members are created from _tableDef, so initTableDef must not read Columns,
		/// or it would see those fields before they are set.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The map action binds each backing field by reference to its column, so a field added
			// to the class but left out here is neither loaded nor saved.
			builder.SetMapAction(objectMapper =>
			{
				// Kept in the same order as the column definitions and Columns.All, so a new
				// column goes in at the same place in all three lists.
				objectMapper.MapColumn(ref _dclognum, Columns.DCLOGNUM);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
				objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
				objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
				objectMapper.MapColumn(ref _messagetext, Columns.MESSAGETEXT);
				objectMapper.MapColumn(ref _dctemplatenum, Columns.DCTEMPLATENUM);
				objectMapper.MapColumn(ref _storeditemnum, Columns.STOREDITEMNUM);
				objectMapper.MapColumn(ref _workerid, Columns.WORKERID);
				objectMapper.MapColumn(ref _totaltime, Columns.TOTALTIME);
				objectMapper.MapColumn(ref _tracelvl, Columns.TRACELVL);
				objectMapper.MapColumn(ref _severityflag, Columns.SEVERITYFLAG);
				objectMapper.MapColumn(ref _logsource, Columns.LOGSOURCE);
				objectMapper.MapColumn(ref _requesttime, Columns.REQUESTTIME);
				objectMapper.MapColumn(ref _contextstart, Columns.CONTEXTSTART);
				objectMapper.MapColumn(ref _contextstop, Columns.CONTEXTSTOP);
				objectMapper.MapColumn(ref _expansionstart, Columns.EXPANSIONSTART);
			});
		}

		/// <summary>
		/// Implementation of SetMaxnumKey, which fetches and assigns an appropriate 
		/// key value to the primary key column.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero means no key has been assigned yet. A key that is already set, whether loaded
			// or given by the caller, is never replaced, so calling this twice uses only one key.
			if(dclognum==0)
			{
				// Takes the next value from the legacy key counter for this table on the given
				// data source. It is called only for a new row, so a key is never used up by a row
				// that already has one.
				dclognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DCLogNum);
			}
		}
		/// <summary>
		/// Returns whether or not the class uses non standard key generation.
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false;}}
		#endregion

		#region generated code for initTableDef()
		/// <summary>
		/// Initializes the static member of this class, which contains
		/// the TableDefinition generated from this definition file.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Each ColumnDefinition ties a database column to a backing field by name through
			// Property. Renaming a field without updating that string breaks the mapping while the
			// code still compiles.
			ColumnDefinition[] columns =
			{
				new ColumnDefinition("dclognum", DataType.Long){
					// This is the only primary key. It is marked as identity, but SetMaxnumKey
					// still assigns it from the legacy key counter when it is zero. MaxNumKey is
					// nonzero only on this column.
					IsPrimary = true, IsIdentity = true, MaxNumKey = 305,
					Property = "_dclognum",
				},
				new ColumnDefinition("usernum", DataType.Long){
					IsPrimary = false, IsIdentity = false, MaxNumKey = 0,
					Property = "_usernum",
				},
				new ColumnDefinition("registernum", DataType.Long){
					IsPrimary = false, IsIdentity = false, MaxNumKey = 0,
					Property = "_registernum",
				},
				new ColumnDefinition("logdate", DataType.DateTime){
					IsPrimary = false, IsIdentity = false, MaxNumKey = 0,
					Property = "_logdate",
				},
				new ColumnDefinition("actionnum", DataType.Long){
					IsPrimary = false, IsIdentity = false, MaxNumKey = 0,
					Property = "_actionnum",
				},
				new ColumnDefinition("messagetext", DataType.Char, 200){
					IsPrimary = false, IsIdentity = false, MaxNumKey = 0,
					Property = "_messagetext",
				},
				new ColumnDefinition("dctemplatenum", DataType.Long){
					IsPrimary = false, IsIdentity = false, MaxNumKey = 0,
					Property = "_dctemplatenum",
				},
				new ColumnDefinition("storeditemnum", DataType.Long){
					IsPrimary = false, IsIdentity = false, MaxNumKey = 0,
					Property = "_storeditemnum",
				},
				new ColumnDefinition("workerid", DataType.Char, 50){
					IsPrimary = false, IsIdentity = false, MaxNumKey = 0,
					Property = "_workerid",
				},
				new ColumnDefinition("totaltime", DataType.Long){
					IsPrimary = false, IsIdentity = false, MaxNumKey = 0,
					Property = "_totaltime",
				},
				new ColumnDefinition("tracelvl", DataType.Long){
					IsPrimary = false, IsIdentity = false, MaxNumKey = 0,
					Property = "_tracelvl",
				},
				new ColumnDefinition("severityflag", DataType.Long){
					IsPrimary = false, IsIdentity = false, MaxNumKey = 0,
					Property = "_severityflag",
				},
				new ColumnDefinition("logsource", DataType.Long){
					IsPrimary = false, IsIdentity = false, MaxNumKey = 0,
					Property = "_logsource",
				},
				new ColumnDefinition("requesttime", DataType.DateTime){
					IsPrimary = false, IsIdentity = false, MaxNumKey = 0,
					Property = "_requesttime",
				},
				new ColumnDefinition("contextstart", DataType.DateTime){
					IsPrimary = false, IsIdentity = false, MaxNumKey = 0,
					Property = "_contextstart",
				},
				new ColumnDefinition("contextstop", DataType.DateTime){
					IsPrimary = false, IsIdentity = false, MaxNumKey = 0,
					Property = "_contextstop",
				},
				new ColumnDefinition("expansionstart", DataType.DateTime){
					IsPrimary = false, IsIdentity = false, MaxNumKey = 0,
					Property = "_expansionstart",
				},
			};
			// The log table lives in the Log space and has no indexes, so any lookup other than by
			// key scans the table. "dranerel" is the schema owner passed to every table here.
			return new TableDefinition("dclog", columns, new IndexDefinition[] {}, DbSpace.Log, typeof(dclog), "dranerel");
		}
		#endregion
	}
}
