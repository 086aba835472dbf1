namespace FenteLor {
    using System;
    using Meldanix.Data;
    
    
    /// <summary>
    /// Represents the [dranerel].[folioxitem] table.
    /// </summary>
    [SerializableAttribute()]
    public sealed class folioxitem : DataObject  {
        
        /// <summary>
        /// Shared, non-serialized table definition built once per type.
        /// </summary>
        [System.NonSerializedAttribute()]
        private static TableDefinition _tableDef = initTableDef();
        
        private Int64 _folionum;
        
        private Int64 _itemnum;
        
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
        public Int64 itemnum {
            get {
                return _itemnum;
            }
            set {
                this.setFieldIfDifferent(ref this._itemnum, value, "itemnum");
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
                    _tableName = typeof(@folioxitem).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Describes the database [dranerel].[folioxitem] table to the system.
        /// <para />
        /// Columns:
        /// folionum,
        /// itemnum,
        /// flags.
        /// <para /> Constraints:
        /// No keys or constraints on [dranerel].[folioxitem].
        /// <para />Indices: folioxitem1,
        /// folioxitem2.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            
            // define how to map between the class fields and database columns
            
            builder.SetMapAction(objectMapper => {
                    // Field references here must match the Property strings set in initTableDef.
                    objectMapper.MapColumn(ref _folionum, Columns.FOLIONUM);
                    objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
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
        /// Standard key generation; the link rows carry keys set by the caller.
        /// </summary>
        public override System.Boolean UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Retrieves the Table Definition for the folioxitem table.
        /// </summary>
        internal static TableDefinition initTableDef() {
            // folionum here refers to a folder and is not generated, so MaxNumKey stays 0 unlike
            // in folio.
            var folionumDef = new Meldanix.Data.ColumnDefinition("folionum", Meldanix.Data.DataType.INTEGER);
            folionumDef.Property = "_folionum";
            folionumDef.IsPrimary = false;
            folionumDef.IsIdentity = false;
            folionumDef.MaxNumKey = 0;
            var itemnumDef = new Meldanix.Data.ColumnDefinition("itemnum", Meldanix.Data.DataType.INTEGER);
            itemnumDef.Property = "_itemnum";
            itemnumDef.IsPrimary = false;
            itemnumDef.IsIdentity = false;
            itemnumDef.MaxNumKey = 0;
            var flagsDef = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER);
            flagsDef.Property = "_flags";
            flagsDef.IsPrimary = false;
            flagsDef.IsIdentity = false;
            flagsDef.MaxNumKey = 0;
            
            // folioxitem1 declaration for table create
            var folioxitem1 = new Meldanix.Data.IndexDefinition("folioxitem1", new Meldanix.Data.ColumnDefinition[] {folionumDef}, Meldanix.Data.DbSpace.Table);
            
            // folioxitem2 declaration for table create
            var folioxitem2 = new Meldanix.Data.IndexDefinition("folioxitem2", new Meldanix.Data.ColumnDefinition[] {itemnumDef}, Meldanix.Data.DbSpace.Table);
            
            // build TableDef list
            
            // No primary key or unique index, so the same folder and item may be linked more than
            // once.
            return new Meldanix.Data.TableDefinition("folioxitem", new Meldanix.Data.ColumnDefinition[] {folionumDef, itemnumDef, flagsDef},
                new Meldanix.Data.IndexDefinition[] {folioxitem1, folioxitem2}, Meldanix.Data.DbSpace.Table, typeof(@folioxitem), "dranerel");
        }
        
        /// <summary>
        /// Column names for the [dranerel].[folioxitem] database table.
        /// </summary>
        public static class Columns {
            
            /// <summary>
            /// Int32, 1.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FOLIONUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("folionum", _tableDef);
            
            /// <summary>
            /// Int32, 1.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", _tableDef);
            
            /// <summary>
            /// Int32, 1.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            
            /// <summary>
            /// All columns for table [dranerel].[folioxitem].
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                        FOLIONUM,
                        ITEMNUM,
                        FLAGS});
        }
        
        /// <summary>
        /// Contains string representations of column names in the [dranerel].[folioxitem] database table.
        /// </summary>
        public static class ColumnNames {
            
            public const string FOLIONUM = "folionum";
            
            public const string ITEMNUM = "itemnum";
            
            public const string FLAGS = "flags";
        }
    }
}
