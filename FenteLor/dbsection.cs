/*
 * Maps one row of the dbsection table to an object with a numeric section key and a version string
 * of up to 8 characters. initTableDef builds the static table definition when the type
 * initializes, and the Columns fields are created against that definition. InitializeColumns binds
 * both backing fields to those columns, while the public setters go through setFieldIfDifferent.
 * No key is generated here, so callers must assign dbsectionnum themselves.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// The schema version of one productized database section (the main section keeps its version in licensetable).
	/// </summary>
	[System.Serializable()]
	public sealed class dbsection : DataObject
	{
		private long _dbsectionnum;
		/// <summary>
		/// Starts at the shared default string rather than null. The setter does not enforce the
		/// column's 8-character limit.
		/// </summary>
		private string _dbversion = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private static string _tableName;
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			/// <summary>
			/// These name strings must stay identical to those in ColumnNames and initTableDef.
			/// </summary>
			public static readonly IntegerColumn DBSECTIONNUM = DatabaseColumn.Create<IntegerColumn>("dbsectionnum", _tableDef);
			public static readonly CharColumn DBVERSION = DatabaseColumn.Create<CharColumn>("dbversion", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DBSECTIONNUM, DBVERSION });
		}

		public static class ColumnNames
		{
			public const string DBSECTIONNUM = "dbsectionnum";
			public const string DBVERSION = "dbversion";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	public long dbsectionnum {
		get { return _dbsectionnum; }
		set { setFieldIfDifferent<long>(ref _dbsectionnum, value, "dbsectionnum"); }
	}
	public string dbversion {
		get { return _dbversion; }
		set { setFieldIfDifferent<string>(ref _dbversion, value, "dbversion"); }
	}

	public static string TableName {
		// Concurrent first reads all store the same type name, which equals the table name given
		// in initTableDef.
		get { if (_tableName  == null) {_tableName = typeof(dbsection).Name; } return _tableName; }
	}

	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			// Mapping by ref writes loaded values straight into the fields and skips
			// setFieldIfDifferent.
			objectMapper.MapColumn(ref _dbsectionnum, Columns.DBSECTIONNUM);
			objectMapper.MapColumn(ref _dbversion, Columns.DBVERSION);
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
		// Property must name the backing field exactly. MaxNumKey stays 0 on the primary key
		// because SetMaxnumKey generates nothing.
		var columns = new ColumnDefinition[2] {
				new ColumnDefinition("dbsectionnum",DataType.Integer) {Property = "_dbsectionnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("dbversion",DataType.Char,8) {Property = "_dbversion", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		// No indexes are declared, so uniqueness rests only on the primary key flag.
		return new TableDefinition("dbsection", columns, new IndexDefinition[0], DbSpace.None, typeof(dbsection), "dranerel");
	}

	public dbsection() {
	}
  }
}
