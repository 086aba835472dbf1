/*
 * Maps one row of the cloudnotification table, keyed by notilistnum alone, onto a serializable
 * data object holding two notification values and a flags word. The static definition from
 * initTableDef is built first, the Columns objects bind to it by name, and InitializeColumns hands
 * each backing field by reference to the mapper.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// A cloud notification list: its first and recurring notification and flags.
	/// </summary>
	[System.Serializable()]
	public sealed class cloudnotification : DataObject
	{
		/// <summary>
		/// The only primary-key column; it is not an identity and nothing here assigns it, so a new
		/// row's number comes from the caller and stays 0 if never set.
		/// </summary>
		private long _notilistnum;
		/// <summary>
		/// Both notification values are plain longs; this class sets no rule on how they relate.
		/// </summary>
		private long _firstnotification;
		private long _recurringnotification;
		/// <summary>
		/// Held whole as a long; no bit within it is read or set in this class.
		/// </summary>
		private long _flags;
		private static string _tableName;
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Touching any column first runs the outer type's static initializer, so _tableDef is
		/// ready for the name lookup.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn NOTILISTNUM = DatabaseColumn.Create<IntegerColumn>("notilistnum", _tableDef);
			public static readonly IntegerColumn FIRSTNOTIFICATION = DatabaseColumn.Create<IntegerColumn>("firstnotification", _tableDef);
			public static readonly IntegerColumn RECURRINGNOTIFICATION = DatabaseColumn.Create<IntegerColumn>("recurringnotification", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { NOTILISTNUM, FIRSTNOTIFICATION, RECURRINGNOTIFICATION, FLAGS });
		}

		public static class ColumnNames
		{
			public const string NOTILISTNUM = "notilistnum";
			public const string FIRSTNOTIFICATION = "firstnotification";
			public const string RECURRINGNOTIFICATION = "recurringnotification";
			public const string FLAGS = "flags";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	public long notilistnum {
		get { return _notilistnum; }
		set { setFieldIfDifferent<long>(ref _notilistnum, value, "notilistnum"); }
	}
	public long firstnotification {
		get { return _firstnotification; }
		set { setFieldIfDifferent<long>(ref _firstnotification, value, "firstnotification"); }
	}
	public long recurringnotification {
		get { return _recurringnotification; }
		set { setFieldIfDifferent<long>(ref _recurringnotification, value, "recurringnotification"); }
	}
	public long flags {
		get { return _flags; }
		set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
	}

	/// <summary>
	/// Cached from the type name, which matches the table name given in initTableDef.
	/// </summary>
	public static string TableName {
		get { if (_tableName  == null) {_tableName = typeof(cloudnotification).Name; } return _tableName; }
	}

	/// <summary>
	/// Field order matches initTableDef; a field left out here would be paired with no column.
	/// </summary>
	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _notilistnum, Columns.NOTILISTNUM);
			objectMapper.MapColumn(ref _firstnotification, Columns.FIRSTNOTIFICATION);
			objectMapper.MapColumn(ref _recurringnotification, Columns.RECURRINGNOTIFICATION);
			objectMapper.MapColumn(ref _flags, Columns.FLAGS);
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
		// Only notilistnum is primary, so two rows both with notilistnum 5 name the same entry.
		var columns = new ColumnDefinition[4] {
				new ColumnDefinition("notilistnum",DataType.Integer) {Property = "_notilistnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("firstnotification",DataType.Integer) {Property = "_firstnotification", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("recurringnotification",DataType.Integer) {Property = "_recurringnotification", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("flags",DataType.Integer) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		// No index is declared beyond the key, and the table space is DbSpace.None.
		return new TableDefinition("cloudnotification", columns, new IndexDefinition[0], DbSpace.None, typeof(cloudnotification), "dranerel");
	}

	/// <summary>
	/// Leaves every field at 0.
	/// </summary>
	public cloudnotification() {
	}
  }
}
