using Meldanix.Data;
using System;
using System.Collections.Generic;

namespace FenteLor
{
	/// <summary>
	/// DataObject representing the eplangroupxperson table.
	/// </summary>
	[Serializable]
	public sealed class eplangroupxperson : DataObject
	{
		/// <summary>
		/// This link table has no key column of its own; a row is identified only by the group and
		/// person pair.
		/// </summary>
		private long _ecgroupnum;
		private long _eppersonnum;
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
		/// Both values come from the caller; this record never assigns them itself.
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

		public long eppersonnum
		{
			get
			{
				return _eppersonnum;
			}

			set
			{
				this.setFieldIfDifferent(ref _eppersonnum, value, ColumnNames.EPPERSONNUM);
			}
		}
        #endregion

        #region Query Helpers
		/// <summary>
		/// Class that represents the columns of the eplangroupxperson DataObject.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn ECGROUPNUM = DatabaseColumn.Create<IntegerColumn>(eplangroupxperson.ColumnNames.ECGROUPNUM, eplangroupxperson._tableDef);
			public static readonly IntegerColumn EPPERSONNUM = DatabaseColumn.Create<IntegerColumn>(eplangroupxperson.ColumnNames.EPPERSONNUM, eplangroupxperson._tableDef);
			/// <summary>
			/// All holds only the two link columns, in table order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create
				(
					(IEnumerable<DatabaseColumn>)new DatabaseColumn[]
					{
						ECGROUPNUM,
						EPPERSONNUM
					}
				);
		}

		/// <summary>
		/// Class that represents the column names of the eplangroupxperson DataObject.
		/// </summary>
		public static class ColumnNames
		{
			public const string ECGROUPNUM = "ecgroupnum";
			public const string EPPERSONNUM = "eppersonnum";
		}
		#endregion

		#region Table Properties

		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(eplangroupxperson).Name;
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
					objectMapper.MapColumn(ref _eppersonnum, Columns.EPPERSONNUM);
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
			columns[1] = new ColumnDefinition("eppersonnum", Meldanix.Data.DataType.INTEGER);
			columns[1].Property = "_eppersonnum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			IndexDefinition[] indices = new IndexDefinition[1];
			// The composite index is not marked unique, so the same group and person pair can be
			// stored more than once.
			indices[0] = new IndexDefinition("eplangroupxperson1", new ColumnDefinition[] { columns[0], columns[1] }, Meldanix.Data.DbSpace.DefaultIndTableSpace);
			return new TableDefinition("eplangroupxperson", columns, indices, Meldanix.Data.DbSpace.DefaultIndTableSpace, typeof(eplangroupxperson), "dranerel");
		}
		#endregion
	}
}
