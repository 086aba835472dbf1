namespace FenteLor {
    using System;
    using Meldanix.Data;
    
    
    /// <summary>
    /// Represents the [dranerel].[fieldappxlcstate] table.
    /// </summary>
    [SerializableAttribute()]
    public sealed class fieldappxlcstate : DataObject  {
        
        /// <summary>
        /// The table definition is built once per type and shared by every instance; it is excluded
        /// from serialization, so a deserialized record still reads it from this static.
        /// </summary>
        [System.NonSerializedAttribute()]
        private static TableDefinition _tableDef = initTableDef();
        
        private Int64 _fieldappid;
        
        private Int64 _statenum;
        
        private Int64 _flags;
        
        private static String _tableName;
        
        /// <summary>
        /// The base class reads columns and indexes from this shared definition, so changes in
        /// initTableDef apply to every fieldappxlcstate record.
        /// </summary>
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
                // Only a changed value is recorded under the column name "fieldappid", so
                // assigning the current value again does not mark the record as modified.
                this.setFieldIfDifferent(ref this._fieldappid, value, "fieldappid");
            }
        }
        
        /// <summary>
        /// Int32, 1.
        /// </summary>
        public Int64 statenum {
            get {
                return _statenum;
            }
            set {
                this.setFieldIfDifferent(ref this._statenum, value, "statenum");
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
                    // The name comes from the type name on first use and is cached; renaming the
                    // class changes it, while initTableDef keeps its own literal
                    // "fieldappxlcstate".
                    _tableName = typeof(@fieldappxlcstate).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Describes the database [dranerel].[fieldappxlcstate] table to the system.
        /// <para />
        /// Columns:
        /// fieldappid,
        /// statenum,
        /// flags.
        /// <para /> Constraints:
        /// No keys or constraints on [dranerel].[fieldappxlcstate].
        /// <para />Indices: fieldappxlcstate1.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            
            // define how to map between the class fields and database columns
            
            builder.SetMapAction(objectMapper => {
                    // Each mapping pairs a backing field with its column by reference, so a field
                    // rename must also update the matching Property string in initTableDef.
                    objectMapper.MapColumn(ref _fieldappid, Columns.FIELDAPPID);
                    objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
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
        /// False keeps this table on the standard key path; with no generated key, SetMaxnumKey
        /// leaves every column as the caller set it.
        /// </summary>
        public override System.Boolean UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Retrieves the Table Definition for the fieldappxlcstate table.
        /// </summary>
        internal static TableDefinition initTableDef() {
            // The column is INTEGER while the property is Int64, so values beyond the Int32 range
            // written here would not fit the column described in the summary.
            var fieldappidDef = new Meldanix.Data.ColumnDefinition("fieldappid", Meldanix.Data.DataType.INTEGER);
            fieldappidDef.Property = "_fieldappid";
            fieldappidDef.IsPrimary = false;
            fieldappidDef.IsIdentity = false;
            fieldappidDef.MaxNumKey = 0;
            var statenumDef = new Meldanix.Data.ColumnDefinition("statenum", Meldanix.Data.DataType.INTEGER);
            statenumDef.Property = "_statenum";
            statenumDef.IsPrimary = false;
            statenumDef.IsIdentity = false;
            statenumDef.MaxNumKey = 0;
            var flagsDef = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER);
            flagsDef.Property = "_flags";
            flagsDef.IsPrimary = false;
            flagsDef.IsIdentity = false;
            // Zero means no legacy key range feeds this column; folio.folionum shows the only
            // nonzero value.
            flagsDef.MaxNumKey = 0;
            
            // fieldappxlcstate1 declaration for table create
            var fieldappxlcstate1 = new Meldanix.Data.IndexDefinition("fieldappxlcstate1", new Meldanix.Data.ColumnDefinition[] {fieldappidDef}, Meldanix.Data.DbSpace.Index);
            
            // build TableDef list
            
            // No column is primary and the single index is not unique, so duplicate rows with the
            // same fieldappid and statenum are allowed.
            return new Meldanix.Data.TableDefinition("fieldappxlcstate", new Meldanix.Data.ColumnDefinition[] {fieldappidDef, statenumDef,
                flagsDef}, new Meldanix.Data.IndexDefinition[] {fieldappxlcstate1}, Meldanix.Data.DbSpace.Index, typeof(@fieldappxlcstate), "dranerel");
        }
        
        /// <summary>
        /// Column names for the [dranerel].[fieldappxlcstate] database table.
        /// </summary>
        public static class Columns {
            
            /// <summary>
            /// Int32, 1.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FIELDAPPID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fieldappid", _tableDef);
            
            /// <summary>
            /// Int32, 1.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn STATENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("statenum", _tableDef);
            
            /// <summary>
            /// Int32, 1.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            
            /// <summary>
            /// All columns for table [dranerel].[fieldappxlcstate].
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                        FIELDAPPID,
                        STATENUM,
                        FLAGS});
        }
        
        /// <summary>
        /// Contains string representations of column names in the [dranerel].[fieldappxlcstate] database table.
        /// </summary>
        public static class ColumnNames {
            
            public const string FIELDAPPID = "fieldappid";
            
            public const string STATENUM = "statenum";
            
            public const string FLAGS = "flags";
        }
    }
}
