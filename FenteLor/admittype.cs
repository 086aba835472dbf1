/*
 * Maps rows of the admittype table: an integer key admittypenum, two names held as strings, and a
 * flags integer. It follows the same metadata pattern as the other tables here: a static
 * TableDefinition from initTableDef, typed Columns built from it, and a map action that binds the
 * fields by ref. Here the definition adds three unique indexes, and SetMaxnumKey fills
 * admittypenum from LegacyKeys.AdmitTypeNum while it is zero.
 */
#pragma warning disable CS0108, CA1810
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
[Serializable]
public sealed class admittype : DataObject
{
	#region Properties

	private long _admittypenum = 0;
	public long admittypenum
	{
		get { return _admittypenum; }
		set { setFieldIfDifferent<long>(ref _admittypenum, value, "admittypenum"); }
	}
	/// <summary>
	/// Starts at the shared Common.Default string rather than null, and initTableDef gives this
	/// column the Char type with length 30.
	/// </summary>
	private string _admittypename = Common.Default.ONBASE_DEFAULT_STRING;
	public string admittypename
	{
		get { return _admittypename; }
		set { setFieldIfDifferent<string>(ref _admittypename, value, "admittypename"); }
	}
	/// <summary>
	/// Stored and mapped as a plain integer; this class reads no individual bits from it.
	/// </summary>
	private long _flags = 0;
	public long flags
	{
		get { return _flags; }
		set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
	}
	private string _admittypenamehl7 = Common.Default.ONBASE_DEFAULT_STRING;
	public string admittypenamehl7
	{
		get { return _admittypenamehl7; }
		set { setFieldIfDifferent<string>(ref _admittypenamehl7, value, "admittypenamehl7"); }
	}
	#endregion

	#region Metadata

	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();

	private static string _tableName = null;
	public static string TableName
	{
		get
		{
			if (_tableName == null)
				_tableName = typeof(admittype).Name;

			return _tableName;
		}
	}

	protected internal override TableDefinition GetTableDefinition()
	{
		return _tableDef;
	}

	public static class ColumnNames
	{
		public const string ADMITTYPENUM = "admittypenum";
		public const string ADMITTYPENAME = "admittypename";
		public const string FLAGS = "flags";
		public const string ADMITTYPENAMEHL7 = "admittypenamehl7";
	}

	public static class Columns
	{
		public static readonly IntegerColumn ADMITTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ADMITTYPENUM, _tableDef);
		/// <summary>
		/// The two name columns are CharColumn and the others IntegerColumn, following the DataType
		/// each column gets in initTableDef.
		/// </summary>
		public static readonly CharColumn ADMITTYPENAME = DatabaseColumn.Create<CharColumn>(ColumnNames.ADMITTYPENAME, _tableDef);
		public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
		public static readonly CharColumn ADMITTYPENAMEHL7 = DatabaseColumn.Create<CharColumn>(ColumnNames.ADMITTYPENAMEHL7, _tableDef);
		public static readonly AllColumns All = DatabaseColumn.Create(new List<DatabaseColumn> { ADMITTYPENUM, ADMITTYPENAME, FLAGS, ADMITTYPENAMEHL7 });
	}

	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	{
		builder.SetMapAction(objectMapper =>
		{
			objectMapper.MapColumn(ref _admittypenum, Columns.ADMITTYPENUM);
			objectMapper.MapColumn(ref _admittypename, Columns.ADMITTYPENAME);
			objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			objectMapper.MapColumn(ref _admittypenamehl7, Columns.ADMITTYPENAMEHL7);
		});
	}
	#endregion

	#region MaxNumKeys
	/// <summary>
	/// The same guard as the other keyed table: a zero key is replaced from KeyGenerator and a
	/// nonzero one is kept, so repeated calls never renumber a row.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName)
	{
		if (this.admittypenum == 0)  //only set the key if we don't have one already
		{
			this.admittypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AdmitTypeNum);
		}
	}
	public override bool UseNonStandardKeyGeneration
	{
		get { return false; } // return true if table uses a special index to generate the primary key values
	}
	#endregion

	internal static TableDefinition initTableDef()
	{
		// Only the key column is primary, with MaxNumKey 186, and both name columns are Char with
		// length 30.
		var colAdmittypenum = new ColumnDefinition("admittypenum", DataType.Integer) { Property = "_admittypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 186 };
		var colAdmittypename = new ColumnDefinition("admittypename", DataType.Char, 30) { Property = "_admittypename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		var colFlags = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		var colAdmittypenamehl7 = new ColumnDefinition("admittypenamehl7", DataType.Char, 30) { Property = "_admittypenamehl7", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		var cols = new ColumnDefinition[]
		{
			colAdmittypenum,
			colAdmittypename,
			colFlags,
			colAdmittypenamehl7
		};
		// Each index covers one column and is marked unique, so no two rows may share a key, a
		// name or an HL7 name. admittype2 repeats on the primary key column the uniqueness that
		// column already has.
		var inds = new IndexDefinition[]
		{
			new IndexDefinition("admittype2", new ColumnDefinition[] {colAdmittypenum}, DbSpace.DranerelIndex) { IsUnique = true },
			new IndexDefinition("admittype3", new ColumnDefinition[] {colAdmittypename}, DbSpace.DranerelIndex) { IsUnique = true },
			new IndexDefinition("admittype4", new ColumnDefinition[] {colAdmittypenamehl7}, DbSpace.DranerelIndex) { IsUnique = true }
		};

		// Unlike the other two tables, the table itself is placed in the DranerelIndex space as well as
		// its indexes.
		return new TableDefinition("admittype", cols, inds, DbSpace.DranerelIndex, typeof(admittype), "dranerel");
	}
}

}
