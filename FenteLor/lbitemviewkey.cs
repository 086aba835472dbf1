/*
 * Maps one row of the lbitemviewkey table onto a serializable DataObject with four fields.
 * itemviewkeynum is the primary key, and itemviewnum, keytypenum and seqnum are plain integers.
 * initTableDef builds the static table definition on first use of the type, and the Columns
 * objects and the InitializeColumns mapper are both bound to it. SetMaxnumKey fills itemviewkeynum
 * from KeyGenerator when it is zero, and otherwise leaves it alone.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Summary description for lbitemviewkey.
	/// </summary>
	[Serializable]
	public sealed class lbitemviewkey : DataObject
	{
		public lbitemviewkey()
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
			public static readonly IntegerColumn ITEMVIEWKEYNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemviewkeynum",_tableDef);
			public static readonly IntegerColumn ITEMVIEWNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemviewnum",_tableDef);
			public static readonly IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("keytypenum",_tableDef);
			public static readonly IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("seqnum",_tableDef);

			/// <summary>
			/// All lists the columns in the same order as the cols array in initTableDef and the
			/// MapColumn calls below.
			/// </summary>
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(ITEMVIEWKEYNUM, ITEMVIEWNUM, KEYTYPENUM, SEQNUM);
		}

		public static class ColumnNames
		{
			public const string ITEMVIEWKEYNUM = "itemviewkeynum";
			public const string ITEMVIEWNUM = "itemviewnum";
			public const string KEYTYPENUM = "keytypenum";
			public const string SEQNUM = "seqnum";
		}

		private long _itemviewkeynum;
		public long itemviewkeynum
		{
			get { return _itemviewkeynum; }
			set { setFieldIfDifferent(ref _itemviewkeynum, value, "itemviewkeynum"); }
		}
		private long _itemviewnum;
		public long itemviewnum
		{
			get { return _itemviewnum; }
			set { setFieldIfDifferent(ref _itemviewnum, value, "itemviewnum"); }
		}
		private long _keytypenum;
		public long keytypenum
		{
			get { return _keytypenum; }
			set { setFieldIfDifferent(ref _keytypenum, value, "keytypenum"); }
		}
		private long _seqnum;
		public long seqnum
		{
			get { return _seqnum; }
			set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
		}
		private static string _tableName;
		/// <summary>
		/// The value is cached on first read from the class name, which is the same string passed
		/// as the table name in initTableDef.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(lbitemviewkey).Name;
				}
				return _tableName;
			}
		}
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// The four fields are passed by ref, so mapping writes them directly and does not go
			// through setFieldIfDifferent.
			builder.SetMapAction((IDataObjectMapper objectMapper) => { 
			objectMapper.MapColumn(ref _itemviewkeynum, Columns.ITEMVIEWKEYNUM);
			objectMapper.MapColumn(ref _itemviewnum, Columns.ITEMVIEWNUM);
			objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
			objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
			});
		}
		public override void SetMaxnumKey(string dataSourceName)
		{
			// The check uses the field, not the property. A nonzero key from a loaded row, such as
			// 512, is kept, and only a still-zero key is generated.
			if (_itemviewkeynum == 0)
			{
				// The key goes through the property setter, so the new key is recorded the same
				// way as an ordinary edit.
				itemviewkeynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ItemViewKey);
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
			ColumnDefinition[] cols = new ColumnDefinition[4];
			cols[0] = new ColumnDefinition("itemviewkeynum", DataType.Integer);
			// This must spell the backing field's name exactly. Keep it in step with
			// _itemviewkeynum if that field is renamed.
			cols[0].Property = "_itemviewkeynum";
			cols[0].IsPrimary = true;
			cols[0].IsIdentity = false;
			// The primary key column is the only one with a nonzero MaxNumKey. The other three
			// columns use 0.
			cols[0].MaxNumKey = 142;
			cols[1] = new ColumnDefinition("itemviewnum", DataType.Integer);
			cols[1].Property = "_itemviewnum";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			cols[2] = new ColumnDefinition("keytypenum", DataType.Integer);
			cols[2].Property = "_keytypenum";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			cols[3] = new ColumnDefinition("seqnum", DataType.Integer);
			cols[3].Property = "_seqnum";
			cols[3].IsPrimary = false;
			cols[3].IsIdentity = false;
			cols[3].MaxNumKey = 0;
			IndexDefinition[] indexes = new IndexDefinition[2];
			// The first index covers itemviewnum (cols[1]), not the primary key.
			indexes[0] = new IndexDefinition("lbitemviewkey1",new ColumnDefinition[] { cols[1] }, DbSpace.AppLarge);
			// The second index covers the primary key column, itemviewkeynum.
			indexes[1] = new IndexDefinition("lbitemviewkey2",new ColumnDefinition[] { cols[0] }, DbSpace.AppLarge);
			return new TableDefinition("lbitemviewkey", cols, indexes, DbSpace.AppLarge, typeof(lbitemviewkey), "dranerel");
		}
	}
}
