/*
 * Maps a two-column dashboardprivs row, usergroupnum and privilege0, onto a serializable
 * DataObject. It follows the same pattern as the neighbouring table classes: setters report
 * changes by column name, a map action binds the fields by reference, and a static TableDefinition
 * built once by initTableDef describes the schema. Neither column is marked primary, and
 * SetMaxnumKey does nothing, so the object never generates a key for itself.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;

using FenteLor;
namespace FenteLor {

		/// <summary>
		/// Represents a record in the dashboardprivs table.
		/// </summary>
		[Serializable]
		public sealed class dashboardprivs : DataObject {
		#region Fields



			private long _usergroupnum = Common.Default.ONBASE_DEFAULT_INTEGER;
			private long _privilege0 = Common.Default.ONBASE_DEFAULT_INTEGER;

		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		#endregion // Fields

		#region Properties

		/// <summary>
		/// Gets or sets the Usergroupnum.
		/// </summary>
		public long usergroupnum {
			get {
				return _usergroupnum;
			}
			set {
				setFieldIfDifferent<long>(ref _usergroupnum, value, dashboardprivs.ColumnNames.USERGROUPNUM);
			}
		}
		/// <summary>
		/// Gets or sets the Privilege0.
		/// </summary>
		public long privilege0 {
			get {
				return _privilege0;
			}
			set {
				setFieldIfDifferent<long>(ref _privilege0, value, dashboardprivs.ColumnNames.PRIVILEGE0);
			}
		}
		/// <summary>
		/// The name of the table, as known by the database.
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(dashboardprivs).Name;
				}
				return _tableName;
			}
		}
		#endregion // Properties

	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	{
		builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
		{
			// The calls follow the order of Columns.All and the cols array.
			objectMapper.MapColumn(ref this._usergroupnum, dashboardprivs.Columns.USERGROUPNUM);
			objectMapper.MapColumn(ref this._privilege0, dashboardprivs.Columns.PRIVILEGE0);
		});
	}

	/// <summary>
	/// The body is empty, so calling it leaves both fields unchanged.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName)
	{
	}

	public override bool UseNonStandardKeyGeneration
	{
		get
		{
			return false;
		}
	}

	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();

	public static class Columns
		{
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			public static readonly IntegerColumn PRIVILEGE0 = DatabaseColumn.Create<IntegerColumn>("privilege0", _tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				USERGROUPNUM,
				PRIVILEGE0
			});
		}

		public static class ColumnNames
			{
				public const string USERGROUPNUM = "usergroupnum";
				public const string PRIVILEGE0 = "privilege0";
			}



	/// <summary>
	/// Both columns are plain integers with IsPrimary false, so the table declares no primary key.
	/// The definition goes in DbSpace.Filegroup rather than DbSpace.Data.
	/// </summary>
	internal static TableDefinition initTableDef()
	{
		ColumnDefinition c0 = new ColumnDefinition("usergroupnum", DataType.Integer);
		c0.Property = "_usergroupnum";
		c0.IsPrimary = false;
		c0.IsIdentity = false;
		c0.MaxNumKey = 0;

		ColumnDefinition c1 = new ColumnDefinition("privilege0", DataType.Integer);
		c1.Property = "_privilege0";
		c1.IsPrimary = false;
		c1.IsIdentity = false;
		c1.MaxNumKey = 0;

		ColumnDefinition[] cols = new ColumnDefinition[2];
		cols[0] = c0;
		cols[1] = c1;

		// Index on usergroupnum alone, with IsUnique left unset, unlike dashboardlog1.
		IndexDefinition i0 = new IndexDefinition("dashboardprivs1", new ColumnDefinition[] { cols[0] }, DbSpace.Filegroup);

		IndexDefinition[] indexes = new IndexDefinition[1];
		indexes[0] = i0;

		return new TableDefinition("dashboardprivs", cols, indexes, DbSpace.Filegroup, typeof(dashboardprivs), "dranerel");

	}
}
}
