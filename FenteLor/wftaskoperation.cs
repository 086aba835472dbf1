/*
 * Maps rows of the wftaskoperation table onto a serializable data object for the Meldanix.Data
 * layer. Static initialization runs initTableDef once to build a shared TableDefinition with its
 * columns and three indexes. The nested Columns class then reads that definition to create typed
 * column handles for queries. Each property stores into a private field through
 * setFieldIfDifferent. InitializeColumns binds those same fields by reference to the column
 * handles so a mapper can move values between rows and fields. SetMaxnumKey fills the primary key
 * from the key generator only while it is still zero, so a key that was already assigned is kept.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
	/// <summary>
	/// Class that represents a row of the 'wftaskoperation' database table.
	/// </summary>
	[System.Serializable()]
	public sealed class wftaskoperation : DataObject {


		/// <summary>Database columns that can be used in database operations like queries, etc.</summary>
		public static class Columns {
			/// <summary>
			/// Each handle uses the same name string as its ColumnNames constant and is created
			/// from _tableDef, so touching Columns first requires the outer class's static
			/// initializer to have run initTableDef.
			/// </summary>
			public static readonly IntegerColumn TASKOPNUM = DatabaseColumn.Create<IntegerColumn>("taskopnum", _tableDef);
			public static readonly CharColumn TASKOPGUID = DatabaseColumn.Create<CharColumn>("taskopguid", _tableDef);
			public static readonly IntegerColumn SESSIONID = DatabaseColumn.Create<IntegerColumn>("sessionid", _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
			public static readonly DateTimeColumn CREATEDDATETIME = DatabaseColumn.Create<DateTimeColumn>("createddatetime", _tableDef);
			public static readonly DateTimeColumn LASTMODIFIEDDATETIME = DatabaseColumn.Create<DateTimeColumn>("lastmodifieddatetime", _tableDef);
			public static readonly VarcharColumn TASKDATA = DatabaseColumn.Create<VarcharColumn>("taskdata", _tableDef);
			public static readonly IntegerColumn REQUESTCANCEL = DatabaseColumn.Create<IntegerColumn>("requestcancel", _tableDef);
			public static readonly CharColumn SERVERNAME = DatabaseColumn.Create<CharColumn>("servername", _tableDef);
			public static readonly CharColumn DOMAIN = DatabaseColumn.Create<CharColumn>("domain", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// All gathers the twelve handles in the same order as the colDefs array and the map
			/// action. A new column therefore has to be added to each of these lists, as well as to
			/// ColumnNames, a backing field and a property.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				/* wftaskoperation.taskopnum */ TASKOPNUM,
				/* wftaskoperation.taskopguid */ TASKOPGUID,
				/* wftaskoperation.sessionid */ SESSIONID,
				/* wftaskoperation.usernum */ USERNUM,
				/* wftaskoperation.status */ STATUS,
				/* wftaskoperation.createddatetime */ CREATEDDATETIME,
				/* wftaskoperation.lastmodifieddatetime */ LASTMODIFIEDDATETIME,
				/* wftaskoperation.taskdata */ TASKDATA,
				/* wftaskoperation.requestcancel */ REQUESTCANCEL,
				/* wftaskoperation.servername */ SERVERNAME,
				/* wftaskoperation.domain */ DOMAIN,
				/* wftaskoperation.flags */ FLAGS
			});
		}
		/// <summary>
		/// These are compile-time constants, so initTableDef can use them during static
		/// initialization without touching Columns, whose fields need _tableDef to exist already.
		/// </summary>
		public static class ColumnNames {
			public const string TASKOPNUM = "taskopnum";
			public const string TASKOPGUID = "taskopguid";
			public const string SESSIONID = "sessionid";
			public const string USERNUM = "usernum";
			public const string STATUS = "status";
			public const string CREATEDDATETIME = "createddatetime";
			public const string LASTMODIFIEDDATETIME = "lastmodifieddatetime";
			public const string TASKDATA = "taskdata";
			public const string REQUESTCANCEL = "requestcancel";
			public const string SERVERNAME = "servername";
			public const string DOMAIN = "domain";
			public const string FLAGS = "flags";
		}
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="wftaskoperation"/> class.
		/// </summary>
		public wftaskoperation() {
      
		}
		#endregion

		/// <summary>
		/// Numeric fields start at zero, and text and date fields start at the shared defaults. A
		/// zero _taskopnum is what SetMaxnumKey treats as a key that still has to be generated.
		/// </summary>
		private long _taskopnum;
		private string _taskopguid = Common.Default.ONBASE_DEFAULT_STRING;
		private long _sessionid;
		private long _usernum;
		private long _status;
		private DateTime _createddatetime = Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _lastmodifieddatetime = Common.Default.ONBASE_DEFAULT_DATETIME;
		private string _taskdata = Common.Default.ONBASE_DEFAULT_STRING;
		private long _requestcancel;
		private string _servername = Common.Default.ONBASE_DEFAULT_STRING;
		private string _domain = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;

		/// <summary>
		/// Stays null until TableName is first read, which happens inside initTableDef while
		/// _tableDef is being initialized.
		/// </summary>
		private static string _tableName;

		/// <summary>
		/// Represents the table, including all columns, indexes, and constraints.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>Gets the definition that represents the table.</summary>		
		protected internal override TableDefinition GetTableDefinition() {
			// Every instance returns the same static definition rather than building its own.
			return _tableDef;
		}

		#region Fields

		/// <summary>Type int. 
		/// Primary key, Indexed.</summary>
		public long taskopnum {
			get { return _taskopnum; }
			set {
				// Writes go through setFieldIfDifferent with the column name instead of assigning
				// the field directly. Every property below follows this pattern, passing the
				// string equal to its ColumnNames constant.
				setFieldIfDifferent(ref _taskopnum, value, "taskopnum");
			}
		}

		/// <summary>Type char. Unique index. 
		/// Length: 36.</summary>
		public string taskopguid {
			get { return _taskopguid; }
			set {
				// Backed by a 36-character char column that carries the index wftaskoperation2,
				// which is declared unique, so two rows are not meant to share a value.
				setFieldIfDifferent(ref _taskopguid, value,
				"taskopguid");
			}
		}

		/// <summary>Type int. Indexed.</summary>
		public long sessionid {
			get { return _sessionid; }
			set {
				setFieldIfDifferent(ref _sessionid, value, "sessionid");
			}
		}

		/// <summary>Type int.</summary>
		public long usernum {
			get { return _usernum; }
			set {
				setFieldIfDifferent(ref _usernum, value, "usernum");
			}
		}

		/// <summary>Type int.</summary>
		public long status {
			get { return _status; }
			set {
				setFieldIfDifferent(ref _status, value, "status");
			}
		}

		/// <summary>Type datetime.</summary>
		public DateTime createddatetime {
			get { return _createddatetime; }
			set {
				setFieldIfDifferent(ref _createddatetime, value,
				"createddatetime");
			}
		}

		/// <summary>Type datetime. Indexed.</summary>
		public DateTime lastmodifieddatetime {
			get { return _lastmodifieddatetime; }
			set {
				setFieldIfDifferent(ref _lastmodifieddatetime, value,
				"lastmodifieddatetime");
			}
		}

		/// <summary>Type varchar. 
		/// Length: 64000.</summary>
		public string taskdata {
			get { return _taskdata; }
			set {
				setFieldIfDifferent(ref _taskdata, value, "taskdata");
			}
		}

		/// <summary>Type int.</summary>
		public long requestcancel {
			get { return _requestcancel; }
			set {
				setFieldIfDifferent(ref _requestcancel, value,
				"requestcancel");
			}
		}

		/// <summary>Type char. 
		/// Length: 255.</summary>
		public string servername {
			get { return _servername; }
			set {
				setFieldIfDifferent(ref _servername, value,
				"servername");
			}
		}

		/// <summary>Type char. 
		/// Length: 255.</summary>
		public string domain {
			get { return _domain; }
			set {
				setFieldIfDifferent(ref _domain, value, "domain");
			}
		}

		/// <summary>Type int.</summary>
		public long flags {
			get { return _flags; }
			set {
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}
		#endregion
		/// <summary>Gets the name of the database table that this class represents.</summary>
		public static string TableName {
			get {
				// Caches the CLR type name, so the table name is the literal class name
				// wftaskoperation, and renaming the class would change the table it maps to.
				if (_tableName == null) {
					_tableName = typeof(wftaskoperation).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// The mapper gets each backing field by reference together with its column handle. It
			// can therefore read or fill the fields directly, bypassing the property setters and
			// setFieldIfDifferent.
			builder.SetMapAction((IDataObjectMapper objectMapper) => {
				objectMapper.MapColumn(ref _taskopnum, Columns.TASKOPNUM);
				objectMapper.MapColumn(ref _taskopguid, Columns.TASKOPGUID);
				objectMapper.MapColumn(ref _sessionid, Columns.SESSIONID);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _status, Columns.STATUS);
				objectMapper.MapColumn(ref _createddatetime, Columns.CREATEDDATETIME);
				objectMapper.MapColumn(ref _lastmodifieddatetime, Columns.LASTMODIFIEDDATETIME);
				objectMapper.MapColumn(ref _taskdata, Columns.TASKDATA);
				objectMapper.MapColumn(ref _requestcancel, Columns.REQUESTCANCEL);
				objectMapper.MapColumn(ref _servername, Columns.SERVERNAME);
				objectMapper.MapColumn(ref _domain, Columns.DOMAIN);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>Generates the primary key for the current wftaskoperation
		/// record when it has not been set yet. </summary>
		/// <param name="dataSourceName">The data source name.</param>
		public override void SetMaxnumKey(string dataSourceName) {
			// Zero is the default for a new object, so a freshly constructed row gets a generated
			// key. A row whose key is already set, for example to 42, keeps it, and a second call
			// after generation does nothing.
			if (taskopnum == 0) {
				// Assigning through the property rather than the field routes the generated key
				// through setFieldIfDifferent like any other change.
				taskopnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.TaskOpNum);
			}
		} // End of SetMaxnumKey method

		public override bool UseNonStandardKeyGeneration => false;

		/// <summary>Creates and initializes TableDefinition. Called once (in a static constructor). Adds a primary key index to ColumnNames.TASKOPNUM (legacy name: wftaskoperation1), adds a unique key index to ColumnNames.TASKOPGUID (legacy name: wftaskoperation2), adds an index to ColumnNames.SESSIONID and ColumnNames.LASTMODIFIEDDATETIME (legacy name: wftaskoperation3).</summary>
		internal static TableDefinition initTableDef() {
			// Property names the private field that backs each column. The array positions matter,
			// because the index list below refers to entries 0, 1, 2 and 6, which are taskopnum,
			// taskopguid, sessionid and lastmodifieddatetime.
			ColumnDefinition[] colDefs = new ColumnDefinition[] {
				new ColumnDefinition(ColumnNames.TASKOPNUM, DataType.Integer) { Property = "_taskopnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1384 },
			new ColumnDefinition(ColumnNames.TASKOPGUID, DataType.Char, 36) { Property = "_taskopguid"}, 
			new ColumnDefinition(ColumnNames.SESSIONID, DataType.Integer) { Property = "_sessionid"}, 
			new ColumnDefinition(ColumnNames.USERNUM, DataType.Integer) { Property = "_usernum"}, 
			new ColumnDefinition(ColumnNames.STATUS, DataType.Integer) { Property = "_status"}, 
			new ColumnDefinition(ColumnNames.CREATEDDATETIME, DataType.DateTime) { Property = "_createddatetime"}, 
			new ColumnDefinition(ColumnNames.LASTMODIFIEDDATETIME, DataType.DateTime) { Property = "_lastmodifieddatetime"}, 
			new ColumnDefinition(ColumnNames.TASKDATA, DataType.Varchar, 64000) { Property = "_taskdata"}, 
			new ColumnDefinition(ColumnNames.REQUESTCANCEL, DataType.Integer) { Property = "_requestcancel"}, 
			new ColumnDefinition(ColumnNames.SERVERNAME, DataType.Char, 255) { Property = "_servername"}, 
			new ColumnDefinition(ColumnNames.DOMAIN, DataType.Char, 255) { Property = "_domain"}, 
			new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer) { Property = "_flags"}, 
			};
			// wftaskoperation1 and wftaskoperation2 are unique single-column indexes, and
			// wftaskoperation3 is a non-unique composite over sessionid and then
			// lastmodifieddatetime. Inserting a column at or before position 6 would make
			// colDefs[6] point at a different column, such as createddatetime.
			IndexDefinition[] idx = new IndexDefinition[] {
				new IndexDefinition("wftaskoperation1", new ColumnDefinition[] { colDefs[0] }, 
					DbSpace.Data ) { IsUnique = true },
			new IndexDefinition("wftaskoperation2", new ColumnDefinition[] { colDefs[1] }, 
					DbSpace.Data ) { IsUnique = true },
			new IndexDefinition("wftaskoperation3", new ColumnDefinition[] { colDefs[2], colDefs[6] }, 
					DbSpace.Data ),
			};
			// Reading TableName here is what first fills _tableName. Passing
			// typeof(wftaskoperation) ties the definition to this class.
			return new TableDefinition(TableName, colDefs, idx,
				 DbSpace.Data, typeof(wftaskoperation), "dranerel");
		}
	}
}
