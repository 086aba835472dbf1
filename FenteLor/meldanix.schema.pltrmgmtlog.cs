using System;
using System.Collections.Generic;

using Meldanix.Data;
using FenteLor;

namespace FenteLor {
	/// <summary>
	/// Represents the PLTRMGMTLOG table in the database. This table contains log entries about unrecoverable ImageNow actions and 
	/// numerous other editing actions.
	/// </summary>
	[Serializable]
	public sealed class pltrmgmtlog : DataObject {

		#region Fields

		/// <summary>
		/// The backing field for <see cref="pltrmgmtlognum"/>.
		/// </summary>
		private long _pltrmgmtlognum;

		/// <summary>
		/// The backing field for <see cref="usernum"/>.
		/// </summary>
		private long _usernum;

		/// <summary>
		/// The backing field for <see cref="registernum"/>.
		/// </summary>
		private long _registernum;

		/// <summary>
		/// The backing field for <see cref="logdate"/>.
		/// </summary>
		private DateTime _logdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

		/// <summary>
		/// The backing field for <see cref="severityflag"/>.
		/// </summary>
		private long _severityflag;

		/// <summary>
		/// The backing field for <see cref="userresponse"/>.
		/// </summary>
		private long _userresponse;

		/// <summary>
		/// The backing field for <see cref="messagetext"/>.
		/// </summary>
		private string _messagetext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// The backing field for <see cref="actionnum"/>.
		/// </summary>
		private long _actionnum;

		/// <summary>
		/// The backing field for <see cref="subactionnum"/>.
		/// </summary>
		private long _subactionnum;

		/// <summary>
		/// The backing field for <see cref="diskgroupnum"/>.
		/// </summary>
		private long _diskgroupnum;

		/// <summary>
		/// The backing field for <see cref="logicalplatternum"/>.
		/// </summary>
		private long _logicalplatternum;

		/// <summary>
		/// The backing field for <see cref="physicalplatternum"/>.
		/// </summary>
		private long _physicalplatternum;

		/// <summary>
		/// The backing field for <see cref="tracelvl"/>.
		/// </summary>
		private long _tracelvl;

		private static string _tableName;

		#endregion

		#region Properties

		/// <summary>
		/// Every instance returns the same shared definition built once by initTableDef.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		/// <summary>
		/// Gets or sets the value of the 'pltrmgmtlognum' column for the database row represented by this instance.
		/// 
		/// The primary key for this table, corresponding to a specific log line.
		/// </summary>
		public long pltrmgmtlognum {
			get { return _pltrmgmtlognum; }
			// The property name is passed with nameof, so a rename stays consistent with the name
			// given to setFieldIfDifferent.
			set { setFieldIfDifferent(ref _pltrmgmtlognum, value, nameof(pltrmgmtlognum)); }
		}

		/// <summary>
		/// Gets or sets the value of the 'usernum' column for the database row represented by this instance.
		/// 
		/// Column identifies the user performing this action.
		/// </summary>
		public long usernum {
			get { return _usernum; }
			set { setFieldIfDifferent(ref _usernum, value, nameof(usernum)); }
		}

		/// <summary>
		/// Gets or sets the value of the 'registernum' column for the database row represented by this instance.
		/// 
		/// Column corresponds to the session in which this action was performed.
		/// </summary>
		public long registernum {
			get { return _registernum; }
			set { setFieldIfDifferent(ref _registernum, value, nameof(registernum)); }
		}

		/// <summary>
		/// Gets or sets the value of the 'logdate' column for the database row represented by this instance.
		/// 
		/// <para>
		/// Key(s) associated with this column include:
		/// <list type='bullet'>
		/// <item>pltrmgmtlog1</item>
		/// <item>pltrmgmtlog2</item>
		/// </list>
		/// </para>
		/// 
		/// Column corresponds to the time in which this action was performed.
		/// <para>
		/// Column should default to <see cref="FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME"/> if not specified by the user.
		/// </para>
		/// </summary>
		public DateTime logdate {
			get { return _logdate; }
			set { setFieldIfDifferent(ref _logdate, value, nameof(logdate)); }
		}

