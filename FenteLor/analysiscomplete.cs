/*
 * Maps rows of the analysiscomplete table: three integer ids (chtnum, analystnum, reanalystnum),
 * four DateTime fields that start at the shared Common.Default value, and mrcontrolsys. It follows
 * the same metadata pattern as the other two tables, with one difference: no column is marked
 * primary. As a result SetMaxnumKey does nothing, and every value, chtnum included, comes from the
 * caller or the database. One index, analysiscomplete1, is declared on chtnum alone.
 */
#pragma warning disable CS0108, CA1810
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
[Serializable]
public sealed class analysiscomplete : DataObject
{
	#region Properties

	/// <summary>
	/// Not a primary key here, and the index declared on it sets no IsUnique, unlike the indexes of
	/// admittype.
	/// </summary>
	private long _chtnum = 0;
	public long chtnum
	{
		get { return _chtnum; }
		set { setFieldIfDifferent<long>(ref _chtnum, value, "chtnum"); }
	}
	/// <summary>
	/// Each DateTime field starts at the shared Common.Default date value, so a row whose date was
	/// never set holds that constant.
	/// </summary>
	private DateTime _availablephys = Common.Default.ONBASE_DEFAULT_DATETIME;
	public DateTime availablephys
	{
		get { return _availablephys; }
		set { setFieldIfDifferent<DateTime>(ref _availablephys, value, "availablephys"); }
	}
	private long _analystnum = 0;
	public long analystnum
	{
		get { return _analystnum; }
		set { setFieldIfDifferent<long>(ref _analystnum, value, "analystnum"); }
	}
	private DateTime _dateanalyzed = Common.Default.ONBASE_DEFAULT_DATETIME;
	public DateTime dateanalyzed
	{
		get { return _dateanalyzed; }
		set { setFieldIfDifferent<DateTime>(ref _dateanalyzed, value, "dateanalyzed"); }
	}
	private DateTime _dateadded = Common.Default.ONBASE_DEFAULT_DATETIME;
	public DateTime dateadded
	{
		get { return _dateadded; }
		set { setFieldIfDifferent<DateTime>(ref _dateadded, value, "dateadded"); }
	}
	/// <summary>
	/// reanalystnum and datereanalyzed form a second pair alongside analystnum and dateanalyzed,
	/// and nothing in this class ties their values together.
	/// </summary>
	private long _reanalystnum = 0;
	public long reanalystnum
	{
		get { return _reanalystnum; }
		set { setFieldIfDifferent<long>(ref _reanalystnum, value, "reanalystnum"); }
	}
	private DateTime _datereanalyzed = Common.Default.ONBASE_DEFAULT_DATETIME;
	public DateTime datereanalyzed
	{
		get { return _datereanalyzed; }
		set { setFieldIfDifferent<DateTime>(ref _datereanalyzed, value, "datereanalyzed"); }
	}
	private long _mrcontrolsys = 0;
	public long mrcontrolsys
	{
		get { return _mrcontrolsys; }
		set { setFieldIfDifferent<long>(ref _mrcontrolsys, value, "mrcontrolsys"); }
	}
	#endregion

	#region Metadata

	/// <summary>
	/// Set once by initTableDef when the class's static fields initialize; Columns reads it from
	/// its own initializers.
	/// </summary>
	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();

	/// <summary>
	/// Lazily set to the class name analysiscomplete, the same string given to TableDefinition.
	/// </summary>
	private static string _tableName = null;
	public static string TableName
	{
		get
		{
			if (_tableName == null)
				_tableName = typeof(analysiscomplete).Name;

			return _tableName;
		}
	}

	protected internal override TableDefinition GetTableDefinition()
	{
		return _tableDef;
	}

	public static class ColumnNames
	{
		public const string CHTNUM = "chtnum";
		public const string AVAILABLEPHYS = "availablephys";
		public const string ANALYSTNUM = "analystnum";
		public const string DATEANALYZED = "dateanalyzed";
		public const string DATEADDED = "dateadded";
		public const string REANALYSTNUM = "reanalystnum";
		public const string DATEREANALYZED = "datereanalyzed";
		public const string MRCONTROLSYS = "mrcontrolsys";
	}

