/*
 * Maps one row of the ecproductxaction table in the dranerel schema, linking a product number to
 * an action number and holding a sequence value. The static table definition is built once, when
 * the class initializes. The Columns entries, the property setters and the column mapping all
 * refer to it by the same column names. Setters report changes by column name through
 * setFieldIfDifferent, while InitializeColumns binds the backing fields directly by reference. The
 * row is identified by its pair of product and action numbers, and no key is generated for it.
 */
using System;
using Meldanix.Data;
using FenteLor;
namespace FenteLor
{
	[Serializable]
	public sealed class ecproductxaction : DataObject
	{
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn ECPRODUCTNUM = DatabaseColumn.Create<IntegerColumn>("ecproductnum", _tableDef);
			public static readonly IntegerColumn ECACTIONNUM = DatabaseColumn.Create<IntegerColumn>("ecactionnum", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			/// <summary>
			/// All lists the three columns in the same order as the table definition.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
				ECPRODUCTNUM,
				ECACTIONNUM,
				SEQNUM
			);
		}
		
		/// <summary>
		/// These strings must match the names in initTableDef, because the setters pass them to
		/// setFieldIfDifferent to name the column that changed.
		/// </summary>
		public static class ColumnNames
		{
			public const string ECPRODUCTNUM = "ecproductnum";
			public const string ECACTIONNUM = "ecactionnum";
			public const string SEQNUM = "seqnum";
		}
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		private long _ecproductnum;
		private long _ecactionnum;
		private long _seqnum;

		/// <summary>
		/// Gets or sets the 'ecproductnum' column value.
		/// </summary>
		/// <value>
		/// <br>Type: <see cref="System.Int64"/></br>
		/// <br>Native Type: <see cref="Meldanix.Data.DataType.Integer"/></br>
		/// </value>
		public long ecproductnum
		{
			get { return _ecproductnum; }
			set { setFieldIfDifferent(ref _ecproductnum, value, ColumnNames.ECPRODUCTNUM); }
		}

		/// <summary>
		/// Gets or sets the 'ecactionnum' column value.
		/// </summary>
		/// <value>
		/// <br>Type: <see cref="System.Int64"/></br>
		/// <br>Native Type: <see cref="Meldanix.Data.DataType.Integer"/></br>
		/// </value>
		public long ecactionnum
		{
			get { return _ecactionnum; }
			set { setFieldIfDifferent(ref _ecactionnum, value, ColumnNames.ECACTIONNUM); }
		}

		/// <summary>
		/// Gets or sets the 'seqnum' column value.
		/// </summary>
		/// <value>
		/// <br>Type: <see cref="System.Int64"/></br>
		/// <br>Native Type: <see cref="Meldanix.Data.DataType.Integer"/></br>
		/// </value>
		public long seqnum
		{
			get { return _seqnum; }
			set { setFieldIfDifferent(ref _seqnum, value, ColumnNames.SEQNUM); }
		}

		private static string _tableName;
		public static string TableName
		{
			get
			{
				return _tableName ?? (_tableName = typeof(ecproductxaction).Name);
			}
		}
			
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _ecproductnum, Columns.ECPRODUCTNUM);
				objectMapper.MapColumn(ref _ecactionnum, Columns.ECACTIONNUM);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
			});
		}

		/// <summary>
		/// Does nothing: neither key column has a MaxNumKey, so both the product and action numbers
		/// have to be set by the caller before the row is saved.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		#region "Table Definition"
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnArray = new ColumnDefinition[] { new ColumnDefinition("ecproductnum", DataType.Integer)
	, new ColumnDefinition("ecactionnum", DataType.Integer)
	, new ColumnDefinition("seqnum", DataType.Integer) };
			// Product and action numbers together form the primary key, and both have MaxNumKey
			// zero, unlike the single-column keys of the product and item tables.
			columnArray[0].Property = "_ecproductnum"; columnArray[0].IsPrimary = true; columnArray[0].IsIdentity = false; columnArray[0].MaxNumKey = 0;
			columnArray[1].Property = "_ecactionnum"; columnArray[1].IsPrimary = true; columnArray[1].IsIdentity = false; columnArray[1].MaxNumKey = 0;
			columnArray[2].Property = "_seqnum"; columnArray[2].IsPrimary = false; columnArray[2].IsIdentity = false; columnArray[2].MaxNumKey = 0;
			
			// The only index covers both key columns in key order and sits in the data tablespace,
			// the same space the table uses.
			IndexDefinition[] indexArray = new IndexDefinition[]{
				new IndexDefinition("ecproductxaction1", new ColumnDefinition[]{ columnArray[0], columnArray[1] }, DbSpace.DataTablespace) };
			return new TableDefinition(
				tableName: "ecproductxaction",
				columns: columnArray,
				indexes: indexArray,
				dbspace: DbSpace.DataTablespace,
				dataObjectType: typeof(FenteLor.ecproductxaction),
				schemaName: "dranerel");
		} // END: initTableDef()

		#endregion
	}
}
