/*
 * Maps one row of the maxnumkeys table, keyed by keykeytype alone, with a keytypename, a maxnum,
 * an slock and a usernum. As in the other table classes, initTableDef builds a static
 * TableDefinition during type initialization, and Columns and ColumnNames expose the five columns.
 * InitializeColumns ties the private fields to those columns, and the setters go through
 * setFieldIfDifferent. This table lives in DbSpace.System rather than DbSpace.Data.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {

	[System.Serializable()]
	public sealed class maxnumkeys : DataObject
	{
		private long _keykeytype;
		private string _keytypename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _maxnum;
		private long _slock;
		private long _usernum;
		private static string _tableName;
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn KEYKEYTYPE = DatabaseColumn.Create<IntegerColumn>("keykeytype", _tableDef);
			public static readonly CharColumn KEYTYPENAME = DatabaseColumn.Create<CharColumn>("keytypename", _tableDef);
			public static readonly IntegerColumn MAXNUM = DatabaseColumn.Create<IntegerColumn>("maxnum", _tableDef);
			public static readonly IntegerColumn SLOCK = DatabaseColumn.Create<IntegerColumn>("slock", _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			/// <summary>
			/// All keeps the same column order as the array in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { KEYKEYTYPE, KEYTYPENAME, MAXNUM, SLOCK, USERNUM });
		}

		public static class ColumnNames
		{
			public const string KEYKEYTYPE = "keykeytype";
			public const string KEYTYPENAME = "keytypename";
			public const string MAXNUM = "maxnum";
			public const string SLOCK = "slock";
			public const string USERNUM = "usernum";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}


	/// <summary>
	/// This is the primary key, and it has a unique index, so two objects with the same value
	/// describe the same row.
	/// </summary>
	public long keykeytype {
		get { return _keykeytype; }
		set { setFieldIfDifferent<long>(ref _keykeytype, value, "keykeytype"); }
	}
	public string keytypename {
		get { return _keytypename; }
		set { setFieldIfDifferent<string>(ref _keytypename, value, "keytypename"); }
	}
	public long maxnum {
		get { return _maxnum; }
		set { setFieldIfDifferent<long>(ref _maxnum, value, "maxnum"); }
	}
	public long slock {
		get { return _slock; }
		set { setFieldIfDifferent<long>(ref _slock, value, "slock"); }
	}
	public long usernum {
		get { return _usernum; }
		set { setFieldIfDifferent<long>(ref _usernum, value, "usernum"); }
	}

	/// <summary>
	/// Resolves to "maxnumkeys", which matches the table name given to TableDefinition.
	/// </summary>
	public static string TableName {
		get { if (_tableName  == null) {_tableName = typeof(maxnumkeys).Name; } return _tableName; }
	}

	/// <summary>
	/// Binds the fields by ref in the same order as the definition. Adding a column needs an entry
	/// here as well as in initTableDef, Columns and ColumnNames.
	/// </summary>
	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _keykeytype, Columns.KEYKEYTYPE);
			objectMapper.MapColumn(ref _keytypename, Columns.KEYTYPENAME);
			objectMapper.MapColumn(ref _maxnum, Columns.MAXNUM);
			objectMapper.MapColumn(ref _slock, Columns.SLOCK);
			objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
		});

	}


	/// <summary>
	/// Left empty because keykeytype has MaxNumKey 0, so the caller supplies the key value.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName) {
	}

	public override bool UseNonStandardKeyGeneration {
		get { return false; }
	}

	/// <summary>
	/// keytypename is fixed-length 35. The only index, maxnumkeys2, is unique and clustered on
	/// keykeytype, so each key type appears in at most one row and rows are stored in key order.
	/// </summary>
	internal static TableDefinition initTableDef() {
		var columns = new ColumnDefinition[5] {
				new ColumnDefinition("keykeytype",DataType.Integer) {Property = "_keykeytype", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("keytypename",DataType.StringFixedLength,35) {Property = "_keytypename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("maxnum",DataType.Integer) {Property = "_maxnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("slock",DataType.Integer) {Property = "_slock", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("usernum",DataType.Integer) {Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		var indexes = new IndexDefinition[1] {
				new IndexDefinition("maxnumkeys2", new ColumnDefinition[1] { columns[0], }, DbSpace.System) { IsUnique = true, IsClustered = true }
			};
		return new TableDefinition("maxnumkeys", columns, indexes, DbSpace.System, typeof(maxnumkeys), "dranerel");
	}

	public maxnumkeys() {
	}
  }
}
