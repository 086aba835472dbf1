/*
 * Maps rows of newdocumentfiles, keyed by disk group, logical platter and file path together, plus
 * the time the file was modified. initTableDef builds the schema once into the static _tableDef.
 * Columns binds each column to that schema by name, and InitializeColumns ties each private field
 * to its column. Nothing here generates key values, so a row is identified only by the three
 * values the caller sets.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
	/// <summary>
	/// A platter file whose pages the FileNet listener has seen change: one row per disk group, logical platter and file path.
	/// </summary>
	[System.Serializable()]
	public sealed class newdocumentfiles : DataObject
	{
		/// <summary>
		/// Together with _logicalplatternum and _filepath, this forms the three-column primary key.
		/// The three start at 0, 0 and the shared default string.
		/// </summary>
		private long _diskgroupnum;
		private long _logicalplatternum;
		private string _filepath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Starts at the shared default date rather than DateTime's own default. It is the only
		/// column outside the key.
		/// </summary>
		private DateTime _datemodified = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private static string _tableName;
		/// <summary>
		/// Built once per type and left out of serialization. Every DatabaseColumn.Create call in
		/// Columns reads it.
		/// </summary>
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
			public static readonly IntegerColumn LOGICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("logicalplatternum", _tableDef);
			public static readonly CharColumn FILEPATH = DatabaseColumn.Create<CharColumn>("filepath", _tableDef);
			public static readonly DateTimeColumn DATEMODIFIED = DatabaseColumn.Create<DateTimeColumn>("datemodified", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DISKGROUPNUM, LOGICALPLATTERNUM, FILEPATH, DATEMODIFIED });
		}

		public static class ColumnNames
		{
			public const string DISKGROUPNUM = "diskgroupnum";
			public const string LOGICALPLATTERNUM = "logicalplatternum";
			public const string FILEPATH = "filepath";
			public const string DATEMODIFIED = "datemodified";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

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
	public DateTime datemodified {
		get { return _datemodified; }
		set { setFieldIfDifferent<DateTime>(ref _datemodified, value, "datemodified"); }
	}

	public static string TableName {
		get { if (_tableName  == null) {_tableName = typeof(newdocumentfiles).Name; } return _tableName; }
	}

	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
			objectMapper.MapColumn(ref _logicalplatternum, Columns.LOGICALPLATTERNUM);
			objectMapper.MapColumn(ref _filepath, Columns.FILEPATH);
			objectMapper.MapColumn(ref _datemodified, Columns.DATEMODIFIED);
		});
	}

	/// <summary>
	/// Empty: the key columns are given by the caller.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName) {
	}

	public override bool UseNonStandardKeyGeneration {
		get { return false; }
	}

	internal static TableDefinition initTableDef() {
		// Three columns are flagged primary, so the key is their combination. For example, the
		// same path on platter 1 and platter 2 of one disk group gives two different keys.
		// filepath holds up to 255 characters.
		var columns = new ColumnDefinition[4] {
				new ColumnDefinition("diskgroupnum",DataType.Integer) {Property = "_diskgroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("logicalplatternum",DataType.Integer) {Property = "_logicalplatternum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("filepath",DataType.Char,255) {Property = "_filepath", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("datemodified",DataType.DateTime) {Property = "_datemodified", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		// An empty index array and DbSpace.None declare the table with no indexes and no named
		// storage space.
		return new TableDefinition("newdocumentfiles", columns, new IndexDefinition[0], DbSpace.None, typeof(newdocumentfiles), "dranerel");
	}

	/// <summary>
	/// Parameterless constructor; every field keeps its declared initial value.
	/// </summary>
	public newdocumentfiles() {
	}
  }
}
