using System;
using Meldanix.Data;
namespace FenteLor {
	/// <summary>
	/// Represents a single row in or a set of zero or more rows from the database
	/// table rcmworklistcommon.
	/// <para />
	/// Object instances of type rcmworklistcommon can be retrieved from the database in
	/// one of two ways -- either by using one of the overloaded object
	/// store retrieval methods or by constructing a Query instance
	/// and passing this instance to DatabaseConnection.ExecuteQuery(Query).
	/// <para />
	/// The following primary key columns from the rcmworklistcommon
	/// table can be used to retrieve specific stored object instances by using the
	/// IDataSource.Get&lt;T&gt;(IQueryCondition) method or passing a
	/// ResultSetRange instance to the various DatabaseConnection.ExecuteQuery
	/// methods.
	/// </summary>
	[Serializable]
	public sealed class rcmworklistcommon : DataObject {
		/// <summary>
		/// Shared worklist item; rcmwlcommonnum is its primary key and is what the AR and claim
		/// link tables point to.
		/// </summary>
		private long _rcmwlcommonnum;
		private long _rcmworklistnum;
		private long _rcmworklistreasonnum;
		private long _rcmwlstatus;
		private long _lasthistorynum;
		private long _assignedbyusernum;
		/// <summary>
		/// Both dates start at the shared default date instead of DateTime.MinValue, so an unset
		/// date saves as that default.
		/// </summary>
		private System.DateTime _assigneddate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _assignedtousernum;
		private long _assignedtogrpnum;
		/// <summary>
		/// Starts at the same default as assigneddate.
		/// </summary>
		private System.DateTime _unsuspenddate = Common.Default.ONBASE_DEFAULT_DATETIME;

		/// <summary>
		/// Created once per type and shared with the Columns class below.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Returns the table definition used to create the specified DataObject
		/// class.
		/// </summary>
		/// <returns>
		/// The table definition used to create the specified DataObject class.
		/// </returns>
		protected internal override TableDefinition GetTableDefinition() {
			// Returns the static definition shared by all instances.
			return _tableDef;
		}

		/// <summary>
		/// Gets or sets the value of the rcmwlcommonnum property,
		/// which corresponds to the rcmwlcommonnum column in the
		/// underlying database table.
		/// </summary>
		public long rcmwlcommonnum {
			get {
				return _rcmwlcommonnum;
			}
			set {
				// Setting this after a save changes the primary key value that link rows in
				// rcmworklistar and rcmworklistclaim refer to.
				setFieldIfDifferent<long>(ref _rcmwlcommonnum, value, "rcmwlcommonnum");
			}
		}

		/// <summary>
		/// Gets or sets the value of the rcmworklistnum property,
		/// which corresponds to the rcmworklistnum column in the
		/// underlying database table.
		/// </summary>
		public long rcmworklistnum {
			get {
				return _rcmworklistnum;
			}
			set {
				setFieldIfDifferent<long>(ref _rcmworklistnum, value, "rcmworklistnum");
			}
		}

		/// <summary>
		/// Gets or sets the value of the rcmworklistreasonnum property,
		/// which corresponds to the rcmworklistreasonnum column in the
		/// underlying database table.
		/// </summary>
		public long rcmworklistreasonnum {
			get {
				return _rcmworklistreasonnum;
			}
			set {
				setFieldIfDifferent<long>(ref _rcmworklistreasonnum, value, "rcmworklistreasonnum");
			}
		}

		/// <summary>
		/// Gets or sets the value of the rcmwlstatus property,
		/// which corresponds to the rcmwlstatus column in the
		/// underlying database table.
		/// </summary>
		public long rcmwlstatus {
			get {
				return _rcmwlstatus;
			}
			set {
				// Stored as a plain integer; no range check on status values is made here.
				setFieldIfDifferent<long>(ref _rcmwlstatus, value, "rcmwlstatus");
			}
		}

		/// <summary>
		/// Gets or sets the value of the lasthistorynum property,
		/// which corresponds to the lasthistorynum column in the
		/// underlying database table.
		/// </summary>
		public long lasthistorynum {
			get {
				return _lasthistorynum;
			}
			set {
				setFieldIfDifferent<long>(ref _lasthistorynum, value, "lasthistorynum");
			}
		}

