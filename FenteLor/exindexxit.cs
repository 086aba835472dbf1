/*
 * Holds one row of the exindexxit table, which carries only exindexnum and itemtypenum, together
 * its primary key. The names match the key of exindexcfg and a key column of exceptreportit,
 * though these definitions declare no link between the tables. Setters and the field map work as
 * in the other row types, and no key value is generated here.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
using Meldanix.Logging;

namespace FenteLor
{
    
    [Serializable]
    public sealed class exindexxit : DataObject
    {

        /// <summary>
        /// Both fields are parts of the primary key and start at 0 until set or loaded.
        /// </summary>
        private Int64 _exindexnum;
        private Int64 _itemtypenum;
        /// <summary>
        /// Created by initTableDef during type initialization, before Columns builds its column
        /// objects against it.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public Int64 exindexnum
        {
            get
            {
                return _exindexnum;
            }
            set
            {
                // The column name string must stay the same text as in initTableDef and
                // ColumnNames.
                this.setFieldIfDifferent<Int64>(ref _exindexnum, value, "exindexnum");
            }
        }

        public Int64 itemtypenum
        {
            get
            {
                return _itemtypenum;
            }
            set
            {
                this.setFieldIfDifferent<Int64>(ref _itemtypenum, value, "itemtypenum");
            }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Cached class name, equal to the table name literal only while the class is
                    // not renamed.
                    _tableName = typeof(exindexxit).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) => {
                objectMapper.MapColumn(ref this._exindexnum, Columns.EXINDEXNUM);
                objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
            });
        }

        /// <summary>
        /// Empty: neither key column is generated, so a new row keeps the pair the caller set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        internal static TableDefinition initTableDef()
        {
            // Both columns form the primary key, while the index exindexxit1 covers exindexnum
            // alone, which suits lookups by that column without itemtypenum.
            return new TableDefinition("exindexxit", new ColumnDefinition[]{
                                                    new ColumnDefinition("exindexnum", DataType.Int){IsPrimary = true, IsIdentity = false, MaxNumKey = 0, Property = "_exindexnum"},
                                                    new ColumnDefinition("itemtypenum", DataType.Int){IsPrimary = true, IsIdentity = false, MaxNumKey = 0, Property = "_itemtypenum"},
                                                }        , new IndexDefinition[]{
                                                    new IndexDefinition(@"exindexxit1", new ColumnDefinition[]{
                                                    new ColumnDefinition("exindexnum", DataType.Int){IsPrimary = true, IsIdentity = false, MaxNumKey = 0, Property = "_exindexnum"},
                                                }        , DbSpace.Auto),
                                                }        , DbSpace.Auto, typeof(exindexxit), @"dranerel");
        }
        public exindexxit()
        {
        }
        /// <summary>
        /// All holds both columns in declaration order.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn EXINDEXNUM = DatabaseColumn.Create<IntegerColumn>("exindexnum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(EXINDEXNUM, ITEMTYPENUM);
        }
        public static class ColumnNames
        {
            public const string EXINDEXNUM = @"exindexnum";
            public const string ITEMTYPENUM = @"itemtypenum";
        }
    }
}
