/*
 * Maps one row of unitytemplateinfo: a template number, a name and a last-modified time. It is the
 * only table in this namespace whose key can be generated. SetMaxnumKey fills unitytemplatenum
 * through KeyGenerator.GenerateLegacyKey when it is still zero, and that column alone has a
 * nonzero MaxNumKey. The single index on the key is marked unique. As in the other tables,
 * initTableDef builds _tableDef once for GetTableDefinition and Columns.
 */
namespace FenteLor {
    using Meldanix.Data;
    
    
    // HySchemaRevision: 23.1.465.3
    
    [System.Serializable()]
    public sealed class unitytemplateinfo : global::Meldanix.Data.DataObject {
        
        /// <summary>
        /// Zero is treated as "not yet assigned" by SetMaxnumKey, so a caller that sets any other
        /// value keeps that value.
        /// </summary>
        private long _unitytemplatenum;
        
        /// <summary>
        /// Starts at the shared default string. The column is declared as Char with length 255.
        /// </summary>
        private string _unitytemplatename = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// Starts at the shared default date from Common.Default. Nothing in this class updates it
        /// when other properties change.
        /// </summary>
        private System.DateTime _lastmodified = global::FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        
        [System.NonSerialized()]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();
        
        private static string _tableName;
        
        public unitytemplateinfo() {
        }
        
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        public long unitytemplatenum {
            get {
                return this._unitytemplatenum;
            }
            set {
                this.setFieldIfDifferent(ref this._unitytemplatenum, value, "unitytemplatenum");
            }
        }
        
        public string unitytemplatename {
            get {
                return this._unitytemplatename;
            }
            set {
                this.setFieldIfDifferent(ref this._unitytemplatename, value, "unitytemplatename");
            }
        }
        
        public System.DateTime lastmodified {
            get {
                return this._lastmodified;
            }
            set {
                // Only an explicit assignment changes this value; the other setters leave it as it
                // is.
                this.setFieldIfDifferent(ref this._lastmodified, value, "lastmodified");
            }
        }
        
        /// <summary>
        /// Returns "unitytemplateinfo", which matches the table name in initTableDef. It is cached
        /// after the first call.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(unitytemplateinfo).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Maps the three backing fields by reference, in table column order.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper) {
                        objectMapper.MapColumn(ref _unitytemplatenum, Columns.UNITYTEMPLATENUM);
                        objectMapper.MapColumn(ref _unitytemplatename, Columns.UNITYTEMPLATENAME);
                        objectMapper.MapColumn(ref _lastmodified, Columns.LASTMODIFIED);
                    });
        }
        
        /// <summary>
        /// Generates a key only when none is set. If unitytemplatenum is 0, it receives a value
        /// from KeyGenerator for the named data source; if it is 15, nothing changes. The
        /// assignment goes through the property setter, as a caller's write would.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if ((this.unitytemplatenum == 0)) {
                this.unitytemplatenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UnityTemplateNum);
            }
        }
        
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        internal static TableDefinition initTableDef() {
            ColumnDefinition _unitytemplatenum = new ColumnDefinition("unitytemplatenum", DataType.Integer);
            _unitytemplatenum.Property = "_unitytemplatenum";
            _unitytemplatenum.IsPrimary = true;
            _unitytemplatenum.IsIdentity = false;
            // The only nonzero MaxNumKey in this namespace. It sits on the column that
            // SetMaxnumKey generates.
            _unitytemplatenum.MaxNumKey = 446;
            ColumnDefinition _unitytemplatename = new ColumnDefinition("unitytemplatename", DataType.Char, 255);
            _unitytemplatename.Property = "_unitytemplatename";
            _unitytemplatename.IsPrimary = false;
            _unitytemplatename.IsIdentity = false;
            _unitytemplatename.MaxNumKey = 0;
            ColumnDefinition _lastmodified = new ColumnDefinition("lastmodified", DataType.DateTime);
            _lastmodified.Property = "_lastmodified";
            _lastmodified.IsPrimary = false;
            _lastmodified.IsIdentity = false;
            _lastmodified.MaxNumKey = 0;
            IndexDefinition[] indexes = new global::Meldanix.Data.IndexDefinition[1];
            indexes[0] = new IndexDefinition("unitytemplateinfo1", new ColumnDefinition[] {
                            _unitytemplatenum}, DbSpace.Standard);
            // Unlike the other tables here, the key index is explicitly unique.
            indexes[0].IsUnique = true;
            return new TableDefinition("unitytemplateinfo", new ColumnDefinition[] {
                            _unitytemplatenum,
                            _unitytemplatename,
                            _lastmodified}, indexes, DbSpace.Standard, typeof(unitytemplateinfo), "dranerel");
        }
        
        /// <summary>
        /// Typed handles resolved from _tableDef, one of each column kind: integer, char and
        /// date-time.
        /// </summary>
        public static class Columns {
            
            public static readonly IntegerColumn UNITYTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("unitytemplatenum", _tableDef);
            
            public static readonly CharColumn UNITYTEMPLATENAME = DatabaseColumn.Create<CharColumn>("unitytemplatename", _tableDef);
            
            public static readonly DateTimeColumn LASTMODIFIED = DatabaseColumn.Create<DateTimeColumn>("lastmodified", _tableDef);
            
            public static readonly AllColumns All = DatabaseColumn.Create(new global::Meldanix.Data.DatabaseColumn[] {
                        UNITYTEMPLATENUM,
                        UNITYTEMPLATENAME,
                        LASTMODIFIED});
        }
        
        /// <summary>
        /// Compile-time constants, inlined into callers. They must match the names in initTableDef.
        /// </summary>
        public static class ColumnNames {
            
            public const string UNITYTEMPLATENUM = "unitytemplatenum";
            
            public const string UNITYTEMPLATENAME = "unitytemplatename";
            
            public const string LASTMODIFIED = "lastmodified";
        }
    }
}
