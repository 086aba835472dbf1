namespace FenteLor {
    using System;
    using Meldanix.Data;
    
    
    /// <summary>
    /// Represents the [dranerel].[fieldappxusergroup] table.
    /// </summary>
    [SerializableAttribute()]
    public sealed class fieldappxusergroup : DataObject  {
        
        /// <summary>
        /// Shared, non-serialized table definition built once when the type is first used.
        /// </summary>
        [System.NonSerializedAttribute()]
        private static TableDefinition _tableDef = initTableDef();
        
        private Int64 _fieldappid;
        
        private Int64 _usergroupnum;
        
        private Int64 _flags;
        
        private static String _tableName;
        
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        /// <summary>
        /// Int32, 1.
        /// </summary>
        public Int64 fieldappid {
            get {
                return _fieldappid;
            }
            set {
                // Marks the record changed only when the value differs, under the column name
                // "usergroupnum".
                this.setFieldIfDifferent(ref this._fieldappid, value, "fieldappid");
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
                    // Cached from the type name on first access; the table literal in initTableDef
                    // is independent of this.
                    _tableName = typeof(@fieldappxusergroup).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Describes the database [dranerel].[fieldappxusergroup] table to the system.
        /// <para />
        /// Columns:
        /// fieldappid,
        /// usergroupnum,
        /// flags.
        /// <para /> Constraints:
        /// No keys or constraints on [dranerel].[fieldappxusergroup].
        /// <para />Indices: fieldappxusergroup1,
        /// fieldappxusergroup2.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            
            // define how to map between the class fields and database columns
            
            builder.SetMapAction(objectMapper => {
                    // Field references must stay in step with the Property strings in initTableDef
                    // and with the Columns entries.
                    objectMapper.MapColumn(ref _fieldappid, Columns.FIELDAPPID);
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
        /// Standard key generation applies; this link table has no key column to fill.
        /// </summary>
        public override System.Boolean UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Retrieves the Table Definition for the fieldappxusergroup table.
        /// </summary>
        internal static TableDefinition initTableDef() {
            // INTEGER column stored in an Int64 property; values outside Int32 range would not fit
            // the column described.
            var fieldappidDef = new Meldanix.Data.ColumnDefinition("fieldappid", Meldanix.Data.DataType.INTEGER);
            fieldappidDef.Property = "_fieldappid";
            fieldappidDef.IsPrimary = false;
            fieldappidDef.IsIdentity = false;
            fieldappidDef.MaxNumKey = 0;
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
            
            // fieldappxusergroup1 declaration for table create
            var fieldappxusergroup1 = new Meldanix.Data.IndexDefinition("fieldappxusergroup1", new Meldanix.Data.ColumnDefinition[] {fieldappidDef}, Meldanix.Data.DbSpace.Index);
            
            // fieldappxusergroup2 declaration for table create
            var fieldappxusergroup2 = new Meldanix.Data.IndexDefinition("fieldappxusergroup2", new Meldanix.Data.ColumnDefinition[] {usergroupnumDef}, Meldanix.Data.DbSpace.Index);
            
            // build TableDef list
            
            // Neither index is unique and no column is primary, so the same fieldappid and
            // usergroupnum pair may appear more than once.
            return new Meldanix.Data.TableDefinition("fieldappxusergroup", new Meldanix.Data.ColumnDefinition[] {fieldappidDef, usergroupnumDef,
                flagsDef}, new Meldanix.Data.IndexDefinition[] {fieldappxusergroup1, fieldappxusergroup2}, Meldanix.Data.DbSpace.Index, typeof(@fieldappxusergroup), "dranerel");
        }
        
        /// <summary>
        /// Column names for the [dranerel].[fieldappxusergroup] database table.
        /// </summary>
        public static class Columns {
            
            /// <summary>
            /// Int32, 1.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FIELDAPPID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fieldappid", _tableDef);
            
            /// <summary>
            /// Int32, 1.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn USERGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usergroupnum", _tableDef);
            
            /// <summary>
            /// Int32, 1.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            
            /// <summary>
            /// All columns for table [dranerel].[fieldappxusergroup].
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                        FIELDAPPID,
                        USERGROUPNUM,
                        FLAGS});
        }
        
        /// <summary>
        /// Contains string representations of column names in the [dranerel].[fieldappxusergroup] database table.
        /// </summary>
        public static class ColumnNames {
            
            public const string FIELDAPPID = "fieldappid";
            
            public const string USERGROUPNUM = "usergroupnum";
            
            public const string FLAGS = "flags";
        }
    }
}
