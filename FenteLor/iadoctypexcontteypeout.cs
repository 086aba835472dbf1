/*
 * Maps one row of iadoctypexcontteypeout, which has the same three integer columns as
 * iaconttypexdoctypein but puts its unique index on the item type number instead of the content
 * type number. initTableDef builds the TableDefinition once during type initialisation, and every
 * instance shares it. Columns creates its typed handles from that definition, and
 * InitializeColumns binds each private field by reference to its handle. Setters hand changes to
 * setFieldIfDifferent together with the column name. Since no column is primary, the row needs no
 * generated key.
 */
namespace FenteLor
{
    using System;
    using Meldanix.ADCU;
    using Meldanix.Data;
    using Meldanix.Logging;
    using FenteLor;

    [Serializable]
    public sealed class iadoctypexcontteypeout : DataObject
    {
        private long _iacontenttypenum;
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private long _itemtypenum;
        private long _flags;
        private static string _tableName = null;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public static class Columns
        {
            
            /// <summary>
            /// Names are resolved against _tableDef, so renaming a column means changing this
            /// string, ColumnNames and initTableDef together.
            /// </summary>
            public static readonly IntegerColumn IACONTENTTYPENUM = DatabaseColumn.Create<IntegerColumn>("iacontenttypenum", _tableDef);
            
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(IACONTENTTYPENUM, ITEMTYPENUM, FLAGS);
        }

        public static class ColumnNames
        {
            public const string IACONTENTTYPENUM = "iacontenttypenum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string FLAGS = "flags";
        }

        public long iacontenttypenum
        {
            get
            {
                return _iacontenttypenum;
            }
            set
            {
                // The name argument is a fixed column name string; renaming the property alone
                // leaves it as it is.
                setFieldIfDifferent(ref _iacontenttypenum, value, "iacontenttypenum");
            }
        }

        public long itemtypenum
        {
            get
            {
                return _itemtypenum;
            }
            set
            {
                setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
            }
        }

        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        /// <summary>
        /// The cached value is the class name, so renaming the class would make it differ from the
        /// table name passed in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(iadoctypexcontteypeout).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The three MapColumn calls follow the order of the column definitions.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref this._iacontenttypenum, Columns.IACONTENTTYPENUM);
                objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// No key to generate: all three columns are declared with IsPrimary false and MaxNumKey 0.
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

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[3];
            columnDefinitions[0] = new ColumnDefinition("iacontenttypenum", DataType.Integer);
            columnDefinitions[0].Property = "_iacontenttypenum";
            columnDefinitions[0].IsPrimary = false;
            columnDefinitions[0].IsIdentity = false;
            columnDefinitions[0].MaxNumKey = 0;
            columnDefinitions[1] = new ColumnDefinition("itemtypenum", DataType.Integer);
            columnDefinitions[1].Property = "_itemtypenum";
            columnDefinitions[1].IsPrimary = false;
            columnDefinitions[1].IsIdentity = false;
            columnDefinitions[1].MaxNumKey = 0;
            columnDefinitions[2] = new ColumnDefinition("flags", DataType.Integer);
            columnDefinitions[2].Property = "_flags";
            columnDefinitions[2].IsPrimary = false;
            columnDefinitions[2].IsIdentity = false;
            columnDefinitions[2].MaxNumKey = 0;
            IndexDefinition[] indexDefinitions = new IndexDefinition[2];
            // Mirrors iaconttypexdoctypein. Here the first index is the unique one and covers
            // itemtypenum (columnDefinitions[1]), while the second covers iacontenttypenum and
            // does not set IsUnique.
            indexDefinitions[0] = new IndexDefinition("iadoctypexcontteypeout1", new ColumnDefinition[] {
                        columnDefinitions[1]}, DbSpace.uniqueIndex);
            indexDefinitions[0].IsUnique = true;
            indexDefinitions[1] = new IndexDefinition("iadoctypexcontteypeout2", new ColumnDefinition[] {
                        columnDefinitions[0]}, DbSpace.uniqueIndex);
            return new TableDefinition("iadoctypexcontteypeout", columnDefinitions, indexDefinitions, DbSpace.uniqueIndex, typeof(iadoctypexcontteypeout), "dranerel");
        }
    }
    
}
