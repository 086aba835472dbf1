/*
 * Maps one row of the amagendaitemxid table to an object with five long fields, whose primary key
 * is the pair agendaitemnum and itemnum. A static initializer builds the schema with initTableDef.
 * GetTableDefinition returns it, and the Columns entries are created from it. InitializeColumns
 * binds each backing field by reference to its column, and setters route changes through
 * setFieldIfDifferent. No key is generated here, because SetMaxnumKey has an empty body.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class amagendaitemxid : DataObject
	{
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		private long _agendaitemnum;
		public long agendaitemnum
		{
			get
			{
				return _agendaitemnum;
			}
			set
			{
				// One half of the two-column primary key; the setter reports changes under the
				// agendaitemnum name.
				setFieldIfDifferent(ref _agendaitemnum, value, ColumnNames.AGENDAITEMNUM);
			}
		}

		private long _itemnum;
		public long itemnum
		{
			get
			{
				return _itemnum;
			}
			set
			{
				// The other half of the primary key. Since SetMaxnumKey assigns nothing, this
				// value only comes from the caller or from a loaded row.
				setFieldIfDifferent(ref _itemnum, value, ColumnNames.ITEMNUM);
			}
		}

		private long _seqnum;
		public long seqnum
		{
			get
			{
				return _seqnum;
			}
			set
			{
				setFieldIfDifferent(ref _seqnum, value, ColumnNames.SEQNUM);
			}
		}

		private long _flags;
		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
			}
		}

		private long _aidoctypeenum;
		public long aidoctypeenum
		{
			get
			{
				return _aidoctypeenum;
			}
			set
			{
				setFieldIfDifferent(ref _aidoctypeenum, value, ColumnNames.AIDOCTYPEENUM);
			}
		}

		private static string _tableName;
		public new static string TableName
		{
			get 
			{
				// Computed on first read from the class name, which matches the "amagendaitemxid"
				// table name given in initTableDef.
				if (amagendaitemxid._tableName == null)
				{
					amagendaitemxid._tableName = typeof(amagendaitemxid).Name;
				}
				return amagendaitemxid._tableName;
			}
		}


		/// <summary>
		/// Binds the backing fields, not the properties, by reference to their columns, in
		/// definition order.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction( objectMapper =>
			{
				objectMapper.MapColumn(ref _agendaitemnum, Columns.AGENDAITEMNUM);
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _aidoctypeenum, Columns.AIDOCTYPEENUM);
			});
		}

		/// <summary>
		/// Does nothing. Both key columns keep whatever value was assigned, including 0 if none was
		/// set.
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

		/// <summary>
		/// Built from _tableDef, so first use triggers the outer static initializer; All holds the
		/// five columns in definition order.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn AGENDAITEMNUM = DatabaseColumn.Create<IntegerColumn>("agendaitemnum", amagendaitemxid._tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", amagendaitemxid._tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", amagendaitemxid._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", amagendaitemxid._tableDef);
			public static readonly IntegerColumn AIDOCTYPEENUM = DatabaseColumn.Create<IntegerColumn>("aidoctypeenum", amagendaitemxid._tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { AGENDAITEMNUM, ITEMNUM, SEQNUM, FLAGS, AIDOCTYPEENUM });
		}

		/// <summary>
		/// These must match the column names in Columns and initTableDef, since setters pass them
		/// to setFieldIfDifferent.
		/// </summary>
		public static class ColumnNames
		{
			public const string AGENDAITEMNUM = "agendaitemnum";
			public const string ITEMNUM = "itemnum";
			public const string SEQNUM = "seqnum";
			public const string FLAGS = "flags";
			public const string AIDOCTYPEENUM = "aidoctypeenum";
		}

		/// <summary>
		/// Shared by all instances and created once, when the class is first used.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		public amagendaitemxid() { }

		internal static TableDefinition initTableDef()
		{
			  // Both agendaitemnum and itemnum are marked IsPrimary, forming a composite key.
			  // Every MaxNumKey here is 0, which matches the empty SetMaxnumKey.
			  ColumnDefinition[] columnsFor_amagendaitemxid = new ColumnDefinition[]
			  {
				  new ColumnDefinition("agendaitemnum", DataType.Integer) {Property = "_agendaitemnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				  new ColumnDefinition("itemnum", DataType.Integer) {Property = "_itemnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				  new ColumnDefinition("seqnum", DataType.Integer) {Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				  new ColumnDefinition("flags", DataType.Integer) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				  new ColumnDefinition("aidoctypeenum", DataType.Integer) {Property = "_aidoctypeenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
			  };
						// One index per key column, neither marked unique, because under a
						// two-column key either id alone may repeat; for example, agendaitemnum 5
						// can appear with itemnum 1 and itemnum 2.
						IndexDefinition[] indexesFor_amagendaitemxid = new IndexDefinition[]
  {
				  new IndexDefinition("amagendaitemxid1", new ColumnDefinition[] { columnsFor_amagendaitemxid[0] }, DbSpace.Main),
				  new IndexDefinition("amagendaitemxid2", new ColumnDefinition[] { columnsFor_amagendaitemxid[1] }, DbSpace.Main),
			};
			// The table and both of its indexes are placed in DbSpace.Main.
			return new TableDefinition("amagendaitemxid", columnsFor_amagendaitemxid, indexesFor_amagendaitemxid, DbSpace.Main, typeof(amagendaitemxid), "dranerel");
		}
	}
}
