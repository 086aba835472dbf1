/*
 * Maps one row of the businessprocxbpmnproc table, which pairs a business process number with a
 * modelled process number and a flags value. initTableDef builds the table definition once, at
 * class initialization, and both Columns and GetTableDefinition read that same shared _tableDef.
 * Property setters go through setFieldIfDifferent, and InitializeColumns binds the same three
 * fields by reference for the mapper. No key is generated, so both numbers must be set before
 * saving.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;

namespace FenteLor {
[Serializable]
public sealed class businessprocxbpmnproc : DataObject {
	public static class Columns {
		public static readonly IntegerColumn BPNUM = DatabaseColumn.Create<IntegerColumn>("bpnum", _tableDef);
		public static readonly IntegerColumn PROCESSNUM = DatabaseColumn.Create<IntegerColumn>("processnum", _tableDef);
		public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
		/// <summary>
		/// The order here is bpnum, processnum, flags, which is the same order used in
		/// InitializeColumns and initTableDef.
		/// </summary>
		public static readonly AllColumns All = DatabaseColumn.Create(BPNUM, PROCESSNUM, FLAGS);
	}
	public static class ColumnNames {
		public const string BPNUM = "bpnum";
		public const string PROCESSNUM = "processnum";
		public const string FLAGS = "flags";
	}

	protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

	long _bpnum = 0;
	public long bpnum { 
		get { return _bpnum; }
		set { setFieldIfDifferent(ref _bpnum, value, ColumnNames.BPNUM); }
	}

	/// <summary>
	/// Modelled process number; it stays zero unless it is set, and no reference to it is enforced
	/// here.
	/// </summary>
	long _processnum = 0;
	public long processnum { 
		get { return _processnum; }
		set { setFieldIfDifferent(ref _processnum, value, ColumnNames.PROCESSNUM); }
	}

	long _flags = 0;
	public long flags { 
		get { return _flags; }
		set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
	}

	static string _tableName;
	public static string TableName {
		get { return _tableName != null ? _tableName : (_tableName = typeof(businessprocxbpmnproc).Name); }
	}

	/// <summary>
	/// Built once by initTableDef during static initialization; the Columns fields above look up
	/// their definitions in it by column name.
	/// </summary>
	[NonSerialized]
	static TableDefinition _tableDef = initTableDef();
	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	{
		builder.SetMapAction((IDataObjectMapper objectMapper) => 
		{
			objectMapper.MapColumn(ref _bpnum, Columns.BPNUM);
			objectMapper.MapColumn(ref _processnum, Columns.PROCESSNUM);
			objectMapper.MapColumn(ref _flags, Columns.FLAGS);
		});
	}

	/// <summary>
	/// Empty because this table draws no key of its own from a counter.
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
			new ColumnDefinition("processnum", DataType.Integer) { Property = "_processnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		};
		IndexDefinition[] indexes = new IndexDefinition[]
		{
			new IndexDefinition("businessprocxbpmnproc1", new ColumnDefinition[] { columns[0], columns[1] }, DbSpace.Index) { IsUnique = true },
		};
		return new TableDefinition("businessprocxbpmnproc", columns, indexes, DbSpace.Index, typeof(businessprocxbpmnproc), "dranerel");
	}
}
}