		/// <summary>
		/// Gets or sets the value of the 'severityflag' column for the database row represented by this instance.
		/// 
		/// Column corresponds to the severity of the issue being logged.
		/// </summary>
		public long severityflag {
			get { return _severityflag; }
			set { setFieldIfDifferent(ref _severityflag, value, nameof(severityflag)); }
		}

		/// <summary>
		/// Gets or sets the value of the 'userresponse' column for the database row represented by this instance.
		/// 
		/// Column corresponds to the user response being forced by the client. ( ie Retry/Abort/Cancel )
		/// </summary>
		public long userresponse {
			get { return _userresponse; }
			set { setFieldIfDifferent(ref _userresponse, value, nameof(userresponse)); }
		}

		/// <summary>
		/// Gets or sets the value of the 'messagetext' column for the database row represented by this instance.
		/// 
		/// Column corresponds to the generated message text from a ImageNow action.
		/// <para>
		/// Column should default to <see cref="FenteLor.Common.Default.ONBASE_DEFAULT_STRING"/> if not specified by the user.
		/// </para>
		/// </summary>
		public string messagetext {
			get { return _messagetext; }
			set { setFieldIfDifferent(ref _messagetext, value, nameof(messagetext)); }
		}

		/// <summary>
		/// Gets or sets the value of the 'actionnum' column for the database row represented by this instance.
		/// 
		/// <para>
		/// Key(s) associated with this column include:
		/// <list type='bullet'>
		/// <item>pltrmgmtlog2</item>
		/// </list>
		/// </para>
		/// 
		/// Column identifies the ImageNow action in which the log occured in.
		/// </summary>
		public long actionnum {
			get { return _actionnum; }
			set { setFieldIfDifferent(ref _actionnum, value, nameof(actionnum)); }
		}

		/// <summary>
		/// Gets or sets the value of the 'subactionnum' column for the database row represented by this instance.
		/// 
		/// Column identifies the ImageNow subaction in which the log occured in.
		/// </summary>
		public long subactionnum {
			get { return _subactionnum; }
			set { setFieldIfDifferent(ref _subactionnum, value, nameof(subactionnum)); }
		}

		/// <summary>
		/// Gets or sets the value of the 'diskgroupnum' column for the database row represented by this instance.
		/// 
		/// Column identifies the platter group number for the destination platter.
		/// </summary>
		public long diskgroupnum {
			get { return _diskgroupnum; }
			set { setFieldIfDifferent(ref _diskgroupnum, value, nameof(diskgroupnum)); }
		}

		/// <summary>
		/// Gets or sets the value of the 'logicalplatternum' column for the database row represented by this instance.
		/// 
		/// Column identifies the source platter number for the source platter that the log action was attempted on.
		/// </summary>
		public long logicalplatternum {
			get { return _logicalplatternum; }
			set { setFieldIfDifferent(ref _logicalplatternum, value, nameof(logicalplatternum)); }
		}

		/// <summary>
		/// Gets or sets the value of the 'physicalplatternum' column for the database row represented by this instance.
		/// 
		/// Column identifies the destination platter number from a ImageNow action.
		/// </summary>
		public long physicalplatternum {
			get { return _physicalplatternum; }
			set { setFieldIfDifferent(ref _physicalplatternum, value, nameof(physicalplatternum)); }
		}

		/// <summary>
		/// Gets or sets the value of the 'tracelvl' column for the database row represented by this instance.
		/// 
		/// Column corresponds to the traceback level where a certain log entry has occured.
		/// </summary>
		public long tracelvl {
			get { return _tracelvl; }
			set { setFieldIfDifferent(ref _tracelvl, value, nameof(tracelvl)); }
		}

