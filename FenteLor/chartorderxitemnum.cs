/*
 * Maps rows of the chartorderxitemnum table, which pairs an itemnum with an ordernum and carries a
 * flags value, all stored as long. It follows the same pattern as chartorder: setters go through
 * setFieldIfDifferent, InitializeColumns binds the fields to the Columns descriptors, and
 * initTableDef supplies the static schema that those descriptors read. No column is primary and
 * none has a MaxNumKey, so SetMaxnumKey generates nothing and every value comes from the caller.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
    
    [global::System.SerializableAttribute()]
    public sealed class chartorderxitemnum : DataObject
    {
        /// <summary>
        /// All three fields start at 0, and nothing in this type replaces that before the caller
        /// assigns them.
        /// </summary>
        private long _itemnum;
        private long _flags;
        private long _ordernum;
        	[System.NonSerialized]
		 private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
                public long itemnum
        {
            get { return _itemnum; }
            set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
        }
                public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
                public long ordernum
        {
            get { return _ordernum; }
            set { setFieldIfDifferent(ref _ordernum, value, "ordernum"); }
        }

        public static string TableName
        {
            get 
            {
                if(_tableName == null)
                {
                    _tableName = typeof(chartorderxitemnum).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Binds the fields in colDef order: itemnum, flags, then ordernum.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) => 
                {
                    objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                    objectMapper.MapColumn(ref _ordernum, Columns.ORDERNUM);
                }
            );

        }

        /// <summary>
        /// Empty because the table has no generated key column: every MaxNumKey in initTableDef is
        /// 0 and no column is primary.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
                    }

        public override bool UseNonStandardKeyGeneration 
        { 
            get { return false; }
        }

        /// <summary>
        /// Three long columns with IsPrimary false throughout, so rows have no single-column
        /// identity here.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
			ColumnDefinition[] colDef = new ColumnDefinition[3];
			colDef[0] = new ColumnDefinition("itemnum", DataType.Long); 
			colDef[0].Property = "_itemnum";
			colDef[0].IsPrimary = false;
			colDef[0].IsIdentity = false;
			colDef[0].MaxNumKey = 0;
			colDef[1] = new ColumnDefinition("flags", DataType.Long); 
			colDef[1].Property = "_flags";
			colDef[1].IsPrimary = false;
			colDef[1].IsIdentity = false;
			colDef[1].MaxNumKey = 0;
			colDef[2] = new ColumnDefinition("ordernum", DataType.Long); 
			colDef[2].Property = "_ordernum";
			colDef[2].IsPrimary = false;
			colDef[2].IsIdentity = false;
			colDef[2].MaxNumKey = 0;
			IndexDefinition[] indexes = new IndexDefinition[1];
			// Composite index with itemnum first and ordernum second; flags is left out. Unlike
			// chartorder1, IsUnique is never set on it.
			indexes[0] = new IndexDefinition("chartorderxitemnum1", new ColumnDefinition[] { colDef[0], colDef[2] }, DbSpace.Dranerel1);
            return new TableDefinition("chartorderxitemnum", colDef, indexes, DbSpace.Dranerel1, typeof(chartorderxitemnum), "dranerel");
        }    
        
        /// <summary>
        /// Each descriptor is resolved from _tableDef by name, so each must match a column name in
        /// initTableDef.
        /// </summary>
        public static class Columns
        {
			public readonly static IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public readonly static IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public readonly static IntegerColumn ORDERNUM = DatabaseColumn.Create<IntegerColumn>("ordernum", _tableDef);

			public readonly static AllColumns All = DatabaseColumn.Create(ITEMNUM,
			FLAGS,
			ORDERNUM);
        }

        public static class ColumnNames
        {
			public const string ITEMNUM = "itemnum";
			public const string FLAGS = "flags";
			public const string ORDERNUM = "ordernum";		
        }
    }
}
