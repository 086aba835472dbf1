/*
 * Holds one row of the admitchtaccrules table as a DataObject with eight long fields, each behind
 * a property whose setter hands the field, the new value and the column name to the inherited
 * setFieldIfDifferent. A static TableDefinition, built once by initTableDef, describes the
 * columns, the backing fields and the integer key admittyperulenum. The nested Columns class
 * builds typed column objects from that definition, and InitializeColumns binds those objects to
 * the fields by reference. SetMaxnumKey fills in the key from KeyGenerator only while it is still
 * zero.
 */
#pragma warning disable CS0108, CA1810
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
[Serializable]
public sealed class admitchtaccrules : DataObject
{
	#region Properties

	/// <summary>
	/// The primary key; zero means no key has been assigned yet, and SetMaxnumKey relies on that to
	/// decide whether to generate one.
	/// </summary>
	private long _admittyperulenum = 0;
	public long admittyperulenum
	{
		get { return _admittyperulenum; }
		// The column name is passed as a plain string that must match ColumnNames.ADMITTYPERULENUM
		// and the name in initTableDef, and nothing keeps the three in step but hand editing.
		set { setFieldIfDifferent<long>(ref _admittyperulenum, value, "admittyperulenum"); }
	}
	private long _admittypenum = 0;
	public long admittypenum
	{
		get { return _admittypenum; }
		set { setFieldIfDifferent<long>(ref _admittypenum, value, "admittypenum"); }
	}
	private long _facilitynum = 0;
	public long facilitynum
	{
		get { return _facilitynum; }
		set { setFieldIfDifferent<long>(ref _facilitynum, value, "facilitynum"); }
	}
	private long _preadmitaccdays = 0;
	public long preadmitaccdays
	{
		get { return _preadmitaccdays; }
		set { setFieldIfDifferent<long>(ref _preadmitaccdays, value, "preadmitaccdays"); }
	}
	/// <summary>
	/// Though named like a date, this is a long stored in an Integer column, not a DateTime like
	/// the date fields of analysiscomplete.
	/// </summary>
	private long _episodetermdate = 0;
	public long episodetermdate
	{
		get { return _episodetermdate; }
		set { setFieldIfDifferent<long>(ref _episodetermdate, value, "episodetermdate"); }
	}
	private long _postaccessdays = 0;
	public long postaccessdays
	{
		get { return _postaccessdays; }
		set { setFieldIfDifferent<long>(ref _postaccessdays, value, "postaccessdays"); }
	}
	private long _autoreleaseinfo = 0;
	public long autoreleaseinfo
	{
		get { return _autoreleaseinfo; }
		set { setFieldIfDifferent<long>(ref _autoreleaseinfo, value, "autoreleaseinfo"); }
	}
	private long _chtgroupnum = 0;
	public long chtgroupnum
	{
		get { return _chtgroupnum; }
		set { setFieldIfDifferent<long>(ref _chtgroupnum, value, "chtgroupnum"); }
	}
	#endregion

	#region Metadata

	/// <summary>
	/// Columns reads this field from its own static initializers, and that access makes the runtime
	/// initialize this class first, so the typed columns never see it unset.
	/// </summary>
	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();

	private static string _tableName = null;
	/// <summary>
	/// Computed lazily from the type name, which gives admitchtaccrules, the same string
	/// initTableDef passes as the table name.
	/// </summary>
	public static string TableName
	{
		get
		{
			if (_tableName == null)
				_tableName = typeof(admitchtaccrules).Name;

			return _tableName;
		}
	}

	protected internal override TableDefinition GetTableDefinition()
	{
		return _tableDef;
	}

	public static class ColumnNames
	{
		public const string ADMITTYPERULENUM = "admittyperulenum";
		public const string ADMITTYPENUM = "admittypenum";
		public const string FACILITYNUM = "facilitynum";
		public const string PREADMITACCDAYS = "preadmitaccdays";
		public const string EPISODETERMDATE = "episodetermdate";
		public const string POSTACCESSDAYS = "postaccessdays";
		public const string AUTORELEASEINFO = "autoreleaseinfo";
		public const string CHTGROUPNUM = "chtgroupnum";
	}

