/*
 * Maps one row of the fhirpath table: a generated path number, a text value of up to 64000
 * characters and a flags value. initTableDef builds the shared definition that Columns,
 * GetTableDefinition and the map action all use, and the properties send every write through
 * setFieldIfDifferent. SetMaxnumKey gives a new row its number, taking it from the legacy key
 * generator only while fhirpathnum is still 0.
 */
namespace FenteLor {
    using System;
    using Meldanix.Data;
    using FenteLor;
    
    [System.Serializable()]
    public sealed class fhirpath : DataObject {
        public static class Columns {
            
            /// <summary>
            /// These descriptors bind to _tableDef. FHIRPATHTEXT is a VarcharColumn, matching the
            /// String column defined in initTableDef.
            /// </summary>
            public static readonly IntegerColumn FHIRPATHNUM = DatabaseColumn.Create<IntegerColumn>("fhirpathnum", _tableDef);
            public static readonly VarcharColumn FHIRPATHTEXT = DatabaseColumn.Create<VarcharColumn>("fhirpathtext", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        FHIRPATHNUM,
                        FHIRPATHTEXT,
                        FLAGS});
        }

        public static class ColumnNames {
            
            public const string FHIRPATHNUM = "fhirpathnum";
            public const string FHIRPATHTEXT = "fhirpathtext";
            public const string FLAGS = "flags";
        }
        
        private long _fhirpathnum;
        /// <summary>
        /// The text field starts from the shared default string rather than being left unset, so a
        /// new object has a text value before any mapping or assignment.
        /// </summary>
        private string _fhirpathtext = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private static string _tableName;


        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        public long fhirpathnum {
            get {
                return _fhirpathnum;
            }
            set {
                setFieldIfDifferent<long>(ref _fhirpathnum, value, ColumnNames.FHIRPATHNUM);
            }
        }
        
        public string fhirpathtext {
            get {
                return _fhirpathtext;
            }
            set {
                setFieldIfDifferent<string>(ref _fhirpathtext, value, ColumnNames.FHIRPATHTEXT);
            }
        }
        
        public long flags {
            get {
                return _flags;
            }
            set {
                setFieldIfDifferent<long>(ref _flags, value, ColumnNames.FLAGS);
            }
        }
        
        /// <summary>
        /// The class name is cached on first read and matches the table name passed to
        /// TableDefinition below.
        /// </summary>
        public new static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(fhirpath).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The fields are bound by reference in the same order as the column definitions, so
            // the mapper fills them directly without going through the setters.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
                        objectMapper.MapColumn(ref _fhirpathnum, Columns.FHIRPATHNUM);
                        objectMapper.MapColumn(ref _fhirpathtext, Columns.FHIRPATHTEXT);
                        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        
        /// <summary>
        /// Only a zero fhirpathnum is replaced, so a row that already has a number keeps it, and
        /// calling this twice draws at most one key. For example, 0 becomes the generated value,
        /// while 42 stays 42. The value is assigned through the property, so setFieldIfDifferent
        /// records it like any other write.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if ((this.fhirpathnum == 0)) {
                long maxNum;
                maxNum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FHIRPathNum);
                this.fhirpathnum = maxNum;
            }
        }
        
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        [System.NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        internal static Meldanix.Data.TableDefinition initTableDef() {
ColumnDefinition[] columns_local = new ColumnDefinition[3];
columns_local[0] = new ColumnDefinition("fhirpathnum", Meldanix.Data.DataType.Integer);
columns_local[0].Property = "_fhirpathnum";
columns_local[0].IsPrimary = true;
columns_local[0].IsIdentity = false;
// The nonzero MaxNumKey appears only on the column that SetMaxnumKey fills.
columns_local[0].MaxNumKey = 1360;
// The text column has an explicit length of 64000, while the integer columns use the constructor
// without a length.
columns_local[1] = new ColumnDefinition("fhirpathtext", Meldanix.Data.DataType.String, 64000);
columns_local[1].Property = "_fhirpathtext";
columns_local[1].IsPrimary = false;
columns_local[1].IsIdentity = false;
columns_local[1].MaxNumKey = 0;
columns_local[2] = new ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
columns_local[2].Property = "_flags";
columns_local[2].IsPrimary = false;
columns_local[2].IsIdentity = false;
columns_local[2].MaxNumKey = 0;
IndexDefinition[] indexes_local = new IndexDefinition[1];
indexes_local[0] = new IndexDefinition("fhirpath1", new ColumnDefinition[] {
                columns_local[0]}, Meldanix.Data.DbSpace.S256);
// The index on the key column is unique, so no two rows can share a fhirpathnum.
indexes_local[0].IsUnique = true;
return new Meldanix.Data.TableDefinition("fhirpath", columns_local, indexes_local, Meldanix.Data.DbSpace.S256, typeof(FenteLor.fhirpath), "dranerel");
}
}

}
