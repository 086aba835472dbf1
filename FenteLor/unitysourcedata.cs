/*
 * Maps one row of the unitysourcedata table to an object. Five private fields hold the column
 * values, the public properties send every write through the DataObject base's
 * setFieldIfDifferent, and InitializeColumns gives the same fields by reference to the mapper.
 * initTableDef builds the schema once into the static _tableDef, which both GetTableDefinition and
 * the nested Columns class read. Column names, Property strings and field names therefore have to
 * stay in step across all of those places. Rows are keyed by unitysourcenum, sourceversionnum and
 * seqnum together, and nothing here generates a key.
 */
namespace FenteLor {
    using Meldanix.Data;
    
    
    // HySchemaRevision: 23.1.465.3
    
    [System.Serializable()]
    public sealed class unitysourcedata : global::Meldanix.Data.DataObject {
        
        /// <summary>
        /// First of the three primary key columns. With _sourceversionnum and _seqnum it identifies
        /// a row, so (7, 2, 0) and (7, 2, 1) are two rows for the same source number and version.
        /// </summary>
        private long _unitysourcenum;
        
        private long _sourceversionnum;
        
        private long _seqnum;
        
        /// <summary>
        /// Stored separately from _unitysourcetext. Nothing in this class derives it from the text,
        /// so whoever sets the text must also set this value.
        /// </summary>
        private long _unitysourcelen;
        
        /// <summary>
        /// Starts at the shared default from Common.Default rather than at the language default for
        /// a string. initTableDef declares its column as Memo with length 64000.
        /// </summary>
        private string _unitysourcetext = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        [System.NonSerialized()]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Has no initializer and is filled on first use by TableName.
        /// </summary>
        private static string _tableName;
        
        public unitysourcedata() {
        }
        