	/// <summary>
	/// Each typed column is created from its name constant against _tableDef, and All gathers the
	/// eight in the same order as the fields and the cols array.
	/// </summary>
	public static class Columns
	{
		public static readonly IntegerColumn ADMITTYPERULENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ADMITTYPERULENUM, _tableDef);
		public static readonly IntegerColumn ADMITTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ADMITTYPENUM, _tableDef);
		public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FACILITYNUM, _tableDef);
		public static readonly IntegerColumn PREADMITACCDAYS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PREADMITACCDAYS, _tableDef);
		public static readonly IntegerColumn EPISODETERMDATE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPISODETERMDATE, _tableDef);
		public static readonly IntegerColumn POSTACCESSDAYS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.POSTACCESSDAYS, _tableDef);
		public static readonly IntegerColumn AUTORELEASEINFO = DatabaseColumn.Create<IntegerColumn>(ColumnNames.AUTORELEASEINFO, _tableDef);
		public static readonly IntegerColumn CHTGROUPNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CHTGROUPNUM, _tableDef);
		public static readonly AllColumns All = DatabaseColumn.Create(new List<DatabaseColumn> { ADMITTYPERULENUM, ADMITTYPENUM, FACILITYNUM, PREADMITACCDAYS, EPISODETERMDATE, POSTACCESSDAYS, AUTORELEASEINFO, CHTGROUPNUM });
	}

	/// <summary>
	/// MapColumn takes each backing field by ref, so the mapper works on the fields themselves and
	/// not through the property setters.
	/// </summary>
	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	{
		builder.SetMapAction(objectMapper =>
		{
			objectMapper.MapColumn(ref _admittyperulenum, Columns.ADMITTYPERULENUM);
			objectMapper.MapColumn(ref _admittypenum, Columns.ADMITTYPENUM);
			objectMapper.MapColumn(ref _facilitynum, Columns.FACILITYNUM);
			objectMapper.MapColumn(ref _preadmitaccdays, Columns.PREADMITACCDAYS);
			objectMapper.MapColumn(ref _episodetermdate, Columns.EPISODETERMDATE);
			objectMapper.MapColumn(ref _postaccessdays, Columns.POSTACCESSDAYS);
			objectMapper.MapColumn(ref _autoreleaseinfo, Columns.AUTORELEASEINFO);
			objectMapper.MapColumn(ref _chtgroupnum, Columns.CHTGROUPNUM);
		});
	}
	#endregion

	#region MaxNumKeys
	/// <summary>
	/// Generates a key only for a row that has none: while the value is zero,
	/// KeyGenerator.GenerateLegacyKey supplies one for the given data source under
	/// LegacyKeys.AdmitTypeRuleNum, and the assignment goes through the property setter. A second
	/// call, or a row loaded with a nonzero key, leaves the value unchanged.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName)
	{
		if (this.admittyperulenum == 0)  //only set the key if we don't have one already
		{
			this.admittyperulenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AdmitTypeRuleNum);
		}
	}
	public override bool UseNonStandardKeyGeneration
	{
		get { return false; } // return true if table uses a special index to generate the primary key values
	}
	#endregion

	/// <summary>
	/// Describes eight Integer columns, where Property names the private backing field rather than
	/// the public property. Only admittyperulenum is primary and carries a nonzero MaxNumKey, 185.
	/// No indexes are declared, and the table goes to DbSpace.DranerelData under owner dranerel.
	/// </summary>
	internal static TableDefinition initTableDef()
	{
		var colAdmittyperulenum = new ColumnDefinition("admittyperulenum", DataType.Integer) { Property = "_admittyperulenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 185 };
		var colAdmittypenum = new ColumnDefinition("admittypenum", DataType.Integer) { Property = "_admittypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		var colFacilitynum = new ColumnDefinition("facilitynum", DataType.Integer) { Property = "_facilitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		var colPreadmitaccdays = new ColumnDefinition("preadmitaccdays", DataType.Integer) { Property = "_preadmitaccdays", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		var colEpisodetermdate = new ColumnDefinition("episodetermdate", DataType.Integer) { Property = "_episodetermdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		var colPostaccessdays = new ColumnDefinition("postaccessdays", DataType.Integer) { Property = "_postaccessdays", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		var colAutoreleaseinfo = new ColumnDefinition("autoreleaseinfo", DataType.Integer) { Property = "_autoreleaseinfo", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		var colChtgroupnum = new ColumnDefinition("chtgroupnum", DataType.Integer) { Property = "_chtgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		var cols = new ColumnDefinition[]
		{
			colAdmittyperulenum,
			colAdmittypenum,
			colFacilitynum,
			colPreadmitaccdays,
			colEpisodetermdate,
			colPostaccessdays,
			colAutoreleaseinfo,
			colChtgroupnum
		};
		var inds = new IndexDefinition[]
		{
		};

		return new TableDefinition("admitchtaccrules", cols, inds, DbSpace.DranerelData, typeof(admitchtaccrules), "dranerel");
	}
}

}
