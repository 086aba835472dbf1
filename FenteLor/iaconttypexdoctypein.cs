/*
 * Maps one row of the iaconttypexdoctypein table, which pairs a content type number with an item
 * type number and a flags value, for the Meldanix.Data layer. initTableDef builds one static
 * TableDefinition when the type is initialised. The nested Columns class binds its typed column
 * handles to that same definition. InitializeColumns then wires the three private fields to those
 * handles by reference, so the mapper reads and writes them directly. Property setters pass
 * through setFieldIfDifferent with the column name, and the table has no primary key and generates
 * no key.
 */
namespace FenteLor
{
    using System;
    using Meldanix.ADCU;
    using Meldanix.Data;
    using Meldanix.Logging;
    using FenteLor;

    [Serializable]
    public sealed class iaconttypexdoctypein : DataObject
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

        /// <summary>
        /// Each handle is looked up by name in _tableDef, so these strings must match the names
        /// given to ColumnDefinition in initTableDef.
        /// </summary>
        public static class Columns
        {
            
            public static readonly IntegerColumn IACONTENTTYPENUM = DatabaseColumn.Create<IntegerColumn>("iacontenttypenum", _tableDef);
            
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// All lists the three columns in the same order as the column definitions.
            /// </summary>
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
                // The literal passed here is the column name and must stay equal to
                // ColumnNames.IACONTENTTYPENUM.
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
        /// Computed on first read from the class name, which equals the table name given in
        /// initTableDef, and cached afterwards.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(iaconttypexdoctypein).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                // Passing by ref lets the mapper fill and read the backing field itself, without
                // going through the property setter.
                objectMapper.MapColumn(ref this._iacontenttypenum, Columns.IACONTENTTYPENUM);
                objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Left empty because no column is primary or has a nonzero MaxNumKey, so no key needs
        /// assigning before a save.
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
            // Only this index, on the content type number, sets IsUnique; the second index, on the
            // item type number, does not.
            indexDefinitions[0] = new IndexDefinition("iaconttypexdoctypein1", new ColumnDefinition[] {
                        columnDefinitions[0]}, DbSpace.uniqueIndex);
            indexDefinitions[0].IsUnique = true;
            indexDefinitions[1] = new IndexDefinition("iaconttypexdoctypein2", new ColumnDefinition[] {
                        columnDefinitions[1]}, DbSpace.uniqueIndex);
            return new TableDefinition("iaconttypexdoctypein", columnDefinitions, indexDefinitions, DbSpace.uniqueIndex, typeof(iaconttypexdoctypein), "dranerel");
        }
    }
    
}
