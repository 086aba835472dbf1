/*
 * Maps one row of the parsedqueue table onto an object. The shared table definition is built once
 * by initTableDef, and Columns looks up each column in it by name. InitializeColumns binds every
 * backing field by reference to those columns. Property setters pass each field, its new value and
 * its column name to the base helper setFieldIfDifferent. SetMaxnumKey fills batchnum from a
 * legacy counter when it is still 0, which makes batchnum the only key that is generated.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// A batch of a parse file processor: its status, flags, dates and where its documents are stored.
	/// </summary>
	[System.Serializable()]
	public sealed class parsedqueue : DataObject
	{
		/// <summary>
		/// Primary key column. A value of 0 means no key has been assigned yet, and SetMaxnumKey
		/// tests for exactly that value.
		/// </summary>
		private long _batchnum;
		private long _parsefilenum;
		/// <summary>
		/// Starts from the shared default string so an unset name still has a defined stored value.
		/// The column holds at most 100 characters, as set in initTableDef.
		/// </summary>
		private string _parsefilename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _parsingmethod;
		private long _status;
		private long _processflag;
		/// <summary>
		/// Both dates start at the shared default date, so a row saved without setting them stores
		/// that value rather than DateTime.MinValue.
		/// </summary>
		private DateTime _datestarted = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _dateended = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _usernum;
		private long _numberdocuments;
		private long _verifyitemnum;
		private long _diskgroupnum;
		private long _logicalplatternum;
		private long _tmpdiskgroupnum;
		private long _tmplogicalplttrnum;
		/// <summary>
		/// Stays null until TableName is first read, then caches the type name.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Built once per type by initTableDef. Every column in Columns is resolved against this
		/// object, so each name used there must match a name in initTableDef exactly.
		/// </summary>
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			/// <summary>
			/// Reading any member of Columns reads _tableDef first, which starts parsedqueue's
			/// static initialization before these lookups run.
			/// </summary>
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
			public static readonly IntegerColumn PARSEFILENUM = DatabaseColumn.Create<IntegerColumn>("parsefilenum", _tableDef);
			public static readonly CharColumn PARSEFILENAME = DatabaseColumn.Create<CharColumn>("parsefilename", _tableDef);
			public static readonly IntegerColumn PARSINGMETHOD = DatabaseColumn.Create<IntegerColumn>("parsingmethod", _tableDef);
			public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
			public static readonly IntegerColumn PROCESSFLAG = DatabaseColumn.Create<IntegerColumn>("processflag", _tableDef);
			public static readonly DateTimeColumn DATESTARTED = DatabaseColumn.Create<DateTimeColumn>("datestarted", _tableDef);
			public static readonly DateTimeColumn DATEENDED = DatabaseColumn.Create<DateTimeColumn>("dateended", _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly IntegerColumn NUMBERDOCUMENTS = DatabaseColumn.Create<IntegerColumn>("numberdocuments", _tableDef);
			public static readonly IntegerColumn VERIFYITEMNUM = DatabaseColumn.Create<IntegerColumn>("verifyitemnum", _tableDef);
			public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
			public static readonly IntegerColumn LOGICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("logicalplatternum", _tableDef);
			public static readonly IntegerColumn TMPDISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("tmpdiskgroupnum", _tableDef);
			public static readonly IntegerColumn TMPLOGICALPLTTRNUM = DatabaseColumn.Create<IntegerColumn>("tmplogicalplttrnum", _tableDef);
			/// <summary>
			/// All lists the columns in the same order as the definition array and the map action.
			/// Keep the three in step when a column is added or moved.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { BATCHNUM, PARSEFILENUM, PARSEFILENAME, PARSINGMETHOD, STATUS, PROCESSFLAG, DATESTARTED, DATEENDED, USERNUM, NUMBERDOCUMENTS, VERIFYITEMNUM, DISKGROUPNUM, LOGICALPLATTERNUM, TMPDISKGROUPNUM, TMPLOGICALPLTTRNUM });
		}

		/// <summary>
		/// These constants repeat the strings used in Columns and initTableDef. Renaming a column
		/// means changing all three places.
		/// </summary>
		public static class ColumnNames
		{
			public const string BATCHNUM = "batchnum";
			public const string PARSEFILENUM = "parsefilenum";
			public const string PARSEFILENAME = "parsefilename";
			public const string PARSINGMETHOD = "parsingmethod";
			public const string STATUS = "status";
			public const string PROCESSFLAG = "processflag";
			public const string DATESTARTED = "datestarted";
			public const string DATEENDED = "dateended";
			public const string USERNUM = "usernum";
			public const string NUMBERDOCUMENTS = "numberdocuments";
			public const string VERIFYITEMNUM = "verifyitemnum";
			public const string DISKGROUPNUM = "diskgroupnum";
			public const string LOGICALPLATTERNUM = "logicalplatternum";
			public const string TMPDISKGROUPNUM = "tmpdiskgroupnum";
			public const string TMPLOGICALPLTTRNUM = "tmplogicalplttrnum";
		}

		/// <summary>
		/// Every instance returns the one shared definition, so the schema is fixed per type and
		/// never varies per row.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	/// <summary>
	/// SetMaxnumKey assigns the generated key through this setter. A generated key therefore passes
	/// through the same helper as a key set by a caller.
	/// </summary>
	public long batchnum {
		get { return _batchnum; }
		set { setFieldIfDifferent<long>(ref _batchnum, value, "batchnum"); }
	}
	public long parsefilenum {
		get { return _parsefilenum; }
		set { setFieldIfDifferent<long>(ref _parsefilenum, value, "parsefilenum"); }
	}
	public string parsefilename {
		get { return _parsefilename; }
		set { setFieldIfDifferent<string>(ref _parsefilename, value, "parsefilename"); }
	}
	public long parsingmethod {
		get { return _parsingmethod; }
		set { setFieldIfDifferent<long>(ref _parsingmethod, value, "parsingmethod"); }
	}
	public long status {
		get { return _status; }
		set { setFieldIfDifferent<long>(ref _status, value, "status"); }
	}
	public long processflag {
		get { return _processflag; }
		set { setFieldIfDifferent<long>(ref _processflag, value, "processflag"); }
	}
	public DateTime datestarted {
		get { return _datestarted; }
		set { setFieldIfDifferent<DateTime>(ref _datestarted, value, "datestarted"); }
	}
	public DateTime dateended {
		get { return _dateended; }
		set { setFieldIfDifferent<DateTime>(ref _dateended, value, "dateended"); }
	}
	public long usernum {
		get { return _usernum; }
		set { setFieldIfDifferent<long>(ref _usernum, value, "usernum"); }
	}
	public long numberdocuments {
		get { return _numberdocuments; }
		set { setFieldIfDifferent<long>(ref _numberdocuments, value, "numberdocuments"); }
	}
	public long verifyitemnum {
		get { return _verifyitemnum; }
		set { setFieldIfDifferent<long>(ref _verifyitemnum, value, "verifyitemnum"); }
	}
	public long diskgroupnum {
		get { return _diskgroupnum; }
		set { setFieldIfDifferent<long>(ref _diskgroupnum, value, "diskgroupnum"); }
	}
	public long logicalplatternum {
		get { return _logicalplatternum; }
		set { setFieldIfDifferent<long>(ref _logicalplatternum, value, "logicalplatternum"); }
	}
	public long tmpdiskgroupnum {
		get { return _tmpdiskgroupnum; }
		set { setFieldIfDifferent<long>(ref _tmpdiskgroupnum, value, "tmpdiskgroupnum"); }
	}
	public long tmplogicalplttrnum {
		get { return _tmplogicalplttrnum; }
		set { setFieldIfDifferent<long>(ref _tmplogicalplttrnum, value, "tmplogicalplttrnum"); }
	}

	/// <summary>
	/// Caches the type name on first read. If two threads race here, both store the same string.
	/// The result, "parsedqueue", matches the table name passed in initTableDef.
	/// </summary>
	public static string TableName {
		get { if (_tableName  == null) {_tableName = typeof(parsedqueue).Name; } return _tableName; }
	}

	/// <summary>
	/// Binds each backing field to its column by reference. A field left out here is never filled
	/// from or written to the table.
	/// </summary>
	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
			objectMapper.MapColumn(ref _parsefilenum, Columns.PARSEFILENUM);
			objectMapper.MapColumn(ref _parsefilename, Columns.PARSEFILENAME);
			objectMapper.MapColumn(ref _parsingmethod, Columns.PARSINGMETHOD);
			objectMapper.MapColumn(ref _status, Columns.STATUS);
			objectMapper.MapColumn(ref _processflag, Columns.PROCESSFLAG);
			objectMapper.MapColumn(ref _datestarted, Columns.DATESTARTED);
			objectMapper.MapColumn(ref _dateended, Columns.DATEENDED);
			objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
			objectMapper.MapColumn(ref _numberdocuments, Columns.NUMBERDOCUMENTS);
			objectMapper.MapColumn(ref _verifyitemnum, Columns.VERIFYITEMNUM);
			objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
			objectMapper.MapColumn(ref _logicalplatternum, Columns.LOGICALPLATTERNUM);
			objectMapper.MapColumn(ref _tmpdiskgroupnum, Columns.TMPDISKGROUPNUM);
			objectMapper.MapColumn(ref _tmplogicalplttrnum, Columns.TMPLOGICALPLTTRNUM);
		});
	}

	/// <summary>
	/// A new row (key 0) takes the next number of the BatchNum counter; a set key stays.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName) {
		// Example: on a new object batchnum is 0, so the next BatchNum counter value is assigned.
		// If a caller sets batchnum to 42 first, the test fails and 42 is kept.
		if (batchnum == 0) {
			batchnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.BatchNum);
		}
	}

	/// <summary>
	/// False means the standard key path is used, which here is the legacy generator in
	/// SetMaxnumKey.
	/// </summary>
	public override bool UseNonStandardKeyGeneration {
		get { return false; }
	}

	internal static TableDefinition initTableDef() {
		// The declared size of 15 must equal the number of initializers below, or compilation
		// fails. Each Property string names the private backing field for its column. Only
		// batchnum is primary, and MaxNumKey 29 identifies its counter. Every other column has
		// MaxNumKey 0, and no column is an identity column.
		var columns = new ColumnDefinition[15] {
				new ColumnDefinition("batchnum",DataType.Integer) {Property = "_batchnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 29},
				new ColumnDefinition("parsefilenum",DataType.Integer) {Property = "_parsefilenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("parsefilename",DataType.Char,100) {Property = "_parsefilename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("parsingmethod",DataType.Integer) {Property = "_parsingmethod", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("status",DataType.Integer) {Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("processflag",DataType.Integer) {Property = "_processflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("datestarted",DataType.DateTime) {Property = "_datestarted", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("dateended",DataType.DateTime) {Property = "_dateended", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("usernum",DataType.Integer) {Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("numberdocuments",DataType.Integer) {Property = "_numberdocuments", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("verifyitemnum",DataType.Integer) {Property = "_verifyitemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("diskgroupnum",DataType.Integer) {Property = "_diskgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("logicalplatternum",DataType.Integer) {Property = "_logicalplatternum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("tmpdiskgroupnum",DataType.Integer) {Property = "_tmpdiskgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("tmplogicalplttrnum",DataType.Integer) {Property = "_tmplogicalplttrnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		// The index array is empty, so no index is declared, not even one on the batchnum key. The
		// table is placed in DbSpace.None with the "dranerel" prefix.
		return new TableDefinition("parsedqueue", columns, new IndexDefinition[0], DbSpace.None, typeof(parsedqueue), "dranerel");
	}

	/// <summary>
	/// Each field begins with its initializer value: 0 for numbers and the shared defaults for the
	/// name and the dates.
	/// </summary>
	public parsedqueue() {
	}
  }
}
