using System;
using System.Collections.Generic;

using Meldanix.Data;
using FenteLor;

namespace FenteLor {
	/// <summary>
	/// Represents the PLTRMGMTINTEGRATIONLOG table in the database. This table contains log entries about the integration
	/// of other ImageNow platter data and their diagnostic/retention.
	/// </summary>
	[Serializable]
	public sealed class pltrmgmtintegrationlog : DataObject {

		#region Fields

		/// <summary>
		/// The backing field for <see cref="pltrmgmtintlognum"/>.
		/// </summary>
		private long _pltrmgmtintlognum;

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
		/// Every instance returns the same shared definition built once by initTableDef, so nothing
		/// done per instance can change the table layout.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		/// <summary>
		/// Gets or sets the value of the 'pltrmgmtintlognum' column for the database row represented by this instance.
		/// 
		/// <para>
		/// Key(s) associated with this column include:
		/// <list type='bullet'>
		/// <item>pltrmgmtintegrationlog1</item>
		/// </list>
		/// </para>
		/// 
		/// Column uniquely identifies this log entry.
		/// </summary>
		public long pltrmgmtintlognum {
			get { return _pltrmgmtintlognum; }
			// The property name is passed with nameof, so renaming the property keeps the name
			// given to setFieldIfDifferent in step with it.
			set { setFieldIfDifferent(ref _pltrmgmtintlognum, value, nameof(pltrmgmtintlognum)); }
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
		/// Gets or sets the value of the 'messagetext' column for the database row represented by this instance.
		/// 
		/// Column corresponds to the generated message text from and integration failure.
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
		/// Column identifies the ImageNow action in which the integration occurred in.
		/// </summary>
		public long actionnum {
			get { return _actionnum; }
			set { setFieldIfDifferent(ref _actionnum, value, nameof(actionnum)); }
		}

		/// <summary>
		/// Gets or sets the value of the 'subactionnum' column for the database row represented by this instance.
		/// 
		/// Column identifies the ImageNow subaction in which the integration occurred in.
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
		/// Column identifies the source platter number for the source platter that integration was attempted on.
		/// </summary>
		public long logicalplatternum {
			get { return _logicalplatternum; }
			set { setFieldIfDifferent(ref _logicalplatternum, value, nameof(logicalplatternum)); }
		}

		/// <summary>
		/// Gets or sets the value of the 'physicalplatternum' column for the database row represented by this instance.
		/// 
		/// Column identifies the destination platter number from integration.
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
		/// The name comes from the class name, so renaming the class changes this value. It must
		/// stay equal to the "pltrmgmtintegrationlog" string given to the TableDefinition in
		/// initTableDef.
		/// </summary>
		public static string TableName {
			get {
				// The name is worked out on first read and kept afterwards; a second thread racing
				// here would store the same string.
				if (_tableName == null)
					_tableName = typeof(pltrmgmtintegrationlog).Name;
				return _tableName;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Each mapping binds a backing field by reference to its column object. The list must
		/// cover every entry in Columns.All, or that column is left unmapped for this type.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction((objectMapper) => {
				// The key is mapped like any other column; SetMaxnumKey decides whether a new
				// value is generated before it is written.
				objectMapper.MapColumn(ref _pltrmgmtintlognum, Columns.PLTRMGMTINTLOGNUM);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
				objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
				objectMapper.MapColumn(ref _severityflag, Columns.SEVERITYFLAG);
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
		/// A key is generated only while the key is still 0. A key set by the caller, or one loaded
		/// from an existing row, is kept, and a second call does not draw another key.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
			if (pltrmgmtintlognum == 0) {
				// The key comes from the legacy generator for the named data source, not from the
				// database. The LegacyKeys entry chosen here must belong to this table, or the
				// keys will collide with another table's numbering.
				pltrmgmtintlognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PlatterManagementIntegrationLogNum);
			}
		}

		/// <summary>
		/// Returning false keeps this table on the standard key path that SetMaxnumKey serves.
		/// </summary>
		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}
		#endregion
		#region Schema

		/// <summary>
		/// Each column object is created against _tableDef, so the outer class's static definition
		/// has to exist first. Reading any member here forces the outer type to initialize before
		/// these fields are built.
		/// </summary>
		public static class Columns {

