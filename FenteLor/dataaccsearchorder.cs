//MACHINE GENERATED FILE. DO NOT HAND EDIT!
using System;
using Meldanix.Data;
using System.ComponentModel;

namespace FenteLor
{
	/// <summary>
	/// Exposes database access functions for accessing the dataaccsearchorder table.
	/// This class should not be used directly by customers.
	/// </summary>
	[Serializable]
	public sealed class dataaccsearchorder : DataObject
	{
		/// <summary>
		/// keeps the base class from attempting to find tabledefs from subclasses
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		/// <summary>
		/// Returns the shared definition built once by the static initializer.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
			
		public static class Columns
		{
			/// <summary>
			/// The column objects depend on _tableDef having been set by the outer class's static
			/// initializer.
			/// </summary>
			public static readonly IntegerColumn DALOCNUM = DatabaseColumn.Create<IntegerColumn>("dalocnum", _tableDef);
			public static readonly IntegerColumn ORDERDALOCNUM = DatabaseColumn.Create<IntegerColumn>("orderdalocnum", _tableDef);
			public static readonly IntegerColumn DISKSEARCHORDER = DatabaseColumn.Create<IntegerColumn>("disksearchorder", _tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(DALOCNUM, ORDERDALOCNUM, DISKSEARCHORDER);
		}
		
		public static class ColumnNames
		{
			public const string DALOCNUM = "dalocnum";
			public const string ORDERDALOCNUM = "orderdalocnum";
			public const string DISKSEARCHORDER = "disksearchorder";
		}
						
		private long _dalocnum;
		public long dalocnum
		{
			get
			{
				return _dalocnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _dalocnum, value, "dalocnum");
			}
		}
		
		private long _orderdalocnum;
		public long orderdalocnum
		{
			get
			{
				return _orderdalocnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _orderdalocnum, value, "orderdalocnum");
			}
		}
		
		private long _disksearchorder;
		public long disksearchorder
		{
			get
			{
				return _disksearchorder;
			}
			set
			{
				setFieldIfDifferent<long>(ref _disksearchorder, value, "disksearchorder");
			}
		}
		
		
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(dataaccsearchorder).Name;
				}
				
				return _tableName;
			}
		}
		/// <summary>
		/// Used to initialize non-nullable column defaults to reasonable default values. This is necessary for the 
		/// column to behave properly when inserted into the database.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				// Field names here must match the Property strings in initTableDef.
				objectMapper.MapColumn(ref _dalocnum, Columns.DALOCNUM);
				objectMapper.MapColumn(ref _orderdalocnum, Columns.ORDERDALOCNUM);
				objectMapper.MapColumn(ref _disksearchorder, Columns.DISKSEARCHORDER);
			});
		}
		
		/// <summary>
		/// Empty because no column has a MaxNumKey; the caller supplies all values.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		
		public override bool UseNonStandardKeyGeneration => false;

		/// <summary>
		/// Defines this table Definition.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Initialize the columns
			ColumnDefinition[] columns = new ColumnDefinition[3];
			
			columns[0] = new ColumnDefinition("dalocnum", DataType.Integer);
			columns[0].Property = "_dalocnum";
			// No column is primary and no index is defined, so nothing in this definition prevents
			// duplicate rows.
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new ColumnDefinition("orderdalocnum", DataType.Integer);
			columns[1].Property = "_orderdalocnum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("disksearchorder", DataType.Integer);
			columns[2].Property = "_disksearchorder";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			
			// The array is empty rather than null, so the table definition gets a valid,
			// index-free array.
			IndexDefinition[] indices = new IndexDefinition[0];
			// Create the Table Definition
			return new TableDefinition("dataaccsearchorder", columns, indices, DbSpace.Index, typeof(dataaccsearchorder), "dranerel");
		}
		
		
	}
}