	/// <summary>
	/// Integer fields get IntegerColumn and date fields get DateTimeColumn, matching
	/// DataType.Integer and DataType.DateTime in initTableDef, and All lists the eight in field
	/// order.
	/// </summary>
	public static class Columns
	{
		public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CHTNUM, _tableDef);
		public static readonly DateTimeColumn AVAILABLEPHYS = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.AVAILABLEPHYS, _tableDef);
		public static readonly IntegerColumn ANALYSTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ANALYSTNUM, _tableDef);
		public static readonly DateTimeColumn DATEANALYZED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATEANALYZED, _tableDef);
		public static readonly DateTimeColumn DATEADDED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATEADDED, _tableDef);
		public static readonly IntegerColumn REANALYSTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REANALYSTNUM, _tableDef);
		public static readonly DateTimeColumn DATEREANALYZED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATEREANALYZED, _tableDef);
		public static readonly IntegerColumn MRCONTROLSYS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MRCONTROLSYS, _tableDef);
		public static readonly AllColumns All = DatabaseColumn.Create(new List<DatabaseColumn> { CHTNUM, AVAILABLEPHYS, ANALYSTNUM, DATEANALYZED, DATEADDED, REANALYSTNUM, DATEREANALYZED, MRCONTROLSYS });
	}

	/// <summary>
	/// Binds each field by ref to its column, and the four DateTime fields are mapped the same way
	/// as the integers.
	/// </summary>
	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	{
		builder.SetMapAction(objectMapper =>
		{
			objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);
			objectMapper.MapColumn(ref _availablephys, Columns.AVAILABLEPHYS);
			objectMapper.MapColumn(ref _analystnum, Columns.ANALYSTNUM);
			objectMapper.MapColumn(ref _dateanalyzed, Columns.DATEANALYZED);
			objectMapper.MapColumn(ref _dateadded, Columns.DATEADDED);
			objectMapper.MapColumn(ref _reanalystnum, Columns.REANALYSTNUM);
			objectMapper.MapColumn(ref _datereanalyzed, Columns.DATEREANALYZED);
			objectMapper.MapColumn(ref _mrcontrolsys, Columns.MRCONTROLSYS);
		});
	}
	#endregion

	#region MaxNumKeys
	/// <summary>
	/// Does nothing, since no column of this table is primary: every ColumnDefinition in
	/// initTableDef sets IsPrimary false and MaxNumKey 0.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName)
	{
	}
	public override bool UseNonStandardKeyGeneration
	{
		get { return false; } // return true if table uses a special index to generate the primary key values
	}
	#endregion

	/// <summary>
	/// All eight columns are non-primary with MaxNumKey 0, so the table has no generated key. The
	/// only index covers chtnum.
	/// </summary>
	internal static TableDefinition initTableDef()
	{
		var colChtnum = new ColumnDefinition("chtnum", DataType.Integer) { Property = "_chtnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		var colAvailablephys = new ColumnDefinition("availablephys", DataType.DateTime) { Property = "_availablephys", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		var colAnalystnum = new ColumnDefinition("analystnum", DataType.Integer) { Property = "_analystnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		var colDateanalyzed = new ColumnDefinition("dateanalyzed", DataType.DateTime) { Property = "_dateanalyzed", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		var colDateadded = new ColumnDefinition("dateadded", DataType.DateTime) { Property = "_dateadded", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		var colReanalystnum = new ColumnDefinition("reanalystnum", DataType.Integer) { Property = "_reanalystnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		var colDatereanalyzed = new ColumnDefinition("datereanalyzed", DataType.DateTime) { Property = "_datereanalyzed", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		var colMrcontrolsys = new ColumnDefinition("mrcontrolsys", DataType.Integer) { Property = "_mrcontrolsys", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		var cols = new ColumnDefinition[]
		{
			colChtnum,
			colAvailablephys,
			colAnalystnum,
			colDateanalyzed,
			colDateadded,
			colReanalystnum,
			colDatereanalyzed,
			colMrcontrolsys
		};
		var inds = new IndexDefinition[]
		{
			new IndexDefinition("analysiscomplete1", new ColumnDefinition[] {colChtnum}, DbSpace.DranerelData)
		};

		// Table and index both live in DranerelData, under the "dranerel" owner used by the other tables
		// here.
		return new TableDefinition("analysiscomplete", cols, inds, DbSpace.DranerelData, typeof(analysiscomplete), "dranerel");
	}
}

}