			/// <summary>
			/// The <see cref="IntegerColumn"/> that represents the 'pltrmgmtintlognum' column.
			/// </summary>
			public static readonly IntegerColumn PLTRMGMTINTLOGNUM = DatabaseColumn.Create<IntegerColumn>("pltrmgmtintlognum", _tableDef);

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
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { PLTRMGMTINTLOGNUM, USERNUM, REGISTERNUM, LOGDATE, SEVERITYFLAG, MESSAGETEXT, ACTIONNUM, SUBACTIONNUM, DISKGROUPNUM, LOGICALPLATTERNUM, PHYSICALPLATTERNUM, TRACELVL });
		}
		
		/// <summary>
		/// These constants must match the names given to ColumnDefinition in initTableDef exactly;
		/// a mismatch points callers at a column this table does not define.
		/// </summary>
		public static class ColumnNames {

			/// <summary>
			/// The name of the 'pltrmgmtintlognum' column. 
			/// </summary>
			public const string PLTRMGMTINTLOGNUM = "pltrmgmtintlognum";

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
		/// The table definition lives in static state shared by every instance.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// This builds the table layout once for the static _tableDef. The array slots are reached
		/// by position: the index definition below uses colDefs[0], so inserting or reordering
		/// columns above it would silently move the index onto another column.
		/// </summary>
		internal static TableDefinition initTableDef() {

			// The array size must equal the number of columns filled in below; a larger size
			// leaves null slots, and a smaller size throws when the extra slots are assigned.
			ColumnDefinition[] colDefs = new ColumnDefinition[12];

			colDefs[0] = new ColumnDefinition("pltrmgmtintlognum", DataType.Integer);
			colDefs[0].Property = "_pltrmgmtintlognum";
			// This is the primary key and is not an identity column, so the database does not fill
			// it; the value has to arrive through SetMaxnumKey or the caller.
			colDefs[0].IsPrimary = true;
			colDefs[0].IsIdentity = false;
			// Only the key column carries a nonzero MaxNumKey; every other column uses 0.
			colDefs[0].MaxNumKey = 904;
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
			// The message column is fixed to 200 characters, so longer message text does not fit
			// the column as defined.
			colDefs[5] = new ColumnDefinition("messagetext", DataType.Char, 200);
			colDefs[5].Property = "_messagetext";
			colDefs[5].IsPrimary = false;
			colDefs[5].IsIdentity = false;
			colDefs[5].MaxNumKey = 0;
			colDefs[6] = new ColumnDefinition("actionnum", DataType.Integer);
			colDefs[6].Property = "_actionnum";
			colDefs[6].IsPrimary = false;
			colDefs[6].IsIdentity = false;
			colDefs[6].MaxNumKey = 0;
			colDefs[7] = new ColumnDefinition("subactionnum", DataType.Integer);
			colDefs[7].Property = "_subactionnum";
			colDefs[7].IsPrimary = false;
			colDefs[7].IsIdentity = false;
			colDefs[7].MaxNumKey = 0;
			colDefs[8] = new ColumnDefinition("diskgroupnum", DataType.Integer);
			colDefs[8].Property = "_diskgroupnum";
			colDefs[8].IsPrimary = false;
			colDefs[8].IsIdentity = false;
			colDefs[8].MaxNumKey = 0;
			colDefs[9] = new ColumnDefinition("logicalplatternum", DataType.Integer);
			colDefs[9].Property = "_logicalplatternum";
			colDefs[9].IsPrimary = false;
			colDefs[9].IsIdentity = false;
			colDefs[9].MaxNumKey = 0;
			colDefs[10] = new ColumnDefinition("physicalplatternum", DataType.Integer);
			colDefs[10].Property = "_physicalplatternum";
			colDefs[10].IsPrimary = false;
			colDefs[10].IsIdentity = false;
			colDefs[10].MaxNumKey = 0;
			colDefs[11] = new ColumnDefinition("tracelvl", DataType.Integer);
			colDefs[11].Property = "_tracelvl";
			colDefs[11].IsPrimary = false;
			colDefs[11].IsIdentity = false;
			colDefs[11].MaxNumKey = 0;

			IndexDefinition[] indexDefs = new IndexDefinition[1];

			// The only index covers the key column alone and is declared unique below, so two
			// entries with the same pltrmgmtintlognum cannot both be stored.
			indexDefs[0] = new IndexDefinition("pltrmgmtintegrationlog1", new ColumnDefinition[] { colDefs[0] }, DbSpace.Index);
			indexDefs[0].IsUnique = true;
			// The table and its index are placed in the index space, and the whole definition is
			// registered under this exact table name, bound to this class.
			return new TableDefinition("pltrmgmtintegrationlog", colDefs, indexDefs, DbSpace.Index, typeof(pltrmgmtintegrationlog), "dranerel");
		}
		#endregion
	}
}
