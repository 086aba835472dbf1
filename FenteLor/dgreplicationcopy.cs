/*
 * Maps one row of the dgreplicationcopy table, which links a disk group to a source physical
 * platter and a destination physical platter. As in the other row classes here, a shared table
 * definition from initTableDef feeds the Columns objects, and InitializeColumns binds the three
 * backing fields to them. All three columns are key columns with no generated value, so a caller
 * sets every field before saving.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
	/// <summary>
	/// A disk group copy that replicates another: the source physical platter and its destination.
	/// </summary>
	[System.Serializable()]
	public sealed class dgreplicationcopy : DataObject
	{
		private long _diskgroupnum;
		private long _sourcephysplatternum;
		private long _destphysplatternum;
		private static string _tableName;
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
			public static readonly IntegerColumn SOURCEPHYSPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("sourcephysplatternum", _tableDef);
			public static readonly IntegerColumn DESTPHYSPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("destphysplatternum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DISKGROUPNUM, SOURCEPHYSPLATTERNUM, DESTPHYSPLATTERNUM });
		}

		public static class ColumnNames
		{
			public const string DISKGROUPNUM = "diskgroupnum";
			public const string SOURCEPHYSPLATTERNUM = "sourcephysplatternum";
			public const string DESTPHYSPLATTERNUM = "destphysplatternum";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	/// <summary>
	/// Setters hand the column name to setFieldIfDifferent as a literal, so it must match the name
	/// in initTableDef and in ColumnNames.
	/// </summary>
	public long diskgroupnum {
		get { return _diskgroupnum; }
		set { setFieldIfDifferent<long>(ref _diskgroupnum, value, "diskgroupnum"); }
	}
	public long sourcephysplatternum {
		get { return _sourcephysplatternum; }
		set { setFieldIfDifferent<long>(ref _sourcephysplatternum, value, "sourcephysplatternum"); }
	}
	public long destphysplatternum {
		get { return _destphysplatternum; }
		set { setFieldIfDifferent<long>(ref _destphysplatternum, value, "destphysplatternum"); }
	}

	public static string TableName {
		get { if (_tableName  == null) {_tableName = typeof(dgreplicationcopy).Name; } return _tableName; }
	}

	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
			objectMapper.MapColumn(ref _sourcephysplatternum, Columns.SOURCEPHYSPLATTERNUM);
			objectMapper.MapColumn(ref _destphysplatternum, Columns.DESTPHYSPLATTERNUM);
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
		// Every column is primary, so the row holds no data beyond its key. Only one row can exist
		// per combination of disk group, source and destination, and a second row with the same
		// three numbers would repeat the key.
		var columns = new ColumnDefinition[3] {
				new ColumnDefinition("diskgroupnum",DataType.Integer) {Property = "_diskgroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("sourcephysplatternum",DataType.Integer) {Property = "_sourcephysplatternum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("destphysplatternum",DataType.Integer) {Property = "_destphysplatternum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
			};
		return new TableDefinition("dgreplicationcopy", columns, new IndexDefinition[0], DbSpace.None, typeof(dgreplicationcopy), "dranerel");
	}

	public dgreplicationcopy() {
	}
  }
}
