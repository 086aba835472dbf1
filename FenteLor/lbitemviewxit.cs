/*
 * Maps one row of the lbitemviewxit table onto a serializable DataObject with three integer
 * fields: itemviewitnum as the primary key, plus itemviewnum and itemtypenum. The table definition
 * is built once in the type initializer. The Columns objects, the mapper in InitializeColumns and
 * the setters all share that definition. SetMaxnumKey draws a key from KeyGenerator for
 * itemviewitnum only when the field is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Summary description for lbitemviewxit.
	/// </summary>
	[Serializable]
	public sealed class lbitemviewxit : DataObject
	{
		public lbitemviewxit()
		{
		}
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public static class Columns
		{
			/// <summary>
			/// The column name here must match initTableDef and ColumnNames, because all three
			/// refer to the same column by string.
			/// </summary>
			public static readonly IntegerColumn ITEMVIEWITNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemviewitnum",_tableDef);
			public static readonly IntegerColumn ITEMVIEWNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemviewnum",_tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemtypenum",_tableDef);

			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(ITEMVIEWITNUM, ITEMVIEWNUM, ITEMTYPENUM);
		}

		public static class ColumnNames
		{
			public const string ITEMVIEWITNUM = "itemviewitnum";
			public const string ITEMVIEWNUM = "itemviewnum";
			public const string ITEMTYPENUM = "itemtypenum";
		}

		private long _itemviewitnum;
		public long itemviewitnum
		{
			get { return _itemviewitnum; }
			set { setFieldIfDifferent(ref _itemviewitnum, value, "itemviewitnum"); }
		}
		private long _itemviewnum;
		public long itemviewnum
		{
			get { return _itemviewnum; }
			set { setFieldIfDifferent(ref _itemviewnum, value, "itemviewnum"); }
		}
		private long _itemtypenum;
		public long itemtypenum
		{
			get { return _itemtypenum; }
			set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
		}
		private static string _tableName;
		/// <summary>
		/// The value is cached on first read and equals the class name, lbitemviewxit, which
		/// matches the table name used in initTableDef.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(lbitemviewxit).Name;
				}
				return _tableName;
			}
		}
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// The fields are passed by ref, so the mapper fills them directly without calling the
			// setters.
			builder.SetMapAction((IDataObjectMapper objectMapper) => { 
			objectMapper.MapColumn(ref _itemviewitnum, Columns.ITEMVIEWITNUM);
			objectMapper.MapColumn(ref _itemviewnum, Columns.ITEMVIEWNUM);
			objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
			});
		}
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero is treated as unassigned. A key already set, such as 88, is left unchanged, so
			// calling this twice does not replace it.
			if (_itemviewitnum == 0)
			{
				// The key is assigned through the property, so it takes the same
				// setFieldIfDifferent path as an ordinary change.
				itemviewitnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ItemViewXIT);
			}
		}
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cols = new ColumnDefinition[3];
			cols[0] = new ColumnDefinition("itemviewitnum", DataType.Integer);
			// This names the backing field as declared. Rename it together with _itemviewitnum.
			cols[0].Property = "_itemviewitnum";
			cols[0].IsPrimary = true;
			cols[0].IsIdentity = false;
			// Only this primary key column has a nonzero MaxNumKey. The other two columns use 0.
			cols[0].MaxNumKey = 154;
			cols[1] = new ColumnDefinition("itemviewnum", DataType.Integer);
			cols[1].Property = "_itemviewnum";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			cols[2] = new ColumnDefinition("itemtypenum", DataType.Integer);
			cols[2].Property = "_itemtypenum";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			IndexDefinition[] indexes = new IndexDefinition[2];
			// The first index covers itemviewnum (cols[1]), and the second covers the primary key
			// column.
			indexes[0] = new IndexDefinition("lbitemviewxit1",new ColumnDefinition[] { cols[1] }, DbSpace.AppLarge);
			indexes[1] = new IndexDefinition("lbitemviewxit2",new ColumnDefinition[] { cols[0] }, DbSpace.AppLarge);
			return new TableDefinition("lbitemviewxit", cols, indexes, DbSpace.AppLarge, typeof(lbitemviewxit), "dranerel");
		}
	}
}
