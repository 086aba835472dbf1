/*
 * Maps rows of the lbimsusergxlb table, each pairing a usergroupnum with a lockboxnum; nothing
 * here stops one group from appearing in several rows. It uses the same pattern as the other table
 * classes: a static definition built once, typed columns bound to it, and a map action tying the
 * two backing fields to their columns. Neither column is primary and SetMaxnumKey assigns nothing,
 * so callers set both numbers themselves. The only index is on usergroupnum.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Object class for binding security groups to lockboxes.
	/// </summary>
	[System.Serializable]
	public sealed class lbimsusergxlb : DataObject
	{
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Class containing the column definitions for the table.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERGROUPNUM, _tableDef);
            public static readonly IntegerColumn LOCKBOXNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LOCKBOXNUM, _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				USERGROUPNUM,
				LOCKBOXNUM
			});
        }

        /// <summary>
        /// Class containing the column names for the table.
        /// </summary>
        public static class ColumnNames
        {
            public const string USERGROUPNUM = "usergroupnum";
            public const string LOCKBOXNUM = "lockboxnum";
        }
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

		private long _usergroupnum = default;
        public long usergroupnum
        {
            get { return _usergroupnum; }
            set { setFieldIfDifferent(ref _usergroupnum, value, nameof(usergroupnum)); }
        }	//DATABASE:usergroupnum INTEGER
		
		private long _lockboxnum = default;
        public long lockboxnum
        {
            get { return _lockboxnum; }
            set { setFieldIfDifferent(ref _lockboxnum, value, nameof(lockboxnum)); }
        }	//DATABASE:lockboxnum INTEGER
		
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if(_tableName == null)
				{
					_tableName = typeof(lbimsusergxlb).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
				objectMapper.MapColumn(ref _lockboxnum, Columns.LOCKBOXNUM);
			});
		}
		
        /// <summary>
        /// Left empty because no column is primary or has a MaxNumKey, so both values stay 0 unless
        /// the caller sets them.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
			// No keys set for this object; can omit setting any keys.
		}

        public override bool UseNonStandardKeyGeneration => false;

		/// <summary>
		/// Two non-primary, non-identity integer columns; their Property strings must match the
		/// backing field names.
		/// </summary>
		internal static TableDefinition initTableDef() {
			ColumnDefinition []column = new ColumnDefinition[2];
			column[0] = new ColumnDefinition("usergroupnum", DataType.Integer);
			column[0].Property = "_usergroupnum";
			column[0].IsPrimary = false;
			column[0].IsIdentity = false;
			column[0].MaxNumKey = 0;
			column[1] = new ColumnDefinition("lockboxnum", DataType.Integer);
			column[1].Property = "_lockboxnum";
			column[1].IsPrimary = false;
			column[1].IsIdentity = false;
			column[1].MaxNumKey = 0;

			// A single index on usergroupnum (column 0); lockboxnum has no index of its own in
			// this definition.
			IndexDefinition[] index = new IndexDefinition[1];
			index[0] = new IndexDefinition("lbimsusergxlb1", new ColumnDefinition[] {column[0]}, DbSpace.Data4K);
			return new TableDefinition("lbimsusergxlb", column, index, DbSpace.Data4K, typeof(lbimsusergxlb), "dranerel");
		}

		public lbimsusergxlb() : base() {}
	}
}
