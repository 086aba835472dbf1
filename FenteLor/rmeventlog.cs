/*
 * Maps a row of rmeventlog onto a DataObject: an eventid plus the objectid, classid, event type,
 * date, user name, transaction id and description it records. initTableDef builds the one static
 * TableDefinition when the type initializes, and the Columns handles, GetTableDefinition and the
 * by-reference mapping in InitializeColumns all share it. Setters pass the field, the new value
 * and the column name to setFieldIfDifferent. Nothing in this class produces eventid, since key
 * generation is marked non-standard.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// A WorkView event logged against an object.
	/// </summary>
	[System.Serializable()]
	public sealed class rmeventlog : DataObject
	{
		private long _eventid;
		private long _objectid;
		private long _classid;
		private long _eventtype;
		/// <summary>
		/// The date and string fields start at the shared FenteLor.Common.Default values, while the
		/// long fields start at 0.
		/// </summary>
		private DateTime _eventdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private string _username = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _transactionid;
		private string _eventdescription = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private static string _tableName;
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			/// <summary>
			/// Reading _tableDef here runs rmeventlog's static initializers first, so every handle
			/// is built against the finished definition.
			/// </summary>
			public static readonly IntegerColumn EVENTID = DatabaseColumn.Create<IntegerColumn>("eventid", _tableDef);
			public static readonly IntegerColumn OBJECTID = DatabaseColumn.Create<IntegerColumn>("objectid", _tableDef);
			public static readonly IntegerColumn CLASSID = DatabaseColumn.Create<IntegerColumn>("classid", _tableDef);
			public static readonly IntegerColumn EVENTTYPE = DatabaseColumn.Create<IntegerColumn>("eventtype", _tableDef);
			public static readonly DateTimeColumn EVENTDATE = DatabaseColumn.Create<DateTimeColumn>("eventdate", _tableDef);
			/// <summary>
			/// username and eventdescription use CharColumn to match their DataType.Char
			/// definitions, which are limited to 75 and 255 characters.
			/// </summary>
			public static readonly CharColumn USERNAME = DatabaseColumn.Create<CharColumn>("username", _tableDef);
			public static readonly IntegerColumn TRANSACTIONID = DatabaseColumn.Create<IntegerColumn>("transactionid", _tableDef);
			public static readonly CharColumn EVENTDESCRIPTION = DatabaseColumn.Create<CharColumn>("eventdescription", _tableDef);
			/// <summary>
			/// All must keep the same column order as the array in initTableDef; update both
			/// together.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EVENTID, OBJECTID, CLASSID, EVENTTYPE, EVENTDATE, USERNAME, TRANSACTIONID, EVENTDESCRIPTION });
		}

		public static class ColumnNames
		{
			public const string EVENTID = "eventid";
			public const string OBJECTID = "objectid";
			public const string CLASSID = "classid";
			public const string EVENTTYPE = "eventtype";
			public const string EVENTDATE = "eventdate";
			public const string USERNAME = "username";
			public const string TRANSACTIONID = "transactionid";
			public const string EVENTDESCRIPTION = "eventdescription";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	public long eventid {
		get { return _eventid; }
		set { setFieldIfDifferent<long>(ref _eventid, value, "eventid"); }
	}
	public long objectid {
		get { return _objectid; }
		set { setFieldIfDifferent<long>(ref _objectid, value, "objectid"); }
	}
	public long classid {
		get { return _classid; }
		set { setFieldIfDifferent<long>(ref _classid, value, "classid"); }
	}
	public long eventtype {
		get { return _eventtype; }
		set { setFieldIfDifferent<long>(ref _eventtype, value, "eventtype"); }
	}
	public DateTime eventdate {
		get { return _eventdate; }
		set { setFieldIfDifferent<DateTime>(ref _eventdate, value, "eventdate"); }
	}
	public string username {
		get { return _username; }
		set { setFieldIfDifferent<string>(ref _username, value, "username"); }
	}
	public long transactionid {
		get { return _transactionid; }
		set { setFieldIfDifferent<long>(ref _transactionid, value, "transactionid"); }
	}
	public string eventdescription {
		get { return _eventdescription; }
		set { setFieldIfDifferent<string>(ref _eventdescription, value, "eventdescription"); }
	}

	/// <summary>
	/// Computed on the first read and then cached; typeof(rmeventlog).Name gives "rmeventlog", the
	/// same text initTableDef passes as the table name.
	/// </summary>
	public static string TableName {
		get { if (_tableName  == null) {_tableName = typeof(rmeventlog).Name; } return _tableName; }
	}

	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		// Each field is passed by ref, so any value the mapper stores lands in the field directly
		// and skips setFieldIfDifferent.
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _eventid, Columns.EVENTID);
			objectMapper.MapColumn(ref _objectid, Columns.OBJECTID);
			objectMapper.MapColumn(ref _classid, Columns.CLASSID);
			objectMapper.MapColumn(ref _eventtype, Columns.EVENTTYPE);
			objectMapper.MapColumn(ref _eventdate, Columns.EVENTDATE);
			objectMapper.MapColumn(ref _username, Columns.USERNAME);
			objectMapper.MapColumn(ref _transactionid, Columns.TRANSACTIONID);
			objectMapper.MapColumn(ref _eventdescription, Columns.EVENTDESCRIPTION);
		});
	}

	/// <summary>
	/// Empty: keys of this table come from its rmkey counter (non-standard key generation).
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName) {
	}

	/// <summary>
	/// Together with IsIdentity false and MaxNumKey 0 on every column, nothing here or in
	/// SetMaxnumKey assigns eventid.
	/// </summary>
	public override bool UseNonStandardKeyGeneration {
		get { return true; }
	}

	internal static TableDefinition initTableDef() {
		// The declared length 8 has to equal the number of initializers below, or the array will
		// not compile.
		var columns = new ColumnDefinition[8] {
				new ColumnDefinition("eventid",DataType.Integer) {Property = "_eventid", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("objectid",DataType.Integer) {Property = "_objectid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("classid",DataType.Integer) {Property = "_classid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("eventtype",DataType.Integer) {Property = "_eventtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("eventdate",DataType.DateTime) {Property = "_eventdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("username",DataType.Char,75) {Property = "_username", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("transactionid",DataType.Integer) {Property = "_transactionid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("eventdescription",DataType.Char,255) {Property = "_eventdescription", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		// No index is declared, not even on the primary key eventid, and DbSpace.None is passed
		// where the indexed tables pass DbSpace.Data.
		return new TableDefinition("rmeventlog", columns, new IndexDefinition[0], DbSpace.None, typeof(rmeventlog), "dranerel");
	}

	public rmeventlog() {
	}
  }
}
