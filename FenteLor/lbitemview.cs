/*
 * Maps one row of the lbitemview table onto a serializable DataObject with three fields:
 * itemviewnum, itemviewname and lockboxnum. initTableDef builds the table definition once, when
 * the type is first used. The nested Columns objects, the mapper lambda in InitializeColumns and
 * the property setters all work against that one shared definition. Before a new row is stored,
 * SetMaxnumKey fills itemviewnum from KeyGenerator, but only while it is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Summary description for lbitemview.
	/// </summary>
	[Serializable]
	public sealed class lbitemview : DataObject
	{
		public lbitemview()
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
			/// The column name must match the name given in initTableDef and in ColumnNames.
			/// Renaming a column means changing all three places.
			/// </summary>
			public static readonly IntegerColumn ITEMVIEWNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemviewnum",_tableDef);
			public static readonly CharColumn ITEMVIEWNAME = Meldanix.Data.DatabaseColumn.Create<CharColumn>("itemviewname",_tableDef);
			public static readonly IntegerColumn LOCKBOXNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("lockboxnum",_tableDef);

			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(ITEMVIEWNUM, ITEMVIEWNAME, LOCKBOXNUM);
		}

		public static class ColumnNames
		{
			public const string ITEMVIEWNUM = "itemviewnum";
			public const string ITEMVIEWNAME = "itemviewname";
			public const string LOCKBOXNUM = "lockboxnum";
		}

		private long _itemviewnum;
		public long itemviewnum
		{
			get { return _itemviewnum; }
			set { setFieldIfDifferent(ref _itemviewnum, value, "itemviewnum"); }
		}
		/// <summary>
		/// The field starts at the shared default string rather than null, so a new object has a
		/// defined name before it is mapped or assigned.
		/// </summary>
		private string _itemviewname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string itemviewname
		{
			get { return _itemviewname; }
			set { setFieldIfDifferent(ref _itemviewname, value, "itemviewname"); }
		}
		private long _lockboxnum;
		public long lockboxnum
		{
			get { return _lockboxnum; }
			set { setFieldIfDifferent(ref _lockboxnum, value, "lockboxnum"); }
		}
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(lbitemview).Name;
				}
				return _tableName;
			}
		}
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// The fields are passed by ref, so the mapper reads and writes the backing fields
			// directly instead of going through the property setters.
			builder.SetMapAction((IDataObjectMapper objectMapper) => { 
			objectMapper.MapColumn(ref _itemviewnum, Columns.ITEMVIEWNUM);
			objectMapper.MapColumn(ref _itemviewname, Columns.ITEMVIEWNAME);
			objectMapper.MapColumn(ref _lockboxnum, Columns.LOCKBOXNUM);
			});
		}
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero means no key has been assigned yet. An existing key, such as 27 loaded from a
			// row, is kept, so a second call does not assign a second key.
			if (_itemviewnum == 0)
			{
				// The key is assigned through the property rather than the field, so the change
				// passes through setFieldIfDifferent like any other edit.
				itemviewnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ItemView);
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
			cols[0] = new ColumnDefinition("itemviewnum", DataType.Integer);
			// This holds the backing field's name exactly as declared. Keep it in step if
			// _itemviewnum is renamed.
			cols[0].Property = "_itemviewnum";
			cols[0].IsPrimary = true;
			cols[0].IsIdentity = false;
			// Only the primary key column has a nonzero MaxNumKey here. The other two columns use
			// 0.
			cols[0].MaxNumKey = 141;
			cols[1] = new ColumnDefinition("itemviewname", DataType.Char, 50);
			cols[1].Property = "_itemviewname";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			cols[2] = new ColumnDefinition("lockboxnum", DataType.Integer);
			cols[2].Property = "_lockboxnum";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			IndexDefinition[] indexes = new IndexDefinition[1];
			// This is a single index over the primary key column.
			indexes[0] = new IndexDefinition("lbitemview1",new ColumnDefinition[] { cols[0] }, DbSpace.AppLarge);
			return new TableDefinition("lbitemview", cols, indexes, DbSpace.AppLarge, typeof(lbitemview), "dranerel");
		}
	}
}