		/// <summary>
		/// The name comes from the class name, so it must stay equal to the "pltrmgmtlog" string
		/// used in initTableDef. It is worked out on first read and reused afterwards.
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null)
					_tableName = typeof(pltrmgmtlog).Name;
				return _tableName;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// This table has userresponse between severityflag and messagetext, unlike the integration
		/// log. Every column in Columns.All needs a matching mapping here.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction((objectMapper) => {
				objectMapper.MapColumn(ref _pltrmgmtlognum, Columns.PLTRMGMTLOGNUM);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
				objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
				objectMapper.MapColumn(ref _severityflag, Columns.SEVERITYFLAG);
				objectMapper.MapColumn(ref _userresponse, Columns.USERRESPONSE);
				objectMapper.MapColumn(ref _messagetext, Columns.MESSAGETEXT);
				objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
				objectMapper.MapColumn(ref _subactionnum, Columns.SUBACTIONNUM);
				objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
				objectMapper.MapColumn(ref _logicalplatternum, Columns.LOGICALPLATTERNUM);
				objectMapper.MapColumn(ref _physicalplatternum, Columns.PHYSICALPLATTERNUM);
				objectMapper.MapColumn(ref _tracelvl, Columns.TRACELVL);
			});
		}

		/// <summary>
		/// A key is generated only while the key is still 0, so a caller-supplied or loaded key is
		/// never replaced. Calling the method again does not draw a second key.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
			if (pltrmgmtlognum == 0) {
				// The key comes from the legacy generator for the given data source under this
				// table's own LegacyKeys entry, not from the database.
				pltrmgmtlognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PltrMgmtLogNum);
			}
		}

		/// <summary>
		/// Returning false keeps this table on the standard key path served by SetMaxnumKey.
		/// </summary>
		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}
		#endregion
		#region Schema

		/// <summary>
		/// Each column object is created against the outer _tableDef, so the outer class's static
		/// initialization must run first. Touching any member here forces it to run.
		/// </summary>
		public static class Columns {

			/// <summary>
			/// The <see cref="IntegerColumn"/> that represents the 'pltrmgmtlognum' column.
			/// </summary>
			public static readonly IntegerColumn PLTRMGMTLOGNUM = DatabaseColumn.Create<IntegerColumn>("pltrmgmtlognum", _tableDef);

			/// <summary>
			/// The <see cref="IntegerColumn"/> that represents the 'usernum' column.
			/// </summary>
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);

			/// <summary>
			/// The <see cref="IntegerColumn"/> that represents the 'registernum' column.
			/// </summary>
			public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);

			/// <summary>
			/// The <see cref="DateTimeColumn"/> that represents the 'logdate' column.
			/// </summary>
			public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);

			/// <summary>
			/// The <see cref="IntegerColumn"/> that represents the 'severityflag' column.
			/// </summary>
			public static readonly IntegerColumn SEVERITYFLAG = DatabaseColumn.Create<IntegerColumn>("severityflag", _tableDef);

			/// <summary>
			/// The <see cref="IntegerColumn"/> that represents the 'userresponse' column.
			/// </summary>
			public static readonly IntegerColumn USERRESPONSE = DatabaseColumn.Create<IntegerColumn>("userresponse", _tableDef);

			/// <summary>
			/// The <see cref="CharColumn"/> that represents the 'messagetext' column.
			/// </summary>
			public static readonly CharColumn MESSAGETEXT = DatabaseColumn.Create<CharColumn>("messagetext", _tableDef);

			/// <summary>
			/// The <see cref="IntegerColumn"/> that represents the 'actionnum' column.
			/// </summary>
			public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);

			/// <summary>
			/// The <see cref="IntegerColumn"/> that represents the 'subactionnum' column.
			/// </summary>
			public static readonly IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>("subactionnum", _tableDef);

			/// <summary>
			/// The <see cref="IntegerColumn"/> that represents the 'diskgroupnum' column.
			/// </summary>
			public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);

			/// <summary>
			/// The <see cref="IntegerColumn"/> that represents the 'logicalplatternum' column.
			/// </summary>
			public static readonly IntegerColumn LOGICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("logicalplatternum", _tableDef);

			/// <summary>
			/// The <see cref="IntegerColumn"/> that represents the 'physicalplatternum' column.
			/// </summary>
			public static readonly IntegerColumn PHYSICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("physicalplatternum", _tableDef);

			/// <summary>
			/// The <see cref="IntegerColumn"/> that represents the 'tracelvl' column.
			/// </summary>
			public static readonly IntegerColumn TRACELVL = DatabaseColumn.Create<IntegerColumn>("tracelvl", _tableDef);

			/// <summary>
			/// An <see cref="AllColumns"/> that represents all the columns in this table.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { PLTRMGMTLOGNUM, USERNUM, REGISTERNUM, LOGDATE, SEVERITYFLAG, USERRESPONSE, MESSAGETEXT, ACTIONNUM, SUBACTIONNUM, DISKGROUPNUM, LOGICALPLATTERNUM, PHYSICALPLATTERNUM, TRACELVL });
		}
		
		/// <summary>
		/// These constants must match the names given to ColumnDefinition in initTableDef exactly.
		/// </summary>
		public static class ColumnNames {

			/// <summary>
			/// The name of the 'pltrmgmtlognum' column. 
			/// </summary>
			public const string PLTRMGMTLOGNUM = "pltrmgmtlognum";

			/// <summary>
			/// The name of the 'usernum' column. 
			/// </summary>
			public const string USERNUM = "usernum";

			/// <summary>
			/// The name of the 'registernum' column. 
			/// </summary>
			public const string REGISTERNUM = "registernum";

			/// <summary>
			/// The name of the 'logdate' column. 
			/// </summary>
			public const string LOGDATE = "logdate";

			/// <summary>
			/// The name of the 'severityflag' column. 
			/// </summary>
			public const string SEVERITYFLAG = "severityflag";

			/// <summary>
			/// The name of the 'userresponse' column. 
			/// </summary>
			public const string USERRESPONSE = "userresponse";

			/// <summary>
			/// The name of the 'messagetext' column. 
			/// </summary>
			public const string MESSAGETEXT = "messagetext";

			/// <summary>
			/// The name of the 'actionnum' column. 
			/// </summary>
			public const string ACTIONNUM = "actionnum";

			/// <summary>
			/// The name of the 'subactionnum' column. 
			/// </summary>
			public const string SUBACTIONNUM = "subactionnum";

			/// <summary>
			/// The name of the 'diskgroupnum' column. 
			/// </summary>
			public const string DISKGROUPNUM = "diskgroupnum";

			/// <summary>
			/// The name of the 'logicalplatternum' column. 
			/// </summary>
			public const string LOGICALPLATTERNUM = "logicalplatternum";

			/// <summary>
			/// The name of the 'physicalplatternum' column. 
			/// </summary>
			public const string PHYSICALPLATTERNUM = "physicalplatternum";

			/// <summary>
			/// The name of the 'tracelvl' column. 
			/// </summary>
			public const string TRACELVL = "tracelvl";
		}

		/// <summary>
		/// The table definition is kept in static state shared by every instance.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// This builds the table layout once for the static _tableDef. The index definitions below
		/// pick columns by array position (colDefs[3] and colDefs[7]), so inserting or reordering
		/// entries above them would move the indexes onto other columns.
		/// </summary>
		internal static TableDefinition initTableDef() {

			// The size matches thirteen columns: the integration log's twelve plus userresponse.
			ColumnDefinition[] colDefs = new ColumnDefinition[13];

			colDefs[0] = new ColumnDefinition("pltrmgmtlognum", DataType.Integer);
			colDefs[0].Property = "_pltrmgmtlognum";
			colDefs[0].IsPrimary = true;
			// Here the key is flagged both as primary and as identity, unlike the integration log
			// key, and SetMaxnumKey still fills it from the legacy generator whenever it is 0.
			colDefs[0].IsIdentity = true;
			// The key column's MaxNumKey differs from the integration log's, and all other columns
			// use 0.
			colDefs[0].MaxNumKey = 171;
			colDefs[1] = new ColumnDefinition("usernum", DataType.Integer);
			colDefs[1].Property = "_usernum";
			colDefs[1].IsPrimary = false;
			colDefs[1].IsIdentity = false;
			colDefs[1].MaxNumKey = 0;
			colDefs[2] = new ColumnDefinition("registernum", DataType.Integer);
			colDefs[2].Property = "_registernum";
			colDefs[2].IsPrimary = false;
			colDefs[2].IsIdentity = false;
			colDefs[2].MaxNumKey = 0;
			colDefs[3] = new ColumnDefinition("logdate", DataType.datetime);
			colDefs[3].Property = "_logdate";
			colDefs[3].IsPrimary = false;
			colDefs[3].IsIdentity = false;
			colDefs[3].MaxNumKey = 0;
			colDefs[4] = new ColumnDefinition("severityflag", DataType.Integer);
			colDefs[4].Property = "_severityflag";
			colDefs[4].IsPrimary = false;
			colDefs[4].IsIdentity = false;
			colDefs[4].MaxNumKey = 0;
			colDefs[5] = new ColumnDefinition("userresponse", DataType.Integer);
			colDefs[5].Property = "_userresponse";
			colDefs[5].IsPrimary = false;
			colDefs[5].IsIdentity = false;
			colDefs[5].MaxNumKey = 0;
			// The message column is fixed to 200 characters, the same as in the integration log.
			colDefs[6] = new ColumnDefinition("messagetext", DataType.Char, 200);
			colDefs[6].Property = "_messagetext";
			colDefs[6].IsPrimary = false;
			colDefs[6].IsIdentity = false;
			colDefs[6].MaxNumKey = 0;
			colDefs[7] = new ColumnDefinition("actionnum", DataType.Integer);
			colDefs[7].Property = "_actionnum";
			colDefs[7].IsPrimary = false;
			colDefs[7].IsIdentity = false;
			colDefs[7].MaxNumKey = 0;
			colDefs[8] = new ColumnDefinition("subactionnum", DataType.Integer);
			colDefs[8].Property = "_subactionnum";
			colDefs[8].IsPrimary = false;
			colDefs[8].IsIdentity = false;
			colDefs[8].MaxNumKey = 0;
			colDefs[9] = new ColumnDefinition("diskgroupnum", DataType.Integer);
			colDefs[9].Property = "_diskgroupnum";
			colDefs[9].IsPrimary = false;
			colDefs[9].IsIdentity = false;
			colDefs[9].MaxNumKey = 0;
			colDefs[10] = new ColumnDefinition("logicalplatternum", DataType.Integer);
			colDefs[10].Property = "_logicalplatternum";
			colDefs[10].IsPrimary = false;
			colDefs[10].IsIdentity = false;
			colDefs[10].MaxNumKey = 0;
			colDefs[11] = new ColumnDefinition("physicalplatternum", DataType.Integer);
			colDefs[11].Property = "_physicalplatternum";
			colDefs[11].IsPrimary = false;
			colDefs[11].IsIdentity = false;
			colDefs[11].MaxNumKey = 0;
			colDefs[12] = new ColumnDefinition("tracelvl", DataType.Integer);
			colDefs[12].Property = "_tracelvl";
			colDefs[12].IsPrimary = false;
			colDefs[12].IsIdentity = false;
			colDefs[12].MaxNumKey = 0;

			IndexDefinition[] indexDefs = new IndexDefinition[2];

			// This index covers logdate alone and is not declared unique, so many entries may
			// share a time. No index is defined on the key column itself.
			indexDefs[0] = new IndexDefinition("pltrmgmtlog1", new ColumnDefinition[] { colDefs[3] }, DbSpace.Default);
			// The composite index is ordered actionnum first, then logdate. It serves lookups by
			// action filtered or sorted by time, and swapping the two columns changes which
			// queries it can serve.
			indexDefs[1] = new IndexDefinition("pltrmgmtlog2", new ColumnDefinition[] { colDefs[7], colDefs[3] }, DbSpace.Default);
			// Unlike the integration log, the table and its indexes use the default space.
			return new TableDefinition("pltrmgmtlog", colDefs, indexDefs, DbSpace.Default, typeof(pltrmgmtlog), "dranerel");
		}
		#endregion
	}
}
