/*
 * Maps one row of the unitytemplatedata table: a template number, a sequence number, a length and
 * a text column. Rows are keyed by unitytemplatenum and seqnum together, and SetMaxnumKey
 * generates neither, so callers set both. initTableDef builds the schema once into the static
 * _tableDef, which GetTableDefinition returns and Columns reads. The text member is spelled
 * "untiytemplatetext" the same way in the field, the property, the setter's name string, the
 * column definition, Columns and ColumnNames, and all of these must change together.
 */
namespace FenteLor {
    using Meldanix.Data;
    
    
    // HySchemaRevision: 23.1.465.3
    
    [System.Serializable()]
    public sealed class unitytemplatedata : global::Meldanix.Data.DataObject {
        
        /// <summary>
        /// First primary key column. With _seqnum it identifies a row, so (5, 0) and (5, 1) are two
        /// rows of template 5.
        /// </summary>
        private long _unitytemplatenum;
        
        private long _seqnum;
        
        /// <summary>
        /// Kept separately from the text. No code here computes it from _untiytemplatetext, so
        /// callers set both.
        /// </summary>
        private long _unitytemplatelen;
        
        /// <summary>
        /// Starts at the shared default from Common.Default. Its column is declared as Memo with
        /// length 64000.
        /// </summary>
        private string _untiytemplatetext = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        [System.NonSerialized()]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();
        
        private static string _tableName;
        
        public unitytemplatedata() {
        }
        
        /// <summary>
        /// Every instance returns the same static definition object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        public long unitytemplatenum {
            get {
                return this._unitytemplatenum;
            }
            set {
                // Sends the write, with the column name, to the base class. The string must equal
                // ColumnNames.UNITYTEMPLATENUM.
                this.setFieldIfDifferent(ref this._unitytemplatenum, value, "unitytemplatenum");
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
        
        public long unitytemplatelen {
            get {
                return this._unitytemplatelen;
            }
            set {
                this.setFieldIfDifferent(ref this._unitytemplatelen, value, "unitytemplatelen");
            }
        }
        
        public string untiytemplatetext {
            get {
                return this._untiytemplatetext;
            }
            set {
                // The name string must keep the exact spelling used in initTableDef and
                // ColumnNames.
                this.setFieldIfDifferent(ref this._untiytemplatetext, value, "untiytemplatetext");
            }
        }
        
        /// <summary>
        /// Returns "unitytemplatedata", matching the table name passed to TableDefinition. It is
        /// computed once and then cached.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(unitytemplatedata).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Maps the four backing fields by reference, in column order, without going through the
        /// property setters.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper) {
                        objectMapper.MapColumn(ref _unitytemplatenum, Columns.UNITYTEMPLATENUM);
                        objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                        objectMapper.MapColumn(ref _unitytemplatelen, Columns.UNITYTEMPLATELEN);
                        objectMapper.MapColumn(ref _untiytemplatetext, Columns.UNTIYTEMPLATETEXT);
                    });
        }
        
        /// <summary>
        /// Empty, so unitytemplatenum is never generated here, even though unitytemplateinfo
        /// generates its column of the same name.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Two of the four columns are primary, each column has MaxNumKey 0, and the key pair is
        /// reused as the only index.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition _unitytemplatenum = new ColumnDefinition("unitytemplatenum", DataType.Integer);
            _unitytemplatenum.Property = "_unitytemplatenum";
            _unitytemplatenum.IsPrimary = true;
            _unitytemplatenum.IsIdentity = false;
            _unitytemplatenum.MaxNumKey = 0;
            ColumnDefinition _seqnum = new ColumnDefinition("seqnum", DataType.Integer);
            _seqnum.Property = "_seqnum";
            _seqnum.IsPrimary = true;
            _seqnum.IsIdentity = false;
            _seqnum.MaxNumKey = 0;
            ColumnDefinition _unitytemplatelen = new ColumnDefinition("unitytemplatelen", DataType.Integer);
            _unitytemplatelen.Property = "_unitytemplatelen";
            _unitytemplatelen.IsPrimary = false;
            _unitytemplatelen.IsIdentity = false;
            _unitytemplatelen.MaxNumKey = 0;
            // Declared as Memo with length 64000, while Columns exposes it as a VarcharColumn.
            ColumnDefinition _untiytemplatetext = new ColumnDefinition("untiytemplatetext", DataType.Memo, 64000);
            _untiytemplatetext.Property = "_untiytemplatetext";
            _untiytemplatetext.IsPrimary = false;
            _untiytemplatetext.IsIdentity = false;
            _untiytemplatetext.MaxNumKey = 0;
            IndexDefinition[] indexes = new global::Meldanix.Data.IndexDefinition[1];
            // Covers the primary key columns in key order. IsUnique keeps its default.
            indexes[0] = new IndexDefinition("unitytemplatedata1", new ColumnDefinition[] {
                            _unitytemplatenum,
                            _seqnum}, DbSpace.Standard);
            return new TableDefinition("unitytemplatedata", new ColumnDefinition[] {
                            _unitytemplatenum,
                            _seqnum,
                            _unitytemplatelen,
                            _untiytemplatetext}, indexes, DbSpace.Standard, typeof(unitytemplatedata), "dranerel");
        }
        
        /// <summary>
        /// Typed handles looked up by name in _tableDef. First access initialises the outer type,
        /// so the definition is ready.
        /// </summary>
        public static class Columns {
            
            public static readonly IntegerColumn UNITYTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("unitytemplatenum", _tableDef);
            
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            
            public static readonly IntegerColumn UNITYTEMPLATELEN = DatabaseColumn.Create<IntegerColumn>("unitytemplatelen", _tableDef);
            
            public static readonly VarcharColumn UNTIYTEMPLATETEXT = DatabaseColumn.Create<VarcharColumn>("untiytemplatetext", _tableDef);
            
            /// <summary>
            /// Every column, in table definition order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new global::Meldanix.Data.DatabaseColumn[] {
                        UNITYTEMPLATENUM,
                        SEQNUM,
                        UNITYTEMPLATELEN,
                        UNTIYTEMPLATETEXT});
        }
        
        /// <summary>
        /// Compile-time constants, inlined into callers. They must keep the same spelling as the
        /// column definitions.
        /// </summary>
        public static class ColumnNames {
            
            public const string UNITYTEMPLATENUM = "unitytemplatenum";
            
            public const string SEQNUM = "seqnum";
            
            public const string UNITYTEMPLATELEN = "unitytemplatelen";
            
            public const string UNTIYTEMPLATETEXT = "untiytemplatetext";
        }
    }
}