		/// <summary>
		/// Gets or sets the value of the assignedbyusernum property,
		/// which corresponds to the assignedbyusernum column in the
		/// underlying database table.
		/// </summary>
		public long assignedbyusernum {
			get {
				return _assignedbyusernum;
			}
			set {
				setFieldIfDifferent<long>(ref _assignedbyusernum, value, "assignedbyusernum");
			}
		}

		/// <summary>
		/// Gets or sets the value of the assigneddate property,
		/// which corresponds to the assigneddate column in the
		/// underlying database table.
		/// </summary>
		public System.DateTime assigneddate {
			get {
				return _assigneddate;
			}
			set {
				// Changes go through setFieldIfDifferent with the column name.
				setFieldIfDifferent<System.DateTime>(ref _assigneddate, value, "assigneddate");
			}
		}

		/// <summary>
		/// Gets or sets the value of the assignedtousernum property,
		/// which corresponds to the assignedtousernum column in the
		/// underlying database table.
		/// </summary>
		public long assignedtousernum {
			get {
				return _assignedtousernum;
			}
			set {
				setFieldIfDifferent<long>(ref _assignedtousernum, value, "assignedtousernum");
			}
		}

		/// <summary>
		/// Gets or sets the value of the assignedtogrpnum property,
		/// which corresponds to the assignedtogrpnum column in the
		/// underlying database table.
		/// </summary>
		public long assignedtogrpnum {
			get {
				return _assignedtogrpnum;
			}
			set {
				setFieldIfDifferent<long>(ref _assignedtogrpnum, value, "assignedtogrpnum");
			}
		}

		/// <summary>
		/// Gets or sets the value of the unsuspenddate property,
		/// which corresponds to the unsuspenddate column in the
		/// underlying database table.
		/// </summary>
		public System.DateTime unsuspenddate {
			get {
				return _unsuspenddate;
			}
			set {
				// Written like assigneddate; nothing here requires it to be later than
				// assigneddate.
				setFieldIfDifferent<System.DateTime>(ref _unsuspenddate, value, "unsuspenddate");
			}
		}

