/*
 * Maps one row of the cloudnotifxcloudserver table, which pairs a notification list with a cloud
 * server and stores one timestamp for that pair. The static definition from initTableDef is built
 * first, the Columns objects bind to it by name, and InitializeColumns hands each backing field by
 * reference to the mapper.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// When a cloud notification list last notified for a cloud server.
	/// </summary>
	[System.Serializable()]
	public sealed class cloudnotifxcloudserver : DataObject
	{
		/// <summary>
		/// These two fields together form the primary key: list 5 with servers 1 and 2 gives two
		/// rows, each with its own timestamp.
		/// </summary>
		private long _notilistnum;
		private long _cloudservernum;
		/// <summary>
		/// Starts at the shared default date, so a pair whose time was never set reads back that
		/// date.
		/// </summary>
		private DateTime _lastnotification = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private static string _tableName;
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Touching any column first runs the outer type's static initializer, so _tableDef is
		/// ready when each name is looked up.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn NOTILISTNUM = DatabaseColumn.Create<IntegerColumn>("notilistnum", _tableDef);
			public static readonly IntegerColumn CLOUDSERVERNUM = DatabaseColumn.Create<IntegerColumn>("cloudservernum", _tableDef);
			public static readonly DateTimeColumn LASTNOTIFICATION = DatabaseColumn.Create<DateTimeColumn>("lastnotification", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { NOTILISTNUM, CLOUDSERVERNUM, LASTNOTIFICATION });
		}

		public static class ColumnNames
		{
			public const string NOTILISTNUM = "notilistnum";
			public const string CLOUDSERVERNUM = "cloudservernum";
			public const string LASTNOTIFICATION = "lastnotification";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	public long notilistnum {
		get { return _notilistnum; }
		set { setFieldIfDifferent<long>(ref _notilistnum, value, "notilistnum"); }
	}
	public long cloudservernum {
		get { return _cloudservernum; }
		set { setFieldIfDifferent<long>(ref _cloudservernum, value, "cloudservernum"); }
	}
	public DateTime lastnotification {
		get { return _lastnotification; }
		set { setFieldIfDifferent<DateTime>(ref _lastnotification, value, "lastnotification"); }
	}

	public static string TableName {
		get { if (_tableName  == null) {_tableName = typeof(cloudnotifxcloudserver).Name; } return _tableName; }
	}

	/// <summary>
	/// Field order matches initTableDef; each field is passed by ref so the mapper works on the
	/// field itself.
	/// </summary>
	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _notilistnum, Columns.NOTILISTNUM);
			objectMapper.MapColumn(ref _cloudservernum, Columns.CLOUDSERVERNUM);
			objectMapper.MapColumn(ref _lastnotification, Columns.LASTNOTIFICATION);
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
		// Both key columns are plain integers with MaxNumKey 0, so neither value is drawn from a
		// counter and the caller supplies both.
		var columns = new ColumnDefinition[3] {
				new ColumnDefinition("notilistnum",DataType.Integer) {Property = "_notilistnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("cloudservernum",DataType.Integer) {Property = "_cloudservernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("lastnotification",DataType.DateTime) {Property = "_lastnotification", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		// No index is declared beyond the composite key, and the table space is DbSpace.None.
		return new TableDefinition("cloudnotifxcloudserver", columns, new IndexDefinition[0], DbSpace.None, typeof(cloudnotifxcloudserver), "dranerel");
	}

	/// <summary>
	/// Leaves both key numbers at 0 and the timestamp at the shared default.
	/// </summary>
	public cloudnotifxcloudserver() {
	}
  }
}
