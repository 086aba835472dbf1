/*
 * Maps one row of the filechecksum table, whose four IsPrimary columns form a composite key. One
 * file path under a given disk group and platter can therefore hold one row per checksumtype. The
 * static initializer builds the definition with initTableDef, and the Columns fields are created
 * against it. InitializeColumns then binds each backing field to its column in matching order. No
 * key is generated, and the definition declares no indexes.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// The checksum of one stored file, keyed by disk group, logical platter, path and checksum type.
	/// </summary>
	[System.Serializable()]
	public sealed class filechecksum : DataObject
	{
		private long _diskgroupnum;
		private long _logicalplatternum;
		private string _filepath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _checksumtype;
		/// <summary>
		/// Checksum text starts as the shared default string; its column is 255 characters wide.
		/// </summary>
		private string _checksumdata = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		private static string _tableName;
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
			public static readonly IntegerColumn LOGICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("logicalplatternum", _tableDef);
			public static readonly CharColumn FILEPATH = DatabaseColumn.Create<CharColumn>("filepath", _tableDef);
			public static readonly IntegerColumn CHECKSUMTYPE = DatabaseColumn.Create<IntegerColumn>("checksumtype", _tableDef);
			public static readonly CharColumn CHECKSUMDATA = DatabaseColumn.Create<CharColumn>("checksumdata", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// Same order as initTableDef and the map action.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DISKGROUPNUM, LOGICALPLATTERNUM, FILEPATH, CHECKSUMTYPE, CHECKSUMDATA, FLAGS });
		}

		public static class ColumnNames
		{
			public const string DISKGROUPNUM = "diskgroupnum";
			public const string LOGICALPLATTERNUM = "logicalplatternum";
			public const string FILEPATH = "filepath";
			public const string CHECKSUMTYPE = "checksumtype";
			public const string CHECKSUMDATA = "checksumdata";
			public const string FLAGS = "flags";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	/// <summary>
	/// Key part; together with logicalplatternum, filepath and checksumtype it identifies one row.
	/// </summary>
	public long diskgroupnum {
		get { return _diskgroupnum; }
		set { setFieldIfDifferent<long>(ref _diskgroupnum, value, "diskgroupnum"); }
	}
	public long logicalplatternum {
		get { return _logicalplatternum; }
		set { setFieldIfDifferent<long>(ref _logicalplatternum, value, "logicalplatternum"); }
	}
	public string filepath {
		get { return _filepath; }
		set { setFieldIfDifferent<string>(ref _filepath, value, "filepath"); }
	}
	/// <summary>
	/// Part of the key, so rows for the same file with checksumtype 1 and checksumtype 2 are
	/// separate rows.
	/// </summary>
	public long checksumtype {
		get { return _checksumtype; }
		set { setFieldIfDifferent<long>(ref _checksumtype, value, "checksumtype"); }
	}
	/// <summary>
	/// Holds the checksum as text in a 255-character column; nothing here computes or checks it.
	/// </summary>
	public string checksumdata {
		get { return _checksumdata; }
		set { setFieldIfDifferent<string>(ref _checksumdata, value, "checksumdata"); }
	}
	public long flags {
		get { return _flags; }
		set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
	}

	/// <summary>
	/// Yields "filechecksum", matching the name given to the TableDefinition.
	/// </summary>
	public static string TableName {
		get { if (_tableName  == null) {_tableName = typeof(filechecksum).Name; } return _tableName; }
	}

	/// <summary>
	/// The MapColumn order mirrors the Columns.All list.
	/// </summary>
	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
			objectMapper.MapColumn(ref _logicalplatternum, Columns.LOGICALPLATTERNUM);
			objectMapper.MapColumn(ref _filepath, Columns.FILEPATH);
			objectMapper.MapColumn(ref _checksumtype, Columns.CHECKSUMTYPE);
			objectMapper.MapColumn(ref _checksumdata, Columns.CHECKSUMDATA);
			objectMapper.MapColumn(ref _flags, Columns.FLAGS);
		});
	}

	/// <summary>
	/// Empty: the key columns are given by the caller.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName) {
	}

	/// <summary>
	/// Returns false for every instance.
	/// </summary>
	public override bool UseNonStandardKeyGeneration {
		get { return false; }
	}

	/// <summary>
	/// Four columns have IsPrimary set and every MaxNumKey is 0, so all key values must come from
	/// the caller.
	/// </summary>
	internal static TableDefinition initTableDef() {
		var columns = new ColumnDefinition[6] {
				new ColumnDefinition("diskgroupnum",DataType.Integer) {Property = "_diskgroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("logicalplatternum",DataType.Integer) {Property = "_logicalplatternum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("filepath",DataType.Char,255) {Property = "_filepath", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("checksumtype",DataType.Integer) {Property = "_checksumtype", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("checksumdata",DataType.Char,255) {Property = "_checksumdata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("flags",DataType.Integer) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		// Passes an empty index array and DbSpace.None.
		return new TableDefinition("filechecksum", columns, new IndexDefinition[0], DbSpace.None, typeof(filechecksum), "dranerel");
	}

	/// <summary>
	/// Fields keep their declared defaults until set or loaded.
	/// </summary>
	public filechecksum() {
	}
  }
}
