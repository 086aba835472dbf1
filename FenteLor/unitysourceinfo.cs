/*
 * Describes the table that holds one name for each pair of source number and version. The static
 * initializer runs initTableDef once per type and stores the result in _tableDef. The Columns
 * handles are created from that definition, and InitializeColumns binds each backing field by ref
 * to its handle. The property setters pass their changes through setFieldIfDifferent. No part of
 * the key is generated here, so callers must set both numbers before saving.
 */
namespace FenteLor {
    using Meldanix.Data;
    
    
    // HySchemaRevision: 23.1.465.3
    
    [System.Serializable()]
    public sealed class unitysourceinfo : global::Meldanix.Data.DataObject {
        
        /// <summary>
        /// Starts at 0, the default for long, and only its setter or the mapper assigns it in this
        /// class.
        /// </summary>
        private long _unitysourcenum;
        
        /// <summary>
        /// Second key part. A source with versions 1 and 2 gets two rows, (n, 1) and (n, 2), each
        /// with its own name.
        /// </summary>
        private long _sourceversionnum;
        
        /// <summary>
        /// Char(255) column. Names longer than that cannot be stored as they are.
        /// </summary>
        private string _unitysourcename = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// Columns builds every handle from this instance, so it must be set before any handle is
        /// created.
        /// </summary>
        [System.NonSerialized()]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();
        
        private static string _tableName;
        
        public unitysourceinfo() {
        }
        
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        /// <summary>
        /// Together with sourceversionnum it forms the key. The unique index allows only one name
        /// row per source version.
        /// </summary>
        public long unitysourcenum {
            get {
                return this._unitysourcenum;
            }
            set {
                // The name string passed here matches the column name in initTableDef and
                // ColumnNames. Renaming a column means changing all three together.
                this.setFieldIfDifferent(ref this._unitysourcenum, value, "unitysourcenum");
            }
        }
        
        public long sourceversionnum {
            get {
                return this._sourceversionnum;
            }
            set {
                this.setFieldIfDifferent(ref this._sourceversionnum, value, "sourceversionnum");
            }
        }
        
        public string unitysourcename {
            get {
                return this._unitysourcename;
            }
            set {
                this.setFieldIfDifferent(ref this._unitysourcename, value, "unitysourcename");
            }
        }
        
        /// <summary>
        /// Lazily cached type name. Concurrent first calls all write the same value.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(unitysourceinfo).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Binds the three backing fields to their Columns handles, which match the three
        /// ColumnDefinitions in initTableDef.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper) {
                        objectMapper.MapColumn(ref _unitysourcenum, Columns.UNITYSOURCENUM);
                        objectMapper.MapColumn(ref _sourceversionnum, Columns.SOURCEVERSIONNUM);
                        objectMapper.MapColumn(ref _unitysourcename, Columns.UNITYSOURCENAME);
                    });
        }
        
        /// <summary>
        /// No generated key. The source number and version come from the caller, and often match
        /// rows in unitysourcedata.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Both key columns have IsPrimary true and MaxNumKey 0. Each Property string must name its
        /// backing field exactly, or the mapping fails.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition _unitysourcenum = new ColumnDefinition("unitysourcenum", DataType.Integer);
            _unitysourcenum.Property = "_unitysourcenum";
            _unitysourcenum.IsPrimary = true;
            _unitysourcenum.IsIdentity = false;
            _unitysourcenum.MaxNumKey = 0;
            ColumnDefinition _sourceversionnum = new ColumnDefinition("sourceversionnum", DataType.Integer);
            _sourceversionnum.Property = "_sourceversionnum";
            _sourceversionnum.IsPrimary = true;
            _sourceversionnum.IsIdentity = false;
            _sourceversionnum.MaxNumKey = 0;
            // Fixed Char type, not Memo, so this column is mapped with CharColumn instead of
            // VarcharColumn.
            ColumnDefinition _unitysourcename = new ColumnDefinition("unitysourcename", DataType.Char, 255);
            _unitysourcename.Property = "_unitysourcename";
            _unitysourcename.IsPrimary = false;
            _unitysourcename.IsIdentity = false;
            _unitysourcename.MaxNumKey = 0;
            IndexDefinition[] indexes = new global::Meldanix.Data.IndexDefinition[1];
            // The index lists the columns in key order, so a lookup on unitysourcenum alone can
            // use it and a lookup on sourceversionnum alone cannot.
            indexes[0] = new IndexDefinition("unitysourceinfo1", new ColumnDefinition[] {
                            _unitysourcenum,
                            _sourceversionnum}, DbSpace.Standard);
            // Duplicate (source, version) pairs are refused by the database, not only by the
            // declared primary key.
            indexes[0].IsUnique = true;
            // The columns are listed in the same order as Columns.All and the map action: the two
            // key columns, then the name.
            return new TableDefinition("unitysourceinfo", new ColumnDefinition[] {
                            _unitysourcenum,
                            _sourceversionnum,
                            _unitysourcename}, indexes, DbSpace.Standard, typeof(unitysourceinfo), "dranerel");
        }
        
        /// <summary>
        /// Each handle looks up its column in _tableDef by name. UNITYSOURCENAME is a CharColumn to
        /// match its DataType.Char definition.
        /// </summary>
        public static class Columns {
            
            public static readonly IntegerColumn UNITYSOURCENUM = DatabaseColumn.Create<IntegerColumn>("unitysourcenum", _tableDef);
            
            public static readonly IntegerColumn SOURCEVERSIONNUM = DatabaseColumn.Create<IntegerColumn>("sourceversionnum", _tableDef);
            
            public static readonly CharColumn UNITYSOURCENAME = DatabaseColumn.Create<CharColumn>("unitysourcename", _tableDef);
            
            /// <summary>
            /// Groups all three handles in the table's column order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new global::Meldanix.Data.DatabaseColumn[] {
                        UNITYSOURCENUM,
                        SOURCEVERSIONNUM,
                        UNITYSOURCENAME});
        }
        
        /// <summary>
        /// The same names as compile-time constants, usable where a const is required, such as
        /// attribute arguments or switch labels.
        /// </summary>
        public static class ColumnNames {
            
            public const string UNITYSOURCENUM = "unitysourcenum";
            
            public const string SOURCEVERSIONNUM = "sourceversionnum";
            
            public const string UNITYSOURCENAME = "unitysourcename";
        }
    }
}