        /// <summary>
        /// Every instance returns the same static definition object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        public long unitysourcenum {
            get {
                return this._unitysourcenum;
            }
            set {
                // Passes the backing field by reference, together with the new value and the
                // column name, so the base class decides whether to store it. The name string must
                // equal ColumnNames.UNITYSOURCENUM.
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
        
        public long seqnum {
            get {
                return this._seqnum;
            }
            set {
                this.setFieldIfDifferent(ref this._seqnum, value, "seqnum");
            }
        }
        
        public long unitysourcelen {
            get {
                return this._unitysourcelen;
            }
            set {
                this.setFieldIfDifferent(ref this._unitysourcelen, value, "unitysourcelen");
            }
        }
        
        public string unitysourcetext {
            get {
                return this._unitysourcetext;
            }
            set {
                this.setFieldIfDifferent(ref this._unitysourcetext, value, "unitysourcetext");
            }
        }
        
        /// <summary>
        /// Returns the type's name, "unitysourcedata", which matches the table name passed to
        /// TableDefinition. The value is computed on the first call and then cached. Concurrent
        /// first calls would each store the same string.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(unitysourcedata).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// The delegate hands each backing field by reference to the mapper along with its Columns
        /// entry, so the mapper can read or fill the fields without calling the property setters.
        /// The order follows the column order in initTableDef.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper) {
                        objectMapper.MapColumn(ref _unitysourcenum, Columns.UNITYSOURCENUM);
                        objectMapper.MapColumn(ref _sourceversionnum, Columns.SOURCEVERSIONNUM);
                        objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                        objectMapper.MapColumn(ref _unitysourcelen, Columns.UNITYSOURCELEN);
                        objectMapper.MapColumn(ref _unitysourcetext, Columns.UNITYSOURCETEXT);
                    });
        }
        
        /// <summary>
        /// Empty, so no key is assigned here. This differs from unitytemplateinfo: all three key
        /// values must be set by the caller.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Each ColumnDefinition gives the column's name and type, the backing field name in
        /// Property, its primary-key flag and a MaxNumKey of 0. The three key columns are then
        /// reused for the single index, and all five form the table.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition _unitysourcenum = new ColumnDefinition("unitysourcenum", DataType.Integer);
            _unitysourcenum.Property = "_unitysourcenum";
            // Three columns carry IsPrimary, which gives a composite key of source number, version
            // and sequence.
            _unitysourcenum.IsPrimary = true;
            _unitysourcenum.IsIdentity = false;
            _unitysourcenum.MaxNumKey = 0;
            ColumnDefinition _sourceversionnum = new ColumnDefinition("sourceversionnum", DataType.Integer);
            _sourceversionnum.Property = "_sourceversionnum";
            _sourceversionnum.IsPrimary = true;
            _sourceversionnum.IsIdentity = false;
            _sourceversionnum.MaxNumKey = 0;
            ColumnDefinition _seqnum = new ColumnDefinition("seqnum", DataType.Integer);
            _seqnum.Property = "_seqnum";
            _seqnum.IsPrimary = true;
            _seqnum.IsIdentity = false;
            _seqnum.MaxNumKey = 0;
            ColumnDefinition _unitysourcelen = new ColumnDefinition("unitysourcelen", DataType.Integer);
            _unitysourcelen.Property = "_unitysourcelen";
            _unitysourcelen.IsPrimary = false;
            _unitysourcelen.IsIdentity = false;
            _unitysourcelen.MaxNumKey = 0;
            // The text column is declared as Memo with length 64000, while Columns exposes it as a
            // VarcharColumn.
            ColumnDefinition _unitysourcetext = new ColumnDefinition("unitysourcetext", DataType.Memo, 64000);
            _unitysourcetext.Property = "_unitysourcetext";
            _unitysourcetext.IsPrimary = false;
            _unitysourcetext.IsIdentity = false;
            _unitysourcetext.MaxNumKey = 0;
            IndexDefinition[] indexes = new global::Meldanix.Data.IndexDefinition[1];
            // Covers exactly the primary key columns in key order. IsUnique keeps its default
            // here, whereas unitytemplateinfo sets it explicitly.
            indexes[0] = new IndexDefinition("unitysourcedata1", new ColumnDefinition[] {
                            _unitysourcenum,
                            _sourceversionnum,
                            _seqnum}, DbSpace.Standard);
            return new TableDefinition("unitysourcedata", new ColumnDefinition[] {
                            _unitysourcenum,
                            _sourceversionnum,
                            _seqnum,
                            _unitysourcelen,
                            _unitysourcetext}, indexes, DbSpace.Standard, typeof(unitysourcedata), "dranerel");
        }
        
        /// <summary>
        /// Typed column handles looked up by name in _tableDef. Any first access to this class
        /// reads the outer static field, so the outer type is initialised and _tableDef exists by
        /// then.
        /// </summary>
        public static class Columns {
            
            public static readonly IntegerColumn UNITYSOURCENUM = DatabaseColumn.Create<IntegerColumn>("unitysourcenum", _tableDef);
            
            public static readonly IntegerColumn SOURCEVERSIONNUM = DatabaseColumn.Create<IntegerColumn>("sourceversionnum", _tableDef);
            
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            
            public static readonly IntegerColumn UNITYSOURCELEN = DatabaseColumn.Create<IntegerColumn>("unitysourcelen", _tableDef);
            
            public static readonly VarcharColumn UNITYSOURCETEXT = DatabaseColumn.Create<VarcharColumn>("unitysourcetext", _tableDef);
            
            /// <summary>
            /// Lists every column in the same order as the table definition.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new global::Meldanix.Data.DatabaseColumn[] {
                        UNITYSOURCENUM,
                        SOURCEVERSIONNUM,
                        SEQNUM,
                        UNITYSOURCELEN,
                        UNITYSOURCETEXT});
        }
        
        /// <summary>
        /// These are compile-time constants, so their values are copied into calling code. Changing
        /// one means rebuilding the callers as well.
        /// </summary>
        public static class ColumnNames {
            
            public const string UNITYSOURCENUM = "unitysourcenum";
            
            public const string SOURCEVERSIONNUM = "sourceversionnum";
            
            public const string SEQNUM = "seqnum";
            
            public const string UNITYSOURCELEN = "unitysourcelen";
            
            public const string UNITYSOURCETEXT = "unitysourcetext";
        }
    }
}
