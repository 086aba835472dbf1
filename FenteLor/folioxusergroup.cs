namespace FenteLor {
    using System;
    using Meldanix.Data;
    
    
    /// <summary>
    /// Represents the [dranerel].[folioxusergroup] table.
    /// </summary>
    [SerializableAttribute()]
    public sealed class folioxusergroup : DataObject  {
        
        /// <summary>
        /// Shared, non-serialized table definition built once per type.
        /// </summary>
        [System.NonSerializedAttribute()]
        private static TableDefinition _tableDef = initTableDef();
        
        private Int64 _folionum;
        
        private Int64 _usergroupnum;
        
        private Int64 _flags;
        
        private static String _tableName;
        
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        /// <summary>
        /// Int32, 1.
        /// </summary>
        public Int64 folionum {
            get {
                return _folionum;
            }
            set {
                // Marks the record changed only when the folder number differs.
                this.setFieldIfDifferent(ref this._folionum, value, "folionum");
            }
        }
        
        /// <summary>
        /// Int32, 1.
        /// </summary>
        public Int64 usergroupnum {
            get {
                return _usergroupnum;
            }
            set {
                this.setFieldIfDifferent(ref this._usergroupnum, value, "usergroupnum");
            }
        }
        
        /// <summary>
        /// Int32, 1.
        /// </summary>
        public Int64 flags {
            get {
                return _flags;
            }
            set {
                this.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }
        
        public static String TableName {
            get {
                if (((_tableName) == (null))) {
                    // Cached type name, filled on first access.
                    _tableName = typeof(@folioxusergroup).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Describes the database [dranerel].[folioxusergroup] table to the system.
        /// <para />
        /// Columns:
        /// folionum,
        /// usergroupnum,
        /// flags.
        /// <para /> Constraints:
        /// No keys or constraints on [dranerel].[folioxusergroup].
        /// <para />Indices: folioxusergroup1,
        /// folioxusergroup2.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            
            // define how to map between the class fields and database columns
            
            builder.SetMapAction(objectMapper => {
                    // Field references must stay in step with the Property strings in
                    // initTableDef.
                    objectMapper.MapColumn(ref _folionum, Columns.FOLIONUM);
                    objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                });
        }
        
        /// <summary>
        /// This table has no generated key.
        /// <para />
        /// <param name="dataSourceName">Source database name</param>
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        
        /// <summary>
        /// Standard key generation; folionum and usergroupnum are set by the caller.
        /// </summary>
        public override System.Boolean UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Retrieves the Table Definition for the folioxusergroup table.
        /// </summary>
        internal static TableDefinition initTableDef() {
            // References a folder key, so no legacy range is attached here and MaxNumKey stays 0.
            var folionumDef = new Meldanix.Data.ColumnDefinition("folionum", Meldanix.Data.DataType.INTEGER);
            folionumDef.Property = "_folionum";
            folionumDef.IsPrimary = false;
            folionumDef.IsIdentity = false;
            folionumDef.MaxNumKey = 0;
            var usergroupnumDef = new Meldanix.Data.ColumnDefinition("usergroupnum", Meldanix.Data.DataType.INTEGER);
            usergroupnumDef.Property = "_usergroupnum";
            usergroupnumDef.IsPrimary = false;
            usergroupnumDef.IsIdentity = false;
            usergroupnumDef.MaxNumKey = 0;
            var flagsDef = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER);
            flagsDef.Property = "_flags";
            flagsDef.IsPrimary = false;
            flagsDef.IsIdentity = false;
            flagsDef.MaxNumKey = 0;
            
            // folioxusergroup1 declaration for table create
            var folioxusergroup1 = new Meldanix.Data.IndexDefinition("folioxusergroup1", new Meldanix.Data.ColumnDefinition[] {folionumDef}, Meldanix.Data.DbSpace.Table);
            
            // folioxusergroup2 declaration for table create
            var folioxusergroup2 = new Meldanix.Data.IndexDefinition("folioxusergroup2", new Meldanix.Data.ColumnDefinition[] {usergroupnumDef}, Meldanix.Data.DbSpace.Table);
            
            // build TableDef list
            
            // Without a unique index, granting the same group access to a folder twice adds a
            // second row.
            return new Meldanix.Data.TableDefinition("folioxusergroup", new Meldanix.Data.ColumnDefinition[] {folionumDef, usergroupnumDef,
                flagsDef}, new Meldanix.Data.IndexDefinition[] {folioxusergroup1, folioxusergroup2}, Meldanix.Data.DbSpace.Table, typeof(@folioxusergroup), "dranerel");
        }
        
        /// <summary>
        /// Column names for the [dranerel].[folioxusergroup] database table.
        /// </summary>
        public static class Columns {
            
            /// <summary>
            /// Int32, 1.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FOLIONUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("folionum", _tableDef);
            
            /// <summary>
            /// Int32, 1.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn USERGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usergroupnum", _tableDef);
            
            /// <summary>
            /// Int32, 1.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            
            /// <summary>
            /// All columns for table [dranerel].[folioxusergroup].
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                        FOLIONUM,
                        USERGROUPNUM,
                        FLAGS});
        }
        
        /// <summary>
        /// Contains string representations of column names in the [dranerel].[folioxusergroup] database table.
        /// </summary>
        public static class ColumnNames {
            
            public const string FOLIONUM = "folionum";
            
            public const string USERGROUPNUM = "usergroupnum";
            
            public const string FLAGS = "flags";
        }
    }
}
