using System;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.SqlServer;

using Column = Meldanix.Data.DatabaseColumn;


namespace FenteLor
{
    /// <summary>Maps to the "VolumeItemType" table.</summary>
    [Serializable]
    public sealed class volumeitemtype : DataObject
    {
        /// <summary>
        /// The table definition is built once per type and shared by every instance. It is excluded
        /// from serialization, so only the mapped column values travel with a serialized object.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private long _itemtypenum;
        private long _flags;
        
        private static string _tableName;
        
        /// <summary>
        /// Every instance returns the same shared definition, so changes to it affect all
        /// volumeitemtype objects.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        public long itemtypenum
        {
            get { return _itemtypenum; }
            // The column name passed here must match the mapped column name, or change tracking
            // will report a field the table does not have.
            set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
        }
        
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        
        /// <summary>
        /// Built lazily from the class name, so the value is "volumeitemtype". Renaming the class
        /// changes it.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof (volumeitemtype).Name;
                }

                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field is bound by reference to its column. Adding a column needs a field, a
            // definition entry and a line here.
            builder.SetMapAction(objectMapper =>
                {
                    objectMapper.MapColumn(ref _itemtypenum, volumeitemtype.Columns.ITEMTYPENUM);
                    objectMapper.MapColumn(ref _flags, volumeitemtype.Columns.FLAGS);
                });
        }
        
        /// <summary>
        /// This method is meant to serve as the entry point for when the
        /// keys table fails to update for a given datasource. This method 
        /// can be overridden by DataObjects that do not use the Keys table
        /// to generate primary key values (such as string keys).
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Specifies whether or not this DataObject should use standard
        /// Keys table key generation, or non-standard key generation.
        /// Defaults to false.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// These columns read _tableDef. That field is assigned by the outer class's static
        /// initializer before it can be used here.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ITEMTYPENUM = Column.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn FLAGS = Column.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = Column.Create(ITEMTYPENUM, 
                                                                  FLAGS);
        }

        public static class ColumnNames
        {
            public const string ITEMTYPENUM = "itemtypenum";
            public const string FLAGS = "flags";
        }
        
        
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[2];
            // The Property string must equal the backing field name exactly. Neither column is
            // primary, so rows have no generated key.
            columnDefinitions[0] = new ColumnDefinition("itemtypenum", DataType.Integer){Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0,  };
            columnDefinitions[1] = new ColumnDefinition("flags", DataType.Integer){Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0,  };

            IndexDefinition[] indexDefinitions = new IndexDefinition[1];
            // The index is built on the first column definition, so reordering the array moves the
            // index to another column. It is not marked unique, so duplicate itemtypenum values
            // are allowed.
            indexDefinitions[0] = new IndexDefinition("volumeitemtype1", new ColumnDefinition[] { columnDefinitions[0] }, DbSpace.Index);
            
            return new TableDefinition("volumeitemtype", columnDefinitions, indexDefinitions, DbSpace.Data, typeof (volumeitemtype), "dranerel");
        }
    }
}
