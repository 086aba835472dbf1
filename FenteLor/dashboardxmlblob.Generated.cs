/*
 * Maps a dashboardxmlblob row onto a serializable DataObject. The row holds an obblobnum and
 * seqnum pair as a composite primary key, plus string content in obblobdata. Because the key has
 * two parts, one obblobnum can appear in several rows, told apart by seqnum. Field changes go
 * through setFieldIfDifferent, InitializeColumns binds the fields by reference for the mapper, and
 * initTableDef builds the static schema once. SetMaxnumKey is empty, so no key value is generated
 * here.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;

using FenteLor;
namespace FenteLor {

		/// <summary>
		/// Represents a record in the dashboardxmlblob table.
		/// </summary>
		[Serializable]
		public sealed class dashboardxmlblob : DataObject {
		#region Fields



			private long _obblobnum = Common.Default.ONBASE_DEFAULT_INTEGER;
			private long _seqnum = Common.Default.ONBASE_DEFAULT_INTEGER;
			/// <summary>
			/// Holds the text of the obblobdata column, which initTableDef declares with 64000 as
			/// its third argument.
			/// </summary>
			private string _obblobdata = Common.Default.ONBASE_DEFAULT_STRING;

		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		#endregion // Fields

		#region Properties

		/// <summary>
		/// Gets or sets the Obblobnum.
		/// </summary>
		public long obblobnum {
			get {
				return _obblobnum;
			}
			set {
				setFieldIfDifferent<long>(ref _obblobnum, value, dashboardxmlblob.ColumnNames.OBBLOBNUM);
			}
		}
		/// <summary>
		/// Gets or sets the Seqnum.
		/// </summary>
		public long seqnum {
			get {
				return _seqnum;
			}
			set {
				setFieldIfDifferent<long>(ref _seqnum, value, dashboardxmlblob.ColumnNames.SEQNUM);
			}
		}
		/// <summary>
		/// Gets or sets the Obblobdata.
		/// </summary>
		public string obblobdata {
			get {
				return _obblobdata;
			}
			set {
				setFieldIfDifferent<string>(ref _obblobdata, value, dashboardxmlblob.ColumnNames.OBBLOBDATA);
			}
		}
		/// <summary>
		/// The name of the table, as known by the database.
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(dashboardxmlblob).Name;
				}
				return _tableName;
			}
		}
		#endregion // Properties

	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	{
		builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
		{
			// The order matches Columns.All and the cols array in initTableDef.
			objectMapper.MapColumn(ref this._obblobnum, dashboardxmlblob.Columns.OBBLOBNUM);
			objectMapper.MapColumn(ref this._seqnum, dashboardxmlblob.Columns.SEQNUM);
			objectMapper.MapColumn(ref this._obblobdata, dashboardxmlblob.Columns.OBBLOBDATA);
		});
	}

	/// <summary>
	/// Empty: obblobnum and seqnum keep whatever the caller or mapper assigned.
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
			public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>("obblobdata", _tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				OBBLOBNUM,
				SEQNUM,
				OBBLOBDATA
			});
		}

		public static class ColumnNames
			{
				public const string OBBLOBNUM = "obblobnum";
				public const string SEQNUM = "seqnum";
				public const string OBBLOBDATA = "obblobdata";
			}



	internal static TableDefinition initTableDef()
	{
		ColumnDefinition c0 = new ColumnDefinition("obblobnum", DataType.Integer);
		c0.Property = "_obblobnum";
		// obblobnum and seqnum both carry IsPrimary, which forms a two-part key.
		c0.IsPrimary = true;
		c0.IsIdentity = false;
		c0.MaxNumKey = 0;

		ColumnDefinition c1 = new ColumnDefinition("seqnum", DataType.Integer);
		c1.Property = "_seqnum";
		c1.IsPrimary = true;
		c1.IsIdentity = false;
		c1.MaxNumKey = 0;

		ColumnDefinition c2 = new ColumnDefinition("obblobdata", DataType.Varchar, 64000);
		c2.Property = "_obblobdata";
		c2.IsPrimary = false;
		c2.IsIdentity = false;
		c2.MaxNumKey = 0;

		ColumnDefinition[] cols = new ColumnDefinition[3];
		cols[0] = c0;
		cols[1] = c1;
		cols[2] = c2;

		// Index on obblobnum alone, the leading key column, with IsUnique unset, since one
		// obblobnum can repeat across seqnum values.
		IndexDefinition i0 = new IndexDefinition("dashboardxmlblob1", new ColumnDefinition[] { cols[0] }, DbSpace.Filegroup);

		IndexDefinition[] indexes = new IndexDefinition[1];
		indexes[0] = i0;

		// The table and its index both go in DbSpace.Filegroup.
		return new TableDefinition("dashboardxmlblob", cols, indexes, DbSpace.Filegroup, typeof(dashboardxmlblob), "dranerel");

	}
}
}
