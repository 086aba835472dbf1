/*
 * Maps the businessprocessxlc link table, where each row ties a business process number to an
 * lcnum value, along with a flags value. The table definition is built once in initTableDef and
 * shared through _tableDef by GetTableDefinition and the Columns class. InitializeColumns binds
 * the three fields by reference, and the setters go through setFieldIfDifferent.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;

namespace FenteLor {
[Serializable]
public sealed class businessprocessxlc : DataObject {
	public static class Columns {
		public static readonly IntegerColumn BPNUM = DatabaseColumn.Create<IntegerColumn>("bpnum", _tableDef);
		public static readonly IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>("lcnum", _tableDef);
		public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
		/// <summary>
		/// Lists the columns in the same order used by the mapping in InitializeColumns and by the
		/// column definitions in initTableDef.
		/// </summary>
		public static readonly AllColumns All = DatabaseColumn.Create(BPNUM, LCNUM, FLAGS);
	}
	public static class ColumnNames {
		public const string BPNUM = "bpnum";
		public const string LCNUM = "lcnum";
		public const string FLAGS = "flags";
	}

	protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

	/// <summary>
	/// Both numbers default to zero and are never generated here; the caller must copy them from
	/// existing rows.
	/// </summary>
	long _bpnum = 0;
	public long bpnum { 
		get { return _bpnum; }
		set { setFieldIfDifferent(ref _bpnum, value, ColumnNames.BPNUM); }
	}

	long _lcnum = 0;
	public long lcnum { 
		get { return _lcnum; }
		set { setFieldIfDifferent(ref _lcnum, value, ColumnNames.LCNUM); }
	}

	long _flags = 0;
	public long flags { 
		get { return _flags; }
		set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
	}

	static string _tableName;
	public static string TableName {
		// Resolves to the class name, businessprocessxlc, which is the same as the table name
		// given to TableDefinition in initTableDef.
		get { return _tableName != null ? _tableName : (_tableName = typeof(businessprocessxlc).Name); }
	}

	[NonSerialized]
	static TableDefinition _tableDef = initTableDef();
	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	{
		builder.SetMapAction((IDataObjectMapper objectMapper) => 
		{
			objectMapper.MapColumn(ref _bpnum, Columns.BPNUM);
			objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
			objectMapper.MapColumn(ref _flags, Columns.FLAGS);
		});
	}

	/// <summary>
	/// Empty because a link row takes its keys from the rows it joins.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName)
	{ }

	public override bool UseNonStandardKeyGeneration
	{
		get { return false; }
	}

	internal static TableDefinition initTableDef()
	{
		ColumnDefinition[] columns = new ColumnDefinition[]
		{
			new ColumnDefinition("bpnum", DataType.Integer) { Property = "_bpnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("lcnum", DataType.Integer) { Property = "_lcnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		};
		// The unique index on (bpnum, lcnum) allows each pair only once. For example, bpnum 3 can
		// link to lcnum 7 and to lcnum 8, but a second (3, 7) row is refused. No column is marked
		// primary.
		IndexDefinition[] indexes = new IndexDefinition[]
		{
			new IndexDefinition("businessprocessxlc1", new ColumnDefinition[] { columns[0], columns[1] }, DbSpace.Index) { IsUnique = true },
		};
		return new TableDefinition("businessprocessxlc", columns, indexes, DbSpace.Index, typeof(businessprocessxlc), "dranerel");
	}
}
}
