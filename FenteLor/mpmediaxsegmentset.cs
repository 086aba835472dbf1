/*
 * Describes one row of the mpmediaxsegmentset table, which pairs a media number with a segment set
 * number. The static TableDefinition from initTableDef is created once. It backs
 * GetTableDefinition and seeds the nested Columns entries, and InitializeColumns binds both
 * private fields by reference to those entries. Both the table and its one index are placed in
 * DbSpace.HistoryFileSpace, not the DataDbSpace that mpmediatypexchannel uses.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
	/// <summary>
	/// Standard data object for mpmediaxsegmentset
	/// </summary>
	[Serializable]
	public sealed class mpmediaxsegmentset : DataObject
	{
		private long _mpmedianum;
		private long _mpsegmentsetnum;
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		public static class Columns
		{
			public static readonly IntegerColumn MPMEDIANUM = DatabaseColumn.Create<IntegerColumn>("mpmedianum", _tableDef);
			public static readonly IntegerColumn MPSEGMENTSETNUM = DatabaseColumn.Create<IntegerColumn>("mpsegmentsetnum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
			    MPMEDIANUM,
			    MPSEGMENTSETNUM});
		}
		
		public static class ColumnNames
		{
			public const string MPMEDIANUM = "mpmedianum";
			public const string MPSEGMENTSETNUM = "mpsegmentsetnum";
		}
		
		#region Properties
		public long mpmedianum
		{
			get { return _mpmedianum; }
			set { setFieldIfDifferent<long>(ref _mpmedianum, value, "mpmedianum"); }
		}
		
		public long mpsegmentsetnum
		{
			get { return _mpsegmentsetnum; }
			set { setFieldIfDifferent<long>(ref _mpsegmentsetnum, value, "mpsegmentsetnum"); }
		}
		#endregion

		#region Static
		private static string _tableName = null;
		public static string TableName
		{
			get
			{
				// Set lazily to the class name, the same string initTableDef gives as the table
				// name.
				if (_tableName == null)
				{
					_tableName = typeof(mpmediaxsegmentset).Name;
				}
				
				return _tableName;
			}
		}
		#endregion

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				// Both fields are listed, in the same order as the definitions in initTableDef.
				objectMapper.MapColumn(ref _mpmedianum, Columns.MPMEDIANUM);
				objectMapper.MapColumn(ref _mpsegmentsetnum, Columns.MPSEGMENTSETNUM);
			});
		}
		
		#region Initialization
		/// <summary>
		/// This function sets the maxnum key for any keys set to MAXNUM_KEY.
		/// </summary>
		/// <param name="dataSourceName">The data source for accessing the database.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
	    {
		    get  { return false; }
		}

		internal static TableDefinition initTableDef()
		{
			// Neither column is primary or carries a MaxNumKey, which is why SetMaxnumKey has an
			// empty body and no number is generated for a new row.
			ColumnDefinition[] columnDefs = new ColumnDefinition[]
			{
				new ColumnDefinition("mpmedianum", DataType.INTEGER)
				{
					Property = "_mpmedianum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("mpsegmentsetnum", DataType.INTEGER)
				{
					Property = "_mpsegmentsetnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			
			
			// Covers both columns, located by their positions 0 and 1 in columnDefs; no IsUnique
			// is set on it.
			IndexDefinition[] indexDefs = new IndexDefinition[]
			{
				new IndexDefinition("mpmediaxsegmentset1", new ColumnDefinition[] { columnDefs[0], columnDefs[1] }, DbSpace.HistoryFileSpace)
			};
			
			
			return new TableDefinition("mpmediaxsegmentset", columnDefs, indexDefs, DbSpace.HistoryFileSpace, typeof(mpmediaxsegmentset), "dranerel");
		}
		#endregion

		public mpmediaxsegmentset()
		{
		}
	}
}