		/// <summary>
		/// Returns the table name associated with the rcmworklistcommon
		/// table.
		/// </summary>
		public static string TableName {
			get {
				// Comes from the class name, so the class must keep the name "rcmworklistcommon"
				// used in initTableDef.
				if (_tableName == null)
					_tableName = typeof(rcmworklistcommon).Name;
				return _tableName;
			}
		}
		private static string _tableName;

		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				// Every column is mapped here; leaving one out would stop it being loaded or
				// saved.
				objectMapper.MapColumn(ref _rcmwlcommonnum, Columns.RCMWLCOMMONNUM);
				objectMapper.MapColumn(ref _rcmworklistnum, Columns.RCMWORKLISTNUM);
				objectMapper.MapColumn(ref _rcmworklistreasonnum, Columns.RCMWORKLISTREASONNUM);
				objectMapper.MapColumn(ref _rcmwlstatus, Columns.RCMWLSTATUS);
				objectMapper.MapColumn(ref _lasthistorynum, Columns.LASTHISTORYNUM);
				objectMapper.MapColumn(ref _assignedbyusernum, Columns.ASSIGNEDBYUSERNUM);
				objectMapper.MapColumn(ref _assigneddate, Columns.ASSIGNEDDATE);
				objectMapper.MapColumn(ref _assignedtousernum, Columns.ASSIGNEDTOUSERNUM);
				objectMapper.MapColumn(ref _assignedtogrpnum, Columns.ASSIGNEDTOGRPNUM);
				objectMapper.MapColumn(ref _unsuspenddate, Columns.UNSUSPENDDATE);
			});
		}
	
		/// <summary>
		/// Only a zero key gets a new value, so a caller-set key is kept and calling this twice
		/// does not draw a second key.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
			// Zero is the unset marker; a real key of zero can never be kept, because it is always
			// replaced.
			if (rcmwlcommonnum == 0)
				rcmwlcommonnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementWorklistCommonNum);
		}
		
		/// <summary>
		/// False, so the standard path is used and new keys come from SetMaxnumKey.
		/// </summary>
		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}	


		/// <summary>
		/// Initializes and returns a TableDefinition instance describing
		/// the relational properties of the rcmworklistcommon table.
		/// </summary>
		/// <returns>
		/// A TableDefinition instance describing
		/// the relational properties of the rcmworklistcommon table.
		/// </returns>
		internal static TableDefinition initTableDef() {
			// Index definitions below take columns by position: colDefs[0] is the key, [1] the
			// worklist and [3] the status.
			ColumnDefinition[] colDefs = new ColumnDefinition[] {
				// RCMWLCOMMONNUM
				new ColumnDefinition("rcmwlcommonnum", DataType.Integer) {
					// The only primary key column among these tables; its MaxNumKey is non-zero,
					// unlike every other column shown.
					Property="_rcmwlcommonnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 1114
				},
				// RCMWORKLISTNUM
				new ColumnDefinition("rcmworklistnum", DataType.Integer) {
					Property="_rcmworklistnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				// RCMWORKLISTREASONNUM
				new ColumnDefinition("rcmworklistreasonnum", DataType.Integer) {
					Property="_rcmworklistreasonnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				// RCMWLSTATUS
				new ColumnDefinition("rcmwlstatus", DataType.Integer) {
					Property="_rcmwlstatus",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				// LASTHISTORYNUM
				new ColumnDefinition("lasthistorynum", DataType.Integer) {
					Property="_lasthistorynum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				// ASSIGNEDBYUSERNUM
				new ColumnDefinition("assignedbyusernum", DataType.Integer) {
					Property="_assignedbyusernum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				// ASSIGNEDDATE
				new ColumnDefinition("assigneddate", DataType.DateTime) {
					Property="_assigneddate",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				// ASSIGNEDTOUSERNUM
				new ColumnDefinition("assignedtousernum", DataType.Integer) {
					Property="_assignedtousernum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				// ASSIGNEDTOGRPNUM
				new ColumnDefinition("assignedtogrpnum", DataType.Integer) {
					Property="_assignedtogrpnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				// UNSUSPENDDATE
				new ColumnDefinition("unsuspenddate", DataType.DateTime) {
					Property="_unsuspenddate",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			// The unique index on the key alone rejects a second row with the same rcmwlcommonnum.
			IndexDefinition[] indexDefs = new IndexDefinition[] {
				new IndexDefinition("rcmworklistcommon1", new ColumnDefinition[] { colDefs[0] }, DbSpace.Normal) {
					// Uniqueness is enforced here, so a duplicate key from a caller fails on
					// insert.
					IsUnique = true
				},
				new IndexDefinition("rcmworklistcommon3", new ColumnDefinition[] { colDefs[1], colDefs[3] }, DbSpace.Normal)
			};
			// Name must stay equal to the class name that TableName returns.
			return new TableDefinition("rcmworklistcommon", colDefs, indexDefs,
				DbSpace.Normal, typeof(rcmworklistcommon), "dranerel");
		}	

		/// <summary>
		/// Initializes a new instance of the rcmworklistcommon
		/// class.
		/// </summary>
		public rcmworklistcommon() {}

		/// <summary>
		/// Contains properties and methods for retrieving column information
		/// for the rcmworklistcommon table.
		/// </summary>
		public static class Columns {
			/// <summary>
			/// Represents the rcmwlcommonnum column in the database table.
			/// </summary>
			public static readonly IntegerColumn RCMWLCOMMONNUM = DatabaseColumn.Create<IntegerColumn>("rcmwlcommonnum", _tableDef);

			/// <summary>
			/// Represents the rcmworklistnum column in the database table.
			/// </summary>
			public static readonly IntegerColumn RCMWORKLISTNUM = DatabaseColumn.Create<IntegerColumn>("rcmworklistnum", _tableDef);

			/// <summary>
			/// Represents the rcmworklistreasonnum column in the database table.
			/// </summary>
			public static readonly IntegerColumn RCMWORKLISTREASONNUM = DatabaseColumn.Create<IntegerColumn>("rcmworklistreasonnum", _tableDef);

			/// <summary>
			/// Represents the rcmwlstatus column in the database table.
			/// </summary>
			public static readonly IntegerColumn RCMWLSTATUS = DatabaseColumn.Create<IntegerColumn>("rcmwlstatus", _tableDef);

			/// <summary>
			/// Represents the lasthistorynum column in the database table.
			/// </summary>
			public static readonly IntegerColumn LASTHISTORYNUM = DatabaseColumn.Create<IntegerColumn>("lasthistorynum", _tableDef);

			/// <summary>
			/// Represents the assignedbyusernum column in the database table.
			/// </summary>
			public static readonly IntegerColumn ASSIGNEDBYUSERNUM = DatabaseColumn.Create<IntegerColumn>("assignedbyusernum", _tableDef);

			/// <summary>
			/// Represents the assigneddate column in the database table.
			/// </summary>
			public static readonly DateTimeColumn ASSIGNEDDATE = DatabaseColumn.Create<DateTimeColumn>("assigneddate", _tableDef);

			/// <summary>
			/// Represents the assignedtousernum column in the database table.
			/// </summary>
			public static readonly IntegerColumn ASSIGNEDTOUSERNUM = DatabaseColumn.Create<IntegerColumn>("assignedtousernum", _tableDef);

			/// <summary>
			/// Represents the assignedtogrpnum column in the database table.
			/// </summary>
			public static readonly IntegerColumn ASSIGNEDTOGRPNUM = DatabaseColumn.Create<IntegerColumn>("assignedtogrpnum", _tableDef);

			/// <summary>
			/// Represents the unsuspenddate column in the database table.
			/// </summary>
			public static readonly DateTimeColumn UNSUSPENDDATE = DatabaseColumn.Create<DateTimeColumn>("unsuspenddate", _tableDef);

			/// <summary>
			/// Represents all database columns associated with the table.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(RCMWLCOMMONNUM, RCMWORKLISTNUM, RCMWORKLISTREASONNUM, RCMWLSTATUS, LASTHISTORYNUM, ASSIGNEDBYUSERNUM, ASSIGNEDDATE, ASSIGNEDTOUSERNUM, ASSIGNEDTOGRPNUM, UNSUSPENDDATE);
		}
		/// <summary>
		/// Contains column names for the database table.  Each member of the ColumnNames class
		/// is a string that represents the name of a database column in the table.
		/// </summary>
		public static class ColumnNames {
			/// <summary>
			/// Contains the column name for the rcmwlcommonnum column
			/// in the underlying database table.
			/// </summary>
			public const string RCMWLCOMMONNUM = "rcmwlcommonnum";
			/// <summary>
			/// Contains the column name for the rcmworklistnum column
			/// in the underlying database table.
			/// </summary>
			public const string RCMWORKLISTNUM = "rcmworklistnum";
			/// <summary>
			/// Contains the column name for the rcmworklistreasonnum column
			/// in the underlying database table.
			/// </summary>
			public const string RCMWORKLISTREASONNUM = "rcmworklistreasonnum";
			/// <summary>
			/// Contains the column name for the rcmwlstatus column
			/// in the underlying database table.
			/// </summary>
			public const string RCMWLSTATUS = "rcmwlstatus";
			/// <summary>
			/// Contains the column name for the lasthistorynum column
			/// in the underlying database table.
			/// </summary>
			public const string LASTHISTORYNUM = "lasthistorynum";
			/// <summary>
			/// Contains the column name for the assignedbyusernum column
			/// in the underlying database table.
			/// </summary>
			public const string ASSIGNEDBYUSERNUM = "assignedbyusernum";
			/// <summary>
			/// Contains the column name for the assigneddate column
			/// in the underlying database table.
			/// </summary>
			public const string ASSIGNEDDATE = "assigneddate";
			/// <summary>
			/// Contains the column name for the assignedtousernum column
			/// in the underlying database table.
			/// </summary>
			public const string ASSIGNEDTOUSERNUM = "assignedtousernum";
			/// <summary>
			/// Contains the column name for the assignedtogrpnum column
			/// in the underlying database table.
			/// </summary>
			public const string ASSIGNEDTOGRPNUM = "assignedtogrpnum";
			/// <summary>
			/// Contains the column name for the unsuspenddate column
			/// in the underlying database table.
			/// </summary>
			public const string UNSUSPENDDATE = "unsuspenddate";
		}
	}
}
