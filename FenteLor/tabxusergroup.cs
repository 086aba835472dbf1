/*
 * Maps a row of the tabxusergroup table onto a serializable DataObject; the row links a tab number
 * to a user group number and carries a flags value. initTableDef builds the static TableDefinition
 * that the Columns handles and GetTableDefinition share. Setters send changes through
 * setFieldIfDifferent, and InitializeColumns binds the three fields by reference through a
 * registered delegate. No column is primary, so SetMaxnumKey is empty.
 */
namespace FenteLor {
    using Meldanix.Data;
    using FenteLor.Common;
    using System;

    /// <summary>
    /// This is a DataObject type for the tabxusergroup type.
    /// </summary>
    [Serializable()]
    public sealed class tabxusergroup : DataObject {
        
        /// <summary>
        /// This class provides a definition of the columns in tabxusergroup.
        /// </summary>
        public static class Columns {
            /// <summary>
            /// Reading _tableDef forces the outer class's static initialization, so initTableDef
            /// has run before these handles are built.
            /// </summary>
            public static readonly IntegerColumn TABNUM = DatabaseColumn.Create<IntegerColumn>("tabnum", _tableDef);
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All keeps the same column order as initTableDef and the map delegate.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { TABNUM, USERGROUPNUM, FLAGS});
        }
        
        /// <summary>
        /// This class provides a definition of just the names of the columns of the tabxusergroup table.
        /// </summary>
        public static class ColumnNames {
            public const string TABNUM = "tabnum";
            public const string USERGROUPNUM = "usergroupnum";
            public const string FLAGS = "flags";
        }
        
        /// <summary>
        /// Aliases for the field properties of this data object type (tabxusergroup).
        /// </summary>
        /// <returns name="tabnum">Tab number.<returns>
        /// <returns name="usergroupnum">User group number.<returns>
        /// <returns name="flags">Defines read, write, and delete attributes of the tab for this user group.<returns>
        public long tabnum {
            get {
                return this._tabnum;
            }
            set {
                base.setFieldIfDifferent(ref this._tabnum, value, "tabnum");
            }
        }
        public long usergroupnum {
            get {
                return this._usergroupnum;
            }
            set {
                base.setFieldIfDifferent(ref this._usergroupnum, value, "usergroupnum");
            }
        }
        public long flags {
            get {
                return this._flags;
            }
            // No bit of flags is tested in this class. The value is stored and mapped as a plain
            // long.
            set {
                base.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }
        
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(tabxusergroup).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Maps this object's properties to the constructor query.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The delegate captures this and binds each field by ref, in the order tabnum,
            // usergroupnum, flags.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
                    objectMapper.MapColumn(ref this._tabnum, Columns.TABNUM);
                    objectMapper.MapColumn(ref this._usergroupnum, Columns.USERGROUPNUM);
                    objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                });
        }
        
        /// <summary>
        /// There is nothing to generate: no column is primary and every MaxNumKey is zero.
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
                    new ColumnDefinition("usergroupnum", DataType.Integer) { Property = "_usergroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};
            // tabxusergroup1 lists usergroupnum before tabnum (columns[1], then columns[0]), which
            // suits lookups that start from a group. tabxusergroup2 covers tabnum alone. Neither
            // index is marked unique, so these indexes do not block a repeated tab and group pair.
            // The positions follow the column array order.
            IndexDefinition[] indexes = new IndexDefinition[] {
                    new IndexDefinition("tabxusergroup1", new ColumnDefinition[] {
                                columns[1],
                                columns[0]}, DbSpace.Index_DBSPACE),
                    new IndexDefinition("tabxusergroup2", new ColumnDefinition[] {
                                columns[0]}, DbSpace.Index_DBSPACE)};
            // The table and both indexes sit in the index DbSpace.
            return new TableDefinition("tabxusergroup", columns, indexes, DbSpace.Index_DBSPACE, typeof(tabxusergroup), "dranerel");
        }

        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        private long _tabnum;
        private long _usergroupnum;
        private long _flags;
        private static string _tableName;
    }
}
