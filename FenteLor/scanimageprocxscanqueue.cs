/*
 * Maps rows of the scanimageprocxscanqueue table, each pairing a queuenum with an imageprocnum,
 * the same column name scanimageproc uses for its key. It follows the same pattern: a static
 * schema from initTableDef, column descriptors bound to it, properties writing through
 * setFieldIfDifferent and a map action binding the two fields by reference. Unlike scanimageproc
 * it generates no key, so both values come from the caller or the mapper.
 */
using System;

using Meldanix.Types;
using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable()]
	public sealed class scanimageprocxscanqueue : DataObject
	{
		/// <summary>
		/// All columns in this table. Provides compile-time safe column names.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn QUEUENUM = DatabaseColumn.Create<IntegerColumn>("queuenum", _tableDef);
			public static readonly IntegerColumn IMAGEPROCNUM = DatabaseColumn.Create<IntegerColumn>("imageprocnum", _tableDef);
			/// <summary>
			/// All keeps the two descriptors in the same order as colDefs and the map action.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				QUEUENUM, IMAGEPROCNUM});
		}


		/// <summary>
		/// Column names for all columns in this table.
		/// Provides compile-time safe column names.
		/// For example, MY_COLUMN = "my_column".
		/// </summary>
		public static class ColumnNames
		{
			public const string QUEUENUM = "queuenum";
			public const string IMAGEPROCNUM = "imageprocnum";
		}

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region Private data object fields
		private long _queuenum;
		private long _imageprocnum;
		#endregion

		#region Data object fields
		public long queuenum { get { return _queuenum; } set { setFieldIfDifferent<long>(ref _queuenum,value,"queuenum"); } }
		public long imageprocnum { get { return _imageprocnum; } set { setFieldIfDifferent<long>(ref _imageprocnum,value,"imageprocnum"); } }
		#endregion

		#region Constructors
		public scanimageprocxscanqueue()
		{
		}
		#endregion

		#region Table definition
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName;
		public static string TableName {
			get { return _tableName??( _tableName = typeof(scanimageprocxscanqueue).Name); }
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _queuenum, Columns.QUEUENUM);
				objectMapper.MapColumn(ref _imageprocnum, Columns.IMAGEPROCNUM);
			});
		}

		/// <summary>
		/// Does nothing: neither key column has a nonzero MaxNumKey, so no value is generated here
		/// and a zero key stays zero.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) { return; }

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] colDefs = new ColumnDefinition[2];
			colDefs[0] = new ColumnDefinition("queuenum", DataType.Int);
			colDefs[0].Property = "_queuenum";
			// Both columns are marked primary, so a row is identified by the pair, and the same
			// queuenum can appear with several different imageprocnum values.
			colDefs[0].IsPrimary = true;
			colDefs[0].IsIdentity = false;
			colDefs[0].MaxNumKey = 0;
			colDefs[1] = new ColumnDefinition("imageprocnum", DataType.Int);
			colDefs[1].Property = "_imageprocnum";
			colDefs[1].IsPrimary = true;
			colDefs[1].IsIdentity = false;
			colDefs[1].MaxNumKey = 0;
			IndexDefinition[] idxDefs = new IndexDefinition[1];
			// The index scanimageprocxscanqueue1 covers only queuenum, the first column of the
			// two-column key.
			idxDefs[0] = new IndexDefinition("scanimageprocxscanqueue1", new ColumnDefinition[]{colDefs[0]}, DbSpace.Index);

			return new TableDefinition("scanimageprocxscanqueue", colDefs, idxDefs, DbSpace.DataDatabaseSpace, typeof(scanimageprocxscanqueue), "dranerel");
		}
		#endregion
	}
}
