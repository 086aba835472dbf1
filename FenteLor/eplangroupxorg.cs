using Meldanix.Data;
using System;
using System.Collections.Generic;

namespace FenteLor
{
	/// <summary>
	/// DataObject representing the eplangroupxorg table.
	/// </summary>
	[Serializable]
	public sealed class eplangroupxorg : DataObject
	{
		/// <summary>
		/// This link table has no key column of its own; a row is identified only by the group and
		/// organization pair.
		/// </summary>
		private long _ecgroupnum;
		private long _eporgnum;
		private static string _tableName = null;

		/// <summary>
		/// Method to retrieve the TableDefinition to use for table creation.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

        #region Database Fields

		/// <summary>
		/// Both values are assigned by the caller; nothing here generates them.
		/// </summary>
		public long ecgroupnum
		{
			get
			{
				return _ecgroupnum;
			}

			set
			{
				this.setFieldIfDifferent(ref _ecgroupnum, value, ColumnNames.ECGROUPNUM);
			}
		}

		public long eporgnum
		{
			get
			{
				return _eporgnum;
			}

			set
			{
				this.setFieldIfDifferent(ref _eporgnum, value, ColumnNames.EPORGNUM);
			}
		}
        #endregion

        #region Query Helpers
		/// <summary>
		/// Class that represents the columns of the eplangroupxorg DataObject.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn ECGROUPNUM = DatabaseColumn.Create<IntegerColumn>(eplangroupxorg.ColumnNames.ECGROUPNUM, eplangroupxorg._tableDef);
			public static readonly IntegerColumn EPORGNUM = DatabaseColumn.Create<IntegerColumn>(eplangroupxorg.ColumnNames.EPORGNUM, eplangroupxorg._tableDef);
			/// <summary>
			/// All holds only the two link columns, in table order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create
				(
					(IEnumerable<DatabaseColumn>)new DatabaseColumn[]
					{
						ECGROUPNUM,
						EPORGNUM
					}
				);
		}

		/// <summary>
		/// Class that represents the column names of the eplangroupxorg DataObject.
		/// </summary>
		public static class ColumnNames
		{
			public const string ECGROUPNUM = "ecgroupnum";
			public const string EPORGNUM = "eporgnum";
		}
		#endregion

		#region Table Properties

		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(eplangroupxorg).Name;
				}
				return _tableName;
			}
		}
		#endregion

        #region Database Column Map
		/// <summary>
		/// Initializes columns for a DataObject.
		/// </summary>
		/// <remarks>Not intended for direct use by Developer Toolkit Users</remarks>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Both fields are mapped by ref, so loaded values skip the setters' change tracking.
			builder.SetMapAction(
				delegate (IDataObjectMapper objectMapper)
				{
					objectMapper.MapColumn(ref _ecgroupnum, Columns.ECGROUPNUM);
					objectMapper.MapColumn(ref _eporgnum, Columns.EPORGNUM);
				}
			);
		}

		/// <summary>
		/// Sets key values provided by MAXNUM.
		/// </summary>
		/// <param name="dataSourceName">The name of the data source.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		#endregion

		#region Non-Standard Key Information
		/// <summary>
		/// Gets whether this data object uses non-standard key generation.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		#endregion

		#region TableDefinition
		/// <summary>
		/// Defines the table to use for generation.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Configures the table to use for generation.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Neither column is primary and both have MaxNumKey 0, matching the empty
			// SetMaxnumKey.
			ColumnDefinition[] columns = new ColumnDefinition[2];
			columns[0] = new ColumnDefinition("ecgroupnum", Meldanix.Data.DataType.INTEGER);
			columns[0].Property = "_ecgroupnum";
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new ColumnDefinition("eporgnum", Meldanix.Data.DataType.INTEGER);
			columns[1].Property = "_eporgnum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			IndexDefinition[] indices = new IndexDefinition[1];
			// The composite index is not marked unique, so the same group and organization pair
			// can be stored more than once.
			indices[0] = new IndexDefinition("eplangroupxorg1", new ColumnDefinition[] { columns[0], columns[1] }, Meldanix.Data.DbSpace.DefaultIndTableSpace);
			return new TableDefinition("eplangroupxorg", columns, indices, Meldanix.Data.DbSpace.DefaultIndTableSpace, typeof(eplangroupxorg), "dranerel");
		}
		#endregion
	}
}
