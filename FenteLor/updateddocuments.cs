/*
 * Maps one row of the updateddocuments table, which holds an item number and a modification time.
 * itemnum is the single primary key, and separate indexes cover itemnum and datemodified. The
 * table and both indexes use DbSpace.Super, where the other tables here use Standard. SetMaxnumKey
 * assigns nothing, so callers supply itemnum.
 */
namespace FenteLor {
    using Meldanix.Data;
    
    
    // HySchemaRevision: 23.1.465.3
    
    [System.Serializable()]
    public sealed class updateddocuments : global::Meldanix.Data.DataObject {
        
        /// <summary>
        /// The only primary key column, so each itemnum value identifies one row.
        /// </summary>
        private long _itemnum;
        
        /// <summary>
        /// Starts at the shared default date from Common.Default until a caller sets it.
        /// </summary>
        private System.DateTime _datemodified = global::FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        
        [System.NonSerialized()]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();
        
        private static string _tableName;
        
        public updateddocuments() {
        }
        
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        public long itemnum {
            get {
                return this._itemnum;
            }
            set {
                // Sends the write, with the column name, to the base class. The string must equal
                // ColumnNames.ITEMNUM.
                this.setFieldIfDifferent(ref this._itemnum, value, "itemnum");
            }
        }
        
        public System.DateTime datemodified {
            get {
                return this._datemodified;
            }
            set {
                this.setFieldIfDifferent(ref this._datemodified, value, "datemodified");
            }
        }
        
        /// <summary>
        /// Returns "updateddocuments", the same name passed to TableDefinition. It is cached after
        /// the first call.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(updateddocuments).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Maps both backing fields by reference, in column order.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper) {
                        objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                        objectMapper.MapColumn(ref _datemodified, Columns.DATEMODIFIED);
                    });
        }
        
        /// <summary>
        /// Empty, so no item number is generated and the caller must set it.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        internal static TableDefinition initTableDef() {
            ColumnDefinition _itemnum = new ColumnDefinition("itemnum", DataType.Integer);
            _itemnum.Property = "_itemnum";
            _itemnum.IsPrimary = true;
            _itemnum.IsIdentity = false;
            _itemnum.MaxNumKey = 0;
            ColumnDefinition _datemodified = new ColumnDefinition("datemodified", DataType.DateTime);
            _datemodified.Property = "_datemodified";
            _datemodified.IsPrimary = false;
            _datemodified.IsIdentity = false;
            _datemodified.MaxNumKey = 0;
            // The array length of 2 must match the number of indexes assigned below. The second
            // index, on datemodified alone, supports lookups by date, such as rows changed after a
            // given time.
            IndexDefinition[] indexes = new global::Meldanix.Data.IndexDefinition[2];
            indexes[0] = new IndexDefinition("updateddocuments1", new ColumnDefinition[] {
                            _itemnum}, DbSpace.Super);
            indexes[1] = new IndexDefinition("updateddocuments2", new ColumnDefinition[] {
                            _datemodified}, DbSpace.Super);
            // The table is placed in DbSpace.Super, the same space as both of its indexes.
            return new TableDefinition("updateddocuments", new ColumnDefinition[] {
                            _itemnum,
                            _datemodified}, indexes, DbSpace.Super, typeof(updateddocuments), "dranerel");
        }
        
        /// <summary>
        /// Typed handles resolved by name from _tableDef.
        /// </summary>
        public static class Columns {
            
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            
            public static readonly DateTimeColumn DATEMODIFIED = DatabaseColumn.Create<DateTimeColumn>("datemodified", _tableDef);
            
            public static readonly AllColumns All = DatabaseColumn.Create(new global::Meldanix.Data.DatabaseColumn[] {
                        ITEMNUM,
                        DATEMODIFIED});
        }
        
        /// <summary>
        /// Compile-time constants, inlined into callers. They must match the names in initTableDef.
        /// </summary>
        public static class ColumnNames {
            
            public const string ITEMNUM = "itemnum";
            
            public const string DATEMODIFIED = "datemodified";
        }
    }
}
