/*
 * Maps one row of the unitysrcxproject table, which pairs a source number and version with a
 * project number and version. initTableDef builds the schema once into the static _tableDef, which
 * GetTableDefinition returns and the nested Columns class reads. The property setters and the
 * InitializeColumns mapping both work on the same four private fields. No column is flagged
 * primary, the only index covers the project pair, and SetMaxnumKey assigns nothing, so callers
 * set every value themselves.
 */
namespace FenteLor {
    using Meldanix.Data;
    
    
    // HySchemaRevision: 23.1.465.3
    
    [System.Serializable()]
    public sealed class unitysrcxproject : global::Meldanix.Data.DataObject {
        
        /// <summary>
        /// Source half of the pairing. Neither this column nor sourceversionnum is part of the
        /// index declared in initTableDef.
        /// </summary>
        private long _unitysourcenum;
        
        private long _sourceversionnum;
        
        /// <summary>
        /// Project half of the pairing. Together with _projectversionnum it forms the one indexed
        /// pair, so a lookup on (12, 3) can use the index to reach every row linked to project 12,
        /// version 3.
        /// </summary>
        private long _unityprojectnum;
        
        private long _projectversionnum;
        
        [System.NonSerialized()]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();
        
        private static string _tableName;
        
        public unitysrcxproject() {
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
                // Passes the field by reference, with the column name, to the base class. The
                // string must equal ColumnNames.UNITYSOURCENUM.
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
        
        public long unityprojectnum {
            get {
                return this._unityprojectnum;
            }
            set {
                this.setFieldIfDifferent(ref this._unityprojectnum, value, "unityprojectnum");
            }
        }
        
        public long projectversionnum {
            get {
                return this._projectversionnum;
            }
            set {
                this.setFieldIfDifferent(ref this._projectversionnum, value, "projectversionnum");
            }
        }
        
        /// <summary>
        /// Returns "unitysrcxproject", the type name, which matches the table name given to
        /// TableDefinition. It is cached after the first call.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(unitysrcxproject).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Hands all four backing fields by reference to the mapper, in table column order, so
        /// mapping does not go through the property setters.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper) {
                        objectMapper.MapColumn(ref _unitysourcenum, Columns.UNITYSOURCENUM);
                        objectMapper.MapColumn(ref _sourceversionnum, Columns.SOURCEVERSIONNUM);
                        objectMapper.MapColumn(ref _unityprojectnum, Columns.UNITYPROJECTNUM);
                        objectMapper.MapColumn(ref _projectversionnum, Columns.PROJECTVERSIONNUM);
                    });
        }
        
        /// <summary>
        /// Empty. Every column here has MaxNumKey 0, so no value is generated and the caller
        /// supplies all four numbers.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Unlike the other tables in this namespace, every column here sets IsPrimary to false, so
        /// this definition declares no primary key.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition _unitysourcenum = new ColumnDefinition("unitysourcenum", DataType.Integer);
            _unitysourcenum.Property = "_unitysourcenum";
            _unitysourcenum.IsPrimary = false;
            _unitysourcenum.IsIdentity = false;
            _unitysourcenum.MaxNumKey = 0;
            ColumnDefinition _sourceversionnum = new ColumnDefinition("sourceversionnum", DataType.Integer);
            _sourceversionnum.Property = "_sourceversionnum";
            _sourceversionnum.IsPrimary = false;
            _sourceversionnum.IsIdentity = false;
            _sourceversionnum.MaxNumKey = 0;
            ColumnDefinition _unityprojectnum = new ColumnDefinition("unityprojectnum", DataType.Integer);
            _unityprojectnum.Property = "_unityprojectnum";
            _unityprojectnum.IsPrimary = false;
            _unityprojectnum.IsIdentity = false;
            _unityprojectnum.MaxNumKey = 0;
            ColumnDefinition _projectversionnum = new ColumnDefinition("projectversionnum", DataType.Integer);
            _projectversionnum.Property = "_projectversionnum";
            _projectversionnum.IsPrimary = false;
            _projectversionnum.IsIdentity = false;
            _projectversionnum.MaxNumKey = 0;
            IndexDefinition[] indexes = new global::Meldanix.Data.IndexDefinition[1];
            // Indexes only the project pair. Lookups by source number and version have no index
            // declared here, and IsUnique is left at its default.
            indexes[0] = new IndexDefinition("unitysrcxproject1", new ColumnDefinition[] {
                            _unityprojectnum,
                            _projectversionnum}, DbSpace.Standard);
            return new TableDefinition("unitysrcxproject", new ColumnDefinition[] {
                            _unitysourcenum,
                            _sourceversionnum,
                            _unityprojectnum,
                            _projectversionnum}, indexes, DbSpace.Standard, typeof(unitysrcxproject), "dranerel");
        }
        
        /// <summary>
        /// Typed column handles resolved by name from _tableDef. Reading one first triggers the
        /// outer type's static initialisation, so the definition already exists.
        /// </summary>
        public static class Columns {
            
            public static readonly IntegerColumn UNITYSOURCENUM = DatabaseColumn.Create<IntegerColumn>("unitysourcenum", _tableDef);
            
            public static readonly IntegerColumn SOURCEVERSIONNUM = DatabaseColumn.Create<IntegerColumn>("sourceversionnum", _tableDef);
            
            public static readonly IntegerColumn UNITYPROJECTNUM = DatabaseColumn.Create<IntegerColumn>("unityprojectnum", _tableDef);
            
            public static readonly IntegerColumn PROJECTVERSIONNUM = DatabaseColumn.Create<IntegerColumn>("projectversionnum", _tableDef);
            
            /// <summary>
            /// All four columns, in the same order as the table definition.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new global::Meldanix.Data.DatabaseColumn[] {
                        UNITYSOURCENUM,
                        SOURCEVERSIONNUM,
                        UNITYPROJECTNUM,
                        PROJECTVERSIONNUM});
        }
        
        /// <summary>
        /// Compile-time constants, inlined into callers. Each must equal the name used in
        /// initTableDef and in the property setters.
        /// </summary>
        public static class ColumnNames {
            
            public const string UNITYSOURCENUM = "unitysourcenum";
            
            public const string SOURCEVERSIONNUM = "sourceversionnum";
            
            public const string UNITYPROJECTNUM = "unityprojectnum";
            
            public const string PROJECTVERSIONNUM = "projectversionnum";
        }
    }
}
