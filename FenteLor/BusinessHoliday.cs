/*
 * Maps one row of the businessholiday table to an object. Columns and ColumnNames expose typed
 * column handles and their string names. Each property keeps a backing field, InitializeColumns
 * binds those fields to the columns, and initTableDef builds the table schema once per type.
 * Property setters pass through setFieldIfDifferent with the matching ColumnNames string. No
 * column is primary and SetMaxnumKey assigns nothing, so wcalnum, the only indexed column, is
 * never filled in by this class.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;

namespace FenteLor {
[Serializable]
public sealed class businessholiday : DataObject {
	public static class Columns {
		/// <summary>
		/// Every handle reads _tableDef, so these fields need the outer type's static initializer
		/// to have run first. initTableDef must therefore never touch Columns, or these handles
		/// would be created while _tableDef is still null.
		/// </summary>
		public static readonly IntegerColumn WCALNUM = DatabaseColumn.Create<IntegerColumn>("wcalnum", _tableDef);
		public static readonly CharColumn HOLIDAYNAME = DatabaseColumn.Create<CharColumn>("holidayname", _tableDef);
		public static readonly DateTimeColumn STARTDATE = DatabaseColumn.Create<DateTimeColumn>("startdate", _tableDef);
		public static readonly IntegerColumn WSTARTTIME = DatabaseColumn.Create<IntegerColumn>("wstarttime", _tableDef);
		public static readonly DateTimeColumn ENDDATE = DatabaseColumn.Create<DateTimeColumn>("enddate", _tableDef);
		public static readonly IntegerColumn WENDTIME = DatabaseColumn.Create<IntegerColumn>("wendtime", _tableDef);
		public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
		/// <summary>
		/// All lists the seven handles in the same order as initTableDef's columns and the map
		/// action below.
		/// </summary>
		public static readonly AllColumns All = DatabaseColumn.Create(WCALNUM, HOLIDAYNAME, STARTDATE, WSTARTTIME, ENDDATE, WENDTIME, FLAGS);
	}
	public static class ColumnNames {
		public const string WCALNUM = "wcalnum";
		public const string HOLIDAYNAME = "holidayname";
		public const string STARTDATE = "startdate";
		public const string WSTARTTIME = "wstarttime";
		public const string ENDDATE = "enddate";
		public const string WENDTIME = "wendtime";
		public const string FLAGS = "flags";
	}

	protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

	long _wcalnum = 0;
	public long wcalnum { 
		get { return _wcalnum; }
		set { setFieldIfDifferent(ref _wcalnum, value, ColumnNames.WCALNUM); }
	}

	/// <summary>
	/// Non-numeric fields start from shared Default values rather than null, so an unsaved record
	/// carries those defaults.
	/// </summary>
	string _holidayname = Default.ONBASE_DEFAULT_STRING;
	public string holidayname { 
		get { return _holidayname; }
		set { setFieldIfDifferent(ref _holidayname, value, ColumnNames.HOLIDAYNAME); }
	}

	DateTime _startdate = Default.ONBASE_DEFAULT_DATETIME;
	public DateTime startdate { 
		get { return _startdate; }
		set { setFieldIfDifferent(ref _startdate, value, ColumnNames.STARTDATE); }
	}

	long _wstarttime = 0;
	public long wstarttime { 
		get { return _wstarttime; }
		set { setFieldIfDifferent(ref _wstarttime, value, ColumnNames.WSTARTTIME); }
	}

	DateTime _enddate = Default.ONBASE_DEFAULT_DATETIME;
	public DateTime enddate { 
		get { return _enddate; }
		set { setFieldIfDifferent(ref _enddate, value, ColumnNames.ENDDATE); }
	}

	long _wendtime = 0;
	public long wendtime { 
		get { return _wendtime; }
		set { setFieldIfDifferent(ref _wendtime, value, ColumnNames.WENDTIME); }
	}

	long _flags = 0;
	public long flags { 
		get { return _flags; }
		set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
	}

	static string _tableName;
	public static string TableName {
		// Lazily caches the class name, which is "businessholiday" and matches the table name
		// given to TableDefinition; renaming the class would change this value.
		get { return _tableName != null ? _tableName : (_tableName = typeof(businessholiday).Name); }
	}

	[NonSerialized]
	static TableDefinition _tableDef = initTableDef();
	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	{
		// The lambda captures this instance and passes each backing field by reference. A column
		// added to the schema needs a line here as well as entries in Columns, ColumnNames, a
		// property and initTableDef.
		builder.SetMapAction((IDataObjectMapper objectMapper) => 
		{
			objectMapper.MapColumn(ref _wcalnum, Columns.WCALNUM);
			objectMapper.MapColumn(ref _holidayname, Columns.HOLIDAYNAME);
			objectMapper.MapColumn(ref _startdate, Columns.STARTDATE);
			objectMapper.MapColumn(ref _wstarttime, Columns.WSTARTTIME);
			objectMapper.MapColumn(ref _enddate, Columns.ENDDATE);
			objectMapper.MapColumn(ref _wendtime, Columns.WENDTIME);
			objectMapper.MapColumn(ref _flags, Columns.FLAGS);
		});
	}

	/// <summary>
	/// Generates no key: no column in initTableDef is primary and every MaxNumKey is zero.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName)
	{ }

	public override bool UseNonStandardKeyGeneration
	{
		get { return false; }
	}

	internal static TableDefinition initTableDef()
	{
		// Property holds the backing field's name as a plain string, which the compiler does not
		// check, so it must be kept in step by hand when a field is renamed. holidayname is capped
		// at 60 characters.
		ColumnDefinition[] columns = new ColumnDefinition[]
		{
			new ColumnDefinition("wcalnum", DataType.Integer) { Property = "_wcalnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("holidayname", DataType.VarChar, 60L) { Property = "_holidayname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("startdate", DataType.DateTime) { Property = "_startdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("wstarttime", DataType.Integer) { Property = "_wstarttime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("enddate", DataType.DateTime) { Property = "_enddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("wendtime", DataType.Integer) { Property = "_wendtime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		};
		// columns[0] is wcalnum, so the index depends on array position, and reordering the
		// columns would move it to another column. IsUnique is left unset here.
		IndexDefinition[] indexes = new IndexDefinition[]
		{
			new IndexDefinition("businessholiday1", new ColumnDefinition[] { columns[0] }, DbSpace.Index),
		};
		return new TableDefinition("businessholiday", columns, indexes, DbSpace.Index, typeof(businessholiday), "dranerel");
	}
}
}
