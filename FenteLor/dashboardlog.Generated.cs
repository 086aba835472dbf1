/*
 * Maps one row of the dashboardlog table onto a serializable DataObject with thirteen typed
 * fields. The static schema is built once by initTableDef when the class is first used, and
 * GetTableDefinition returns it; the nested Columns class creates its column objects against that
 * same definition. Property setters send every change through setFieldIfDifferent with a name from
 * ColumnNames. InitializeColumns registers a map action that binds each backing field to its
 * column by reference. SetMaxnumKey fills the primary key from the legacy key generator when the
 * key is still 0.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;

using FenteLor;
namespace FenteLor {

		/// <summary>
		/// Represents a record in the dashboardlog table.
		/// </summary>
		[Serializable]
		public sealed class dashboardlog : DataObject {
		#region Fields



			/// <summary>
			/// Each field starts at the shared Common.Default value for its type, so a newly built
			/// object holds those defaults until a setter or the mapper assigns a value.
			/// </summary>
			private long _dashboardlognum = Common.Default.ONBASE_DEFAULT_INTEGER;
			private long _usernum = Common.Default.ONBASE_DEFAULT_INTEGER;
			private long _registernum = Common.Default.ONBASE_DEFAULT_INTEGER;
			private DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;
			private string _dblogmessagetext = Common.Default.ONBASE_DEFAULT_STRING;
			private long _actionnum = Common.Default.ONBASE_DEFAULT_INTEGER;
			private long _subactionnum = Common.Default.ONBASE_DEFAULT_INTEGER;
			private long _severityflag = Common.Default.ONBASE_DEFAULT_INTEGER;
			private long _tracelvl = Common.Default.ONBASE_DEFAULT_INTEGER;
			private long _extrainfo1 = Common.Default.ONBASE_DEFAULT_INTEGER;
			private long _extrainfo2 = Common.Default.ONBASE_DEFAULT_INTEGER;
			private long _extrainfo3 = Common.Default.ONBASE_DEFAULT_INTEGER;
			private long _flags = Common.Default.ONBASE_DEFAULT_INTEGER;

		/// <summary>
		/// Cached result of TableName; it stays null until that getter first runs.
		/// </summary>
		private static string _tableName;

		/// <summary>
		/// Returns the single static definition that every instance shares, rather than a
		/// per-object one.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		#endregion // Fields

		#region Properties

		/// <summary>
		/// Gets or sets the Dashboardlognum.
		/// </summary>
		public long dashboardlognum {
			get {
				return _dashboardlognum;
			}
			set {
				// The name passed here comes from ColumnNames and must equal the literal used for
				// the same column in Columns and initTableDef. These are separate strings, so
				// renaming a column means changing all three.
				setFieldIfDifferent<long>(ref _dashboardlognum, value, dashboardlog.ColumnNames.DASHBOARDLOGNUM);
			}
		}
		/// <summary>
		/// Gets or sets the Usernum.
		/// </summary>
		public long usernum {
			get {
				return _usernum;
			}
			set {
				setFieldIfDifferent<long>(ref _usernum, value, dashboardlog.ColumnNames.USERNUM);
			}
		}
		/// <summary>
		/// Gets or sets the Registernum.
		/// </summary>
		public long registernum {
			get {
				return _registernum;
			}
			set {
				setFieldIfDifferent<long>(ref _registernum, value, dashboardlog.ColumnNames.REGISTERNUM);
			}
		}
		/// <summary>
		/// Gets or sets the Logdate.
		/// </summary>
		public DateTime logdate {
			get {
				return _logdate;
			}
			set {
				setFieldIfDifferent<DateTime>(ref _logdate, value, dashboardlog.ColumnNames.LOGDATE);
			}
		}
		/// <summary>
		/// Gets or sets the Dblogmessagetext.
		/// </summary>
		public string dblogmessagetext {
			get {
				return _dblogmessagetext;
			}
			set {
				setFieldIfDifferent<string>(ref _dblogmessagetext, value, dashboardlog.ColumnNames.DBLOGMESSAGETEXT);
			}
		}
		/// <summary>
		/// Gets or sets the Actionnum.
		/// </summary>
		public long actionnum {
			get {
				return _actionnum;
			}
			set {
				setFieldIfDifferent<long>(ref _actionnum, value, dashboardlog.ColumnNames.ACTIONNUM);
			}
		}
		/// <summary>
		/// Gets or sets the Subactionnum.
		/// </summary>
		public long subactionnum {
			get {
				return _subactionnum;
			}
			set {
				setFieldIfDifferent<long>(ref _subactionnum, value, dashboardlog.ColumnNames.SUBACTIONNUM);
			}
		}
		/// <summary>
		/// Gets or sets the Severityflag.
		/// </summary>
		public long severityflag {
			get {
				return _severityflag;
			}
			set {
				setFieldIfDifferent<long>(ref _severityflag, value, dashboardlog.ColumnNames.SEVERITYFLAG);
			}
		}
		/// <summary>
		/// Gets or sets the Tracelvl.
		/// </summary>
		public long tracelvl {
			get {
				return _tracelvl;
			}
			set {
				setFieldIfDifferent<long>(ref _tracelvl, value, dashboardlog.ColumnNames.TRACELVL);
			}
		}
		/// <summary>
		/// Gets or sets the Extrainfo1.
		/// </summary>
		public long extrainfo1 {
			get {
				return _extrainfo1;
			}
			set {
				setFieldIfDifferent<long>(ref _extrainfo1, value, dashboardlog.ColumnNames.EXTRAINFO1);
			}
		}
		/// <summary>
		/// Gets or sets the Extrainfo2.
		/// </summary>
		public long extrainfo2 {
			get {
				return _extrainfo2;
			}
			set {
				setFieldIfDifferent<long>(ref _extrainfo2, value, dashboardlog.ColumnNames.EXTRAINFO2);
			}
		}
		/// <summary>
		/// Gets or sets the Extrainfo3.
		/// </summary>
		public long extrainfo3 {
			get {
				return _extrainfo3;
			}
			set {
				setFieldIfDifferent<long>(ref _extrainfo3, value, dashboardlog.ColumnNames.EXTRAINFO3);
			}
		}
		/// <summary>
		/// Gets or sets the Flags.
		/// </summary>
		public long flags {
			get {
				return _flags;
			}
			set {
				setFieldIfDifferent<long>(ref _flags, value, dashboardlog.ColumnNames.FLAGS);
			}
		}
		/// <summary>
		/// The name of the table, as known by the database.
		/// </summary>
		public static string TableName {
			// Built lazily from the C# type name, so it yields dashboardlog. It matches the table
			// name literal given to TableDefinition only while the class keeps that name.
			get {
				if (_tableName == null) {
					_tableName = typeof(dashboardlog).Name;
				}
				return _tableName;
			}
		}
		#endregion // Properties

	/// <summary>
	/// Registers a delegate rather than mapping right away; the delegate runs whenever the builder
	/// or mapper invokes it. Each backing field is passed by ref, so the mapper can read or assign
	/// it directly, bypassing the property setters.
	/// </summary>
	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	{
		builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
		{
			// There are thirteen calls, one per column, in the same order as Columns.All and the
			// cols array in initTableDef. A new column needs a line here as well as a field, a
			// property, a Columns entry, a ColumnNames entry and a definition.
			objectMapper.MapColumn(ref this._dashboardlognum, dashboardlog.Columns.DASHBOARDLOGNUM);
			objectMapper.MapColumn(ref this._usernum, dashboardlog.Columns.USERNUM);
			objectMapper.MapColumn(ref this._registernum, dashboardlog.Columns.REGISTERNUM);
			objectMapper.MapColumn(ref this._logdate, dashboardlog.Columns.LOGDATE);
			objectMapper.MapColumn(ref this._dblogmessagetext, dashboardlog.Columns.DBLOGMESSAGETEXT);
			objectMapper.MapColumn(ref this._actionnum, dashboardlog.Columns.ACTIONNUM);
			objectMapper.MapColumn(ref this._subactionnum, dashboardlog.Columns.SUBACTIONNUM);
			objectMapper.MapColumn(ref this._severityflag, dashboardlog.Columns.SEVERITYFLAG);
			objectMapper.MapColumn(ref this._tracelvl, dashboardlog.Columns.TRACELVL);
			objectMapper.MapColumn(ref this._extrainfo1, dashboardlog.Columns.EXTRAINFO1);
			objectMapper.MapColumn(ref this._extrainfo2, dashboardlog.Columns.EXTRAINFO2);
			objectMapper.MapColumn(ref this._extrainfo3, dashboardlog.Columns.EXTRAINFO3);
			objectMapper.MapColumn(ref this._flags, dashboardlog.Columns.FLAGS);
		});
	}

	/// <summary>
	/// Only a key still equal to 0 is replaced, so a key the caller already assigned is kept. Once
	/// a nonzero key is stored, a second call does nothing.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName)
	{
		if (this.dashboardlognum == 0)
		{
			// The key comes from the legacy key generator for the named data source under
			// LegacyKeys.DashboardLogNum, not from the database, because the column is not an
			// identity.
			// Goes through the property setter rather than the field so the new key is recorded as
			// a changed field.
			this.dashboardlognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DashboardLogNum);
		}
	}

	/// <summary>
	/// Returns false for every instance, whatever its state.
	/// </summary>
	public override bool UseNonStandardKeyGeneration
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// Set by the static initializer when the class is first used. The Columns fields read it, and
	/// because reading a static field forces dashboardlog's type initialization first, they receive
	/// the built definition.
	/// </summary>
	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();

	/// <summary>
	/// Typed column objects, each created by name against _tableDef. All gathers the thirteen
	/// columns in schema order.
	/// </summary>
	public static class Columns
		{
			public static readonly IntegerColumn DASHBOARDLOGNUM = DatabaseColumn.Create<IntegerColumn>("dashboardlognum", _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
			public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
			public static readonly VarcharColumn DBLOGMESSAGETEXT = DatabaseColumn.Create<VarcharColumn>("dblogmessagetext", _tableDef);
			public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);
			public static readonly IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>("subactionnum", _tableDef);
			public static readonly IntegerColumn SEVERITYFLAG = DatabaseColumn.Create<IntegerColumn>("severityflag", _tableDef);
			public static readonly IntegerColumn TRACELVL = DatabaseColumn.Create<IntegerColumn>("tracelvl", _tableDef);
			public static readonly IntegerColumn EXTRAINFO1 = DatabaseColumn.Create<IntegerColumn>("extrainfo1", _tableDef);
			public static readonly IntegerColumn EXTRAINFO2 = DatabaseColumn.Create<IntegerColumn>("extrainfo2", _tableDef);
			public static readonly IntegerColumn EXTRAINFO3 = DatabaseColumn.Create<IntegerColumn>("extrainfo3", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				DASHBOARDLOGNUM,
				USERNUM,
				REGISTERNUM,
				LOGDATE,
				DBLOGMESSAGETEXT,
				ACTIONNUM,
				SUBACTIONNUM,
				SEVERITYFLAG,
				TRACELVL,
				EXTRAINFO1,
				EXTRAINFO2,
				EXTRAINFO3,
				FLAGS
			});
		}

		/// <summary>
		/// Compile-time string constants for the same thirteen column names; the property setters
		/// pass these.
		/// </summary>
		public static class ColumnNames
			{
				public const string DASHBOARDLOGNUM = "dashboardlognum";
				public const string USERNUM = "usernum";
				public const string REGISTERNUM = "registernum";
				public const string LOGDATE = "logdate";
				public const string DBLOGMESSAGETEXT = "dblogmessagetext";
				public const string ACTIONNUM = "actionnum";
				public const string SUBACTIONNUM = "subactionnum";
				public const string SEVERITYFLAG = "severityflag";
				public const string TRACELVL = "tracelvl";
				public const string EXTRAINFO1 = "extrainfo1";
				public const string EXTRAINFO2 = "extrainfo2";
				public const string EXTRAINFO3 = "extrainfo3";
				public const string FLAGS = "flags";
			}



	/// <summary>
	/// Builds the schema: thirteen column definitions, each tied to its backing field through
	/// Property, and then two indexes, all wrapped in one TableDefinition in DbSpace.Data. The
	/// static field initializer calls it once.
	/// </summary>
	internal static TableDefinition initTableDef()
	{
		ColumnDefinition c0 = new ColumnDefinition("dashboardlognum", DataType.Integer);
		// Property names the private backing field, not the public property, so renaming the field
		// means updating this string as well.
		c0.Property = "_dashboardlognum";
		// This is the only column here with IsPrimary set and the only one with a nonzero
		// MaxNumKey.
		c0.IsPrimary = true;
		c0.IsIdentity = false;
		c0.MaxNumKey = 889;

		ColumnDefinition c1 = new ColumnDefinition("usernum", DataType.Integer);
		c1.Property = "_usernum";
		c1.IsPrimary = false;
		c1.IsIdentity = false;
		c1.MaxNumKey = 0;

		ColumnDefinition c2 = new ColumnDefinition("registernum", DataType.Integer);
		c2.Property = "_registernum";
		c2.IsPrimary = false;
		c2.IsIdentity = false;
		c2.MaxNumKey = 0;

		ColumnDefinition c3 = new ColumnDefinition("logdate", DataType.DateTime);
		c3.Property = "_logdate";
		c3.IsPrimary = false;
		c3.IsIdentity = false;
		c3.MaxNumKey = 0;

		// Passes 64000 as a third argument, which no other column in this table does.
		ColumnDefinition c4 = new ColumnDefinition("dblogmessagetext", DataType.Varchar, 64000);
		c4.Property = "_dblogmessagetext";
		c4.IsPrimary = false;
		c4.IsIdentity = false;
		c4.MaxNumKey = 0;

		ColumnDefinition c5 = new ColumnDefinition("actionnum", DataType.Integer);
		c5.Property = "_actionnum";
		c5.IsPrimary = false;
		c5.IsIdentity = false;
		c5.MaxNumKey = 0;

		ColumnDefinition c6 = new ColumnDefinition("subactionnum", DataType.Integer);
		c6.Property = "_subactionnum";
		c6.IsPrimary = false;
		c6.IsIdentity = false;
		c6.MaxNumKey = 0;

		ColumnDefinition c7 = new ColumnDefinition("severityflag", DataType.Integer);
		c7.Property = "_severityflag";
		c7.IsPrimary = false;
		c7.IsIdentity = false;
		c7.MaxNumKey = 0;

		ColumnDefinition c8 = new ColumnDefinition("tracelvl", DataType.Integer);
		c8.Property = "_tracelvl";
		c8.IsPrimary = false;
		c8.IsIdentity = false;
		c8.MaxNumKey = 0;

		ColumnDefinition c9 = new ColumnDefinition("extrainfo1", DataType.Integer);
		c9.Property = "_extrainfo1";
		c9.IsPrimary = false;
		c9.IsIdentity = false;
		c9.MaxNumKey = 0;

		ColumnDefinition c10 = new ColumnDefinition("extrainfo2", DataType.Integer);
		c10.Property = "_extrainfo2";
		c10.IsPrimary = false;
		c10.IsIdentity = false;
		c10.MaxNumKey = 0;

		ColumnDefinition c11 = new ColumnDefinition("extrainfo3", DataType.Integer);
		c11.Property = "_extrainfo3";
		c11.IsPrimary = false;
		c11.IsIdentity = false;
		c11.MaxNumKey = 0;

		ColumnDefinition c12 = new ColumnDefinition("flags", DataType.Integer);
		c12.Property = "_flags";
		c12.IsPrimary = false;
		c12.IsIdentity = false;
		c12.MaxNumKey = 0;

		// Array positions matter, because the index definitions below pick columns by these
		// positions. Reordering the array would change which columns they cover.
		ColumnDefinition[] cols = new ColumnDefinition[13];
		cols[0] = c0;
		cols[1] = c1;
		cols[2] = c2;
		cols[3] = c3;
		cols[4] = c4;
		cols[5] = c5;
		cols[6] = c6;
		cols[7] = c7;
		cols[8] = c8;
		cols[9] = c9;
		cols[10] = c10;
		cols[11] = c11;
		cols[12] = c12;

		// Unique index on the primary key column alone.
		IndexDefinition i0 = new IndexDefinition("dashboardlog1", new ColumnDefinition[] { cols[0] }, DbSpace.Data);
		i0.IsUnique = true;

		// Composite index with extrainfo1 (cols[9]) first and logdate (cols[3]) second, without
		// the IsUnique setting.
		IndexDefinition i1 = new IndexDefinition("dashboardlog2", new ColumnDefinition[] {cols[9], cols[3] }, DbSpace.Data);

		IndexDefinition[] indexes = new IndexDefinition[2];
		indexes[0] = i0;
		indexes[1] = i1;

		// The literal table name here and the type name behind TableName must stay equal for both
		// to refer to the same table.
		return new TableDefinition("dashboardlog", cols, indexes, DbSpace.Data, typeof(dashboardlog), "dranerel");

	}
}
}
