/*
 * Maps a dashboardxcategory row onto a serializable DataObject; the row holds a dashboardnum and
 * categorynum pair plus a flags value. The pair together forms the primary key and is covered by a
 * unique index, so each dashboard and category combination names one row. Setters pass changes to
 * setFieldIfDifferent by column name, InitializeColumns binds the three fields by reference, and
 * initTableDef builds the shared static schema once. SetMaxnumKey is empty, so both key values
 * come from the caller or the mapper.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;

using FenteLor;
namespace FenteLor {

		/// <summary>
		/// Represents a record in the dashboardxcategory table.
		/// </summary>
		[Serializable]
		public sealed class dashboardxcategory : DataObject {
		#region Fields



			private long _dashboardnum = Common.Default.ONBASE_DEFAULT_INTEGER;
			private long _categorynum = Common.Default.ONBASE_DEFAULT_INTEGER;
			private long _flags = Common.Default.ONBASE_DEFAULT_INTEGER;

		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		#endregion // Fields

		#region Properties

		/// <summary>
		/// Gets or sets the Dashboardnum.
		/// </summary>
		public long dashboardnum {
			get {
				return _dashboardnum;
			}
			set {
				setFieldIfDifferent<long>(ref _dashboardnum, value, dashboardxcategory.ColumnNames.DASHBOARDNUM);
			}
		}
		/// <summary>
		/// Gets or sets the Categorynum.
		/// </summary>
		public long categorynum {
			get {
				return _categorynum;
			}
			set {
				setFieldIfDifferent<long>(ref _categorynum, value, dashboardxcategory.ColumnNames.CATEGORYNUM);
			}
		}
		/// <summary>
		/// Gets or sets the Flags.
		/// </summary>
		public long flags {
			get {
				return _flags;
			}
			set {
				setFieldIfDifferent<long>(ref _flags, value, dashboardxcategory.ColumnNames.FLAGS);
			}
		}
		/// <summary>
		/// The name of the table, as known by the database.
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					// The type name used here matches the table literal passed to TableDefinition
					// in initTableDef.
					_tableName = typeof(dashboardxcategory).Name;
				}
				return _tableName;
			}
		}
		#endregion // Properties

	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	{
		builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
		{
			// The three calls follow the order of Columns.All and the cols array.
			objectMapper.MapColumn(ref this._dashboardnum, dashboardxcategory.Columns.DASHBOARDNUM);
			objectMapper.MapColumn(ref this._categorynum, dashboardxcategory.Columns.CATEGORYNUM);
			objectMapper.MapColumn(ref this._flags, dashboardxcategory.Columns.FLAGS);
		});
	}

	/// <summary>
	/// Empty: neither key column is generated, so both keep their defaults unless assigned.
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
			public static readonly IntegerColumn DASHBOARDNUM = DatabaseColumn.Create<IntegerColumn>("dashboardnum", _tableDef);
			public static readonly IntegerColumn CATEGORYNUM = DatabaseColumn.Create<IntegerColumn>("categorynum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				DASHBOARDNUM,
				CATEGORYNUM,
				FLAGS
			});
		}

		public static class ColumnNames
			{
				public const string DASHBOARDNUM = "dashboardnum";
				public const string CATEGORYNUM = "categorynum";
				public const string FLAGS = "flags";
			}



	internal static TableDefinition initTableDef()
	{
		// IsPrimary is set on both dashboardnum and categorynum, which makes the key composite;
		// neither has a nonzero MaxNumKey.
		ColumnDefinition c0 = new ColumnDefinition("dashboardnum", DataType.Integer);
		c0.Property = "_dashboardnum";
		c0.IsPrimary = true;
		c0.IsIdentity = false;
		c0.MaxNumKey = 0;

		ColumnDefinition c1 = new ColumnDefinition("categorynum", DataType.Integer);
		c1.Property = "_categorynum";
		c1.IsPrimary = true;
		c1.IsIdentity = false;
		c1.MaxNumKey = 0;

		ColumnDefinition c2 = new ColumnDefinition("flags", DataType.Integer);
		c2.Property = "_flags";
		c2.IsPrimary = false;
		c2.IsIdentity = false;
		c2.MaxNumKey = 0;

		ColumnDefinition[] cols = new ColumnDefinition[3];
		cols[0] = c0;
		cols[1] = c1;
		cols[2] = c2;

		// Unique index over the two key columns in key order, dashboardnum then categorynum.
		IndexDefinition i0 = new IndexDefinition("dashboardxcategory1", new ColumnDefinition[] {cols[0], cols[1] }, DbSpace.Filegroup);
		i0.IsUnique = true;

		IndexDefinition[] indexes = new IndexDefinition[1];
		indexes[0] = i0;

		// The table is placed in DbSpace.Filegroup, as is its index.
		return new TableDefinition("dashboardxcategory", cols, indexes, DbSpace.Filegroup, typeof(dashboardxcategory), "dranerel");

	}
}
}
