/*
 * Describes one row of a table holding per-user or per-group settings for an object, identified by
 * rmobjecttype and rmobjectkey. Each row carries a layouttype, a priority, a last-update time,
 * flags and an obblobnum value. The static definition from initTableDef declares nine columns,
 * none of them primary, and a single non-unique index on usernum. That definition is shared by
 * GetTableDefinition, the typed Columns handles and the map action in InitializeColumns. Setters
 * pass each change with its column name to the base class helper. Key generation is opted out of
 * the standard path, as in the sibling classes.
 */
using System;
using System.ComponentModel;
using Meldanix.Types;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
    [Serializable]
    public sealed class rmuserlayoutsettings : DataObject
    {
        /// <summary>
        /// Eight fields are 64-bit integers backing Integer columns; only _lastupdated is a
        /// DateTime.
        /// </summary>
        private long _rmobjecttype;
        private long _rmobjectkey;
        private long _layouttype;
        private long _usernum;
        private long _usergroupnum;
        private long _priority;
        /// <summary>
        /// Starts from the library's default DateTime constant, so a newly built row carries that
        /// value until lastupdated is assigned.
        /// </summary>
        private DateTime _lastupdated = Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Shares its column name with the obblobnum column of rmuserlayoutdata, but no code in
        /// these classes enforces any link between the two.
        /// </summary>
        private long _obblobnum;
        private long _flags;
        
        /// <summary>
        /// Created once during type initialization; every Columns handle below is resolved against
        /// it, so it must exist before any handle is read, which static field access ensures.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        /// <summary>
        /// Returns the one static definition shared by all instances.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        
        public long rmobjecttype {
            get {
                return _rmobjecttype;
            }
            set {
                setFieldIfDifferent(ref this._rmobjecttype, value, "rmobjecttype");
            }
        }
        
        public long rmobjectkey {
            get {
                return _rmobjectkey;
            }
            set {
                setFieldIfDifferent(ref this._rmobjectkey, value, "rmobjectkey");
            }
        }
        
        public long layouttype {
            get {
                return _layouttype;
            }
            set {
                setFieldIfDifferent(ref this._layouttype, value, "layouttype");
            }
        }
        
        public long usernum {
            get {
                return _usernum;
            }
            set {
                setFieldIfDifferent(ref this._usernum, value, "usernum");
            }
        }
        
        public long usergroupnum {
            get {
                return _usergroupnum;
            }
            set {
                setFieldIfDifferent(ref this._usergroupnum, value, "usergroupnum");
            }
        }
        
        public long priority {
            get {
                return _priority;
            }
            set {
                setFieldIfDifferent(ref this._priority, value, "priority");
            }
        }
        
        public DateTime lastupdated {
            get {
                return _lastupdated;
            }
            set {
                // Passes the DateTime field by reference together with "lastupdated", which must
                // match the column name in initTableDef.
                setFieldIfDifferent(ref this._lastupdated, value, "lastupdated");
            }
        }
        
        public long obblobnum {
            get {
                return _obblobnum;
            }
            set {
                setFieldIfDifferent(ref this._obblobnum, value, "obblobnum");
            }
        }
        
        public long flags {
            get {
                return _flags;
            }
            set {
                setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }
        
        /// <summary>
        /// Caches the class name "rmuserlayoutsettings" on first read; a rename of the class would
        /// change it independently of the table name literal.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(rmuserlayoutsettings).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// These literals duplicate the names in Columns and initTableDef instead of being
        /// referenced by them, so all three must change together.
        /// </summary>
        public static class ColumnNames
        {
            public const string RMOBJECTTYPE = "rmobjecttype";
            public const string RMOBJECTKEY = "rmobjectkey";
            public const string LAYOUTTYPE = "layouttype";
            public const string USERNUM = "usernum";
            public const string USERGROUPNUM = "usergroupnum";
            public const string PRIORITY = "priority";
            public const string LASTUPDATED = "lastupdated";
            public const string OBBLOBNUM = "obblobnum";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// LASTUPDATED is the only DateTimeColumn here. All lists the nine handles in the same
        /// order as the definition array.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn RMOBJECTTYPE = DatabaseColumn.Create<IntegerColumn>("rmobjecttype", _tableDef);
            
            public static readonly IntegerColumn RMOBJECTKEY = DatabaseColumn.Create<IntegerColumn>("rmobjectkey", _tableDef);
            
            public static readonly IntegerColumn LAYOUTTYPE = DatabaseColumn.Create<IntegerColumn>("layouttype", _tableDef);
            
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
            
            public static readonly IntegerColumn PRIORITY = DatabaseColumn.Create<IntegerColumn>("priority", _tableDef);
            
            public static readonly DateTimeColumn LASTUPDATED = DatabaseColumn.Create<DateTimeColumn>("lastupdated", _tableDef);
            
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
            
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            
            public static readonly AllColumns All = DatabaseColumn.Create(RMOBJECTTYPE, RMOBJECTKEY, LAYOUTTYPE, USERNUM, USERGROUPNUM, PRIORITY, LASTUPDATED, OBBLOBNUM, FLAGS);
        }

        /// <summary>
        /// Each MapColumn call takes the backing field by reference, so mapping reads and writes
        /// fields directly and bypasses the property setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
                {
                    objectMapper.MapColumn(ref _rmobjecttype, Columns.RMOBJECTTYPE);
                    objectMapper.MapColumn(ref _rmobjectkey, Columns.RMOBJECTKEY);
                    objectMapper.MapColumn(ref _layouttype, Columns.LAYOUTTYPE);
                    objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                    objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                    objectMapper.MapColumn(ref _priority, Columns.PRIORITY);
                    objectMapper.MapColumn(ref _lastupdated, Columns.LASTUPDATED);
                    objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                }
            );
        }

        /// <summary>
        /// Does nothing; no column in this table is primary or has a nonzero MaxNumKey.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        /// <summary>
        /// Always true, the same as in the sibling table classes.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return true;
            }
        }

        /// <summary>
        /// The array order fixes the positions that the index below relies on: index 3 is usernum.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] columns =  {
                    new ColumnDefinition("rmobjecttype", DataType.Integer) {
                    Property = "_rmobjecttype",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                    new ColumnDefinition("rmobjectkey", DataType.Integer) {
                    Property = "_rmobjectkey",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                    new ColumnDefinition("layouttype", DataType.Integer) {
                    Property = "_layouttype",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                    new ColumnDefinition("usernum", DataType.Integer) {
                    Property = "_usernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                    new ColumnDefinition("usergroupnum", DataType.Integer) {
                    Property = "_usergroupnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                    new ColumnDefinition("priority", DataType.Integer) {
                    Property = "_priority",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                    new ColumnDefinition("lastupdated", DataType.DateTime) {
                    Property = "_lastupdated",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                    new ColumnDefinition("obblobnum", DataType.Integer) {
                    Property = "_obblobnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                    new ColumnDefinition("flags", DataType.Integer) {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }};

            // Indexes only columns[3], usernum, and is not marked unique, so one user can own many
            // rows. Lookups by object type and key get no index from this definition.
            IndexDefinition[] indexes =  {
                    new IndexDefinition("rmuserlayoutsettings1", new ColumnDefinition[] { columns[3] }, DbSpace.Document)
            };

            // The table and its index live in DbSpace.Document; the trailing string argument is
            // passed through as given.
            return new TableDefinition("rmuserlayoutsettings", columns, indexes, DbSpace.Document, typeof(rmuserlayoutsettings), "dranerel");
        }

        public rmuserlayoutsettings() : 
                base() {
        }
    }
}
