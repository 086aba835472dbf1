/*
 * Maps one row of the ectokentypexsubstype table, a pair of ectokentypenum and ecsubstypenum
 * values, onto a serializable data object. As with ectokentype, a static table definition built
 * once by initTableDef backs the typed columns in Columns, InitializeColumns binds both fields by
 * reference, and the property setters go through setFieldIfDifferent with the column name. Neither
 * column is marked primary and SetMaxnumKey assigns nothing, so both values come only from the
 * caller.
 */
namespace FenteLor {
    using System;
    using Meldanix.Data;
    
    
    [Serializable()]
    public sealed class ectokentypexsubstype : DataObject {
        
        // Column: ectokentypenum.
        private long _ectokentypenum;
        
        // Column: ecsubstypenum.
        private long _ecsubstypenum;
        
        // Pre-computed table name.
        private static string _tableName;
        
        // Pre-initialized index and table definition.
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Both fields start at zero.
        /// </summary>
        public ectokentypexsubstype() {
        }

        /// <summary>
        /// Returns the shared static definition, the same for every instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        public long ectokentypenum {
            get {
                return this._ectokentypenum;
            }
            set {
                // Written through setFieldIfDifferent with its column name, like ecsubstypenum
                // below.
                this.setFieldIfDifferent(ref this._ectokentypenum, value, @"ectokentypenum");
            }
        }
        
        public long ecsubstypenum {
            get {
                return this._ecsubstypenum;
            }
            set {
                this.setFieldIfDifferent(ref this._ecsubstypenum, value, @"ecsubstypenum");
            }
        }

        /// <summary>
        /// Computed from the class name on first read and then cached; it equals the table name
        /// literal in initTableDef.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(ectokentypexsubstype).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Created from _tableDef, which the outer type's static initialization sets before these
        /// column objects exist; All keeps the same column order as the definition array.
        /// </summary>
        public new static class Columns {
            
            /// <summary>
            /// Column definition for [ectokentypenum].
            /// </summary>
            public static readonly IntegerColumn ECTOKENTYPENUM = DatabaseColumn.Create<IntegerColumn>("ectokentypenum", ectokentypexsubstype._tableDef);
            
            /// <summary>
            /// Column definition for [ecsubstypenum].
            /// </summary>
            public static readonly IntegerColumn ECSUBSTYPENUM = DatabaseColumn.Create<IntegerColumn>("ecsubstypenum", ectokentypexsubstype._tableDef);
            
            /// <summary>
            /// Object representing columns [ectokentypenum, ecsubstypenum].
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ECTOKENTYPENUM, ECSUBSTYPENUM });
        }
        
        public new static class ColumnNames {
            
            /// <summary>
            /// Defines the column name for [ectokentypenum].
            /// </summary>
            public const string ECTOKENTYPENUM = "ectokentypenum";
            
            /// <summary>
            /// Defines the column name for [ecsubstypenum].
            /// </summary>
            public const string ECSUBSTYPENUM = "ecsubstypenum";
        }

        /// <summary>
        /// Binds both fields by ref, so a mapper running the action can fill them without the
        /// property setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref _ectokentypenum, ectokentypexsubstype.Columns.ECTOKENTYPENUM);
                objectMapper.MapColumn(ref _ecsubstypenum, ectokentypexsubstype.Columns.ECSUBSTYPENUM);
            });
        }

        /// <summary>
        /// Entity responsible for defining the key generation method.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        /// <summary>
        /// Neither column is primary, and both have MaxNumKey 0, unlike the key column of
        /// ectokentype.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] colDef_ectokentypexsubstype_all = new ColumnDefinition[2];
            colDef_ectokentypexsubstype_all[0] = new ColumnDefinition("ectokentypenum", DataType.Integer);
            colDef_ectokentypexsubstype_all[0].Property = "_ectokentypenum";
            colDef_ectokentypexsubstype_all[0].IsPrimary = false;
            colDef_ectokentypexsubstype_all[0].IsIdentity = false;
            colDef_ectokentypexsubstype_all[0].MaxNumKey = 0;
            colDef_ectokentypexsubstype_all[1] = new ColumnDefinition("ecsubstypenum", DataType.Integer);
            colDef_ectokentypexsubstype_all[1].Property = "_ecsubstypenum";
            colDef_ectokentypexsubstype_all[1].IsPrimary = false;
            colDef_ectokentypexsubstype_all[1].IsIdentity = false;
            colDef_ectokentypexsubstype_all[1].MaxNumKey = 0;
            // The single index lists ecsubstypenum first and ectokentypenum second, the reverse of
            // the column array order; unlike the ectokentype index, it is not marked unique.
            IndexDefinition[] indexDefs = new IndexDefinition[1];
            indexDefs[0] = new IndexDefinition("ectokentypexsubstype1", new ColumnDefinition[] {
                        colDef_ectokentypexsubstype_all[1],
                        colDef_ectokentypexsubstype_all[0]}, DbSpace.dranerel);
            return new TableDefinition("ectokentypexsubstype", colDef_ectokentypexsubstype_all, indexDefs, DbSpace.dranerel, typeof(ectokentypexsubstype), "dranerel");
        }
    }
}
