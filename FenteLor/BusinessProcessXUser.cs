/*
 * Maps the businessprocessxuser table, where each row links a business process number to a
 * usernum, qualified by usernumtype, with a flags value. initTableDef builds the definition once
 * into the shared static _tableDef, which GetTableDefinition returns and the Columns fields look
 * up by name. InitializeColumns binds the four fields by reference, in the same order as
 * Columns.All. The only index is a non-unique one on bpnum, suited to reading every user row of
 * one process.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;

namespace FenteLor {
[Serializable]
public sealed class businessprocessxuser : DataObject {
	public static class Columns {
		public static readonly IntegerColumn BPNUM = DatabaseColumn.Create<IntegerColumn>("bpnum", _tableDef);
		public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
		public static readonly IntegerColumn USERNUMTYPE = DatabaseColumn.Create<IntegerColumn>("usernumtype", _tableDef);
		public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
		public static readonly AllColumns All = DatabaseColumn.Create(BPNUM, USERNUM, USERNUMTYPE, FLAGS);
	}
	public static class ColumnNames {
		public const string BPNUM = "bpnum";
		public const string USERNUM = "usernum";
		public const string USERNUMTYPE = "usernumtype";
		public const string FLAGS = "flags";
	}

	protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

	long _bpnum = 0;
	public long bpnum { 
		get { return _bpnum; }
		set { setFieldIfDifferent(ref _bpnum, value, ColumnNames.BPNUM); }
	}

	long _usernum = 0;
	public long usernum { 
		get { return _usernum; }
		set { setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM); }
	}

	/// <summary>
	/// Stored next to usernum and not part of any index. The same usernum can appear with different
	/// types, and even the exact same triple is not refused.
	/// </summary>
	long _usernumtype = 0;
	public long usernumtype { 
		get { return _usernumtype; }
		set { setFieldIfDifferent(ref _usernumtype, value, ColumnNames.USERNUMTYPE); }
	}

	long _flags = 0;
	public long flags { 
		get { return _flags; }
		set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
	}

	static string _tableName;
	public static string TableName {
		// Resolves to the class name, businessprocessxuser, which matches the table name passed to
		// TableDefinition in initTableDef.
		get { return _tableName != null ? _tableName : (_tableName = typeof(businessprocessxuser).Name); }
	}

	[NonSerialized]
	static TableDefinition _tableDef = initTableDef();
	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	{
		builder.SetMapAction((IDataObjectMapper objectMapper) => 
		{
			objectMapper.MapColumn(ref _bpnum, Columns.BPNUM);
			objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
			objectMapper.MapColumn(ref _usernumtype, Columns.USERNUMTYPE);
			objectMapper.MapColumn(ref _flags, Columns.FLAGS);
		});
	}

	/// <summary>
	/// No key is generated; bpnum, usernum and usernumtype must all be set by the caller.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName)
	{ }

	public override bool UseNonStandardKeyGeneration
	{
		get { return false; }
	}

	internal static TableDefinition initTableDef()
	{
		// Every column has IsPrimary false and MaxNumKey 0, which fits with SetMaxnumKey
		// generating nothing.
		ColumnDefinition[] columns = new ColumnDefinition[]
		{
			new ColumnDefinition("bpnum", DataType.Integer) { Property = "_bpnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("usernumtype", DataType.Integer) { Property = "_usernumtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		};
		// Unlike the other link tables, this index covers bpnum alone and is not unique. For bpnum
		// 4, the rows (4, 10, 1) and (4, 10, 2) can both exist. Lookups by usernum have no index
		// to use.
		IndexDefinition[] indexes = new IndexDefinition[]
		{
			new IndexDefinition("businessprocessxuser1", new ColumnDefinition[] { columns[0] }, DbSpace.Index),
		};
		return new TableDefinition("businessprocessxuser", columns, indexes, DbSpace.Index, typeof(businessprocessxuser), "dranerel");
	}
}
}
