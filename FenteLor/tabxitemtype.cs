/*
 * Maps a row of the tabxitemtype table onto a serializable DataObject; the row pairs a tab number
 * with an item type number and an optional sequence. initTableDef builds a static TableDefinition
 * that backs the Columns handles, and setters send changes through setFieldIfDifferent.
 * InitializeColumns registers a delegate that binds the three fields by reference. The table has
 * no primary key column, so SetMaxnumKey does nothing and uniqueness rests on a composite index.
 */
namespace FenteLor {
    using Meldanix.Data;
    using FenteLor.Common;
    using System;

    /// <summary>
    /// This is a DataObject type for the tabxitemtype type.
    /// </summary>
    [Serializable()]
    public sealed class tabxitemtype : DataObject {
        
        /// <summary>
        /// This class provides a definition of the columns in tabxitemtype.
        /// </summary>
        public static class Columns {
            /// <summary>
            /// Touching _tableDef runs the outer class's static initialization first, so these
            /// handles see the finished definition. Each name must match one in initTableDef.
            /// </summary>
            public static readonly IntegerColumn TABNUM = DatabaseColumn.Create<IntegerColumn>("tabnum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            /// <summary>
            /// All lists the three handles in the same order as initTableDef's column array and the
            /// map delegate.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { TABNUM, ITEMTYPENUM, SEQNUM});
        }
        
        /// <summary>
        /// This class provides a definition of just the names of the columns of the tabxitemtype table.
        /// </summary>
        public static class ColumnNames {
            public const string TABNUM = "tabnum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string SEQNUM = "seqnum";
        }
        
        /// <summary>
        /// Aliases for the field properties of this data object type (tabxitemtype).
        /// </summary>
        /// <returns name="tabnum">Tab.<returns>
        /// <returns name="itemtypenum">Item type.<returns>
        /// <returns name="seqnum">Optional tab sequence.<returns>
        public long tabnum {
            get {
                return this._tabnum;
            }
            // Like the other setters here, this passes the field by ref with its column name, so
            // the base class writes it.
            set {
                base.setFieldIfDifferent(ref this._tabnum, value, "tabnum");
            }
        }
        public long itemtypenum {
            get {
                return this._itemtypenum;
            }
            set {
                base.setFieldIfDifferent(ref this._itemtypenum, value, "itemtypenum");
            }
        }
        public long seqnum {
            get {
                return this._seqnum;
            }
            set {
                base.setFieldIfDifferent(ref this._seqnum, value, "seqnum");
            }
        }
        
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(tabxitemtype).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Maps this object's properties to the constructor query.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The delegate captures this, so the mapper works on this instance's three fields in
            // column order.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
                    objectMapper.MapColumn(ref this._tabnum, Columns.TABNUM);
                    objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
                    objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
                });
        }
        
        /// <summary>
        /// Left empty because no column is primary or carries a MaxNumKey. The caller supplies
        /// tabnum and itemtypenum, and those two identify a row.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] columns = new ColumnDefinition[] {
                    new ColumnDefinition("tabnum", DataType.Integer) { Property = "_tabnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("itemtypenum", DataType.Integer) { Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("seqnum", DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};
            // A single unique index covers columns[0] and columns[1], tabnum then itemtypenum, so
            // a given tab and item type pair can appear only once. seqnum is not indexed. These
            // positions must follow the column array order.
            IndexDefinition[] indexes = new IndexDefinition[] {
                    new IndexDefinition("tabxitemtype2", new ColumnDefinition[] {
                                columns[0],
                                columns[1]}, DbSpace.Index_DBSPACE) { IsUnique = true }};
            // Both the index and the table go in the index DbSpace.
            return new TableDefinition("tabxitemtype", columns, indexes, DbSpace.Index_DBSPACE, typeof(tabxitemtype), "dranerel");
        }

        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        private long _tabnum;
        private long _itemtypenum;
        private long _seqnum;
        private static string _tableName;
    }
}
