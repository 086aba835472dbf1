/*
 * Maps one row of the fhirresourcetype table to a data object. The static table definition built
 * by initTableDef describes both integer columns, the key counter and the index, and the nested
 * Columns fields and GetTableDefinition all use that one object. Property setters record changes
 * through setFieldIfDifferent, while the map action binds columns straight to the backing fields.
 * A new row gets its key from SetMaxnumKey before it is saved.
 */
namespace FenteLor {
    using System;
    using Meldanix.Data;
    using FenteLor;
    
    /// <summary>
    /// Row of the resource type table, holding only its key and flags.
    /// </summary>
    [System.Serializable()]
    public sealed class fhirresourcetype : DataObject {
        public static class Columns {
            
            /// <summary>
            /// These names are the same strings as in ColumnNames and initTableDef, so renaming a
            /// column means changing all three places.
            /// </summary>
            public static readonly IntegerColumn FHIRRESTYPENUM = DatabaseColumn.Create<IntegerColumn>("fhirrestypenum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All holds both columns in the same order as initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        FHIRRESTYPENUM,
                        FLAGS});
        }

        public static class ColumnNames {
            
            public const string FHIRRESTYPENUM = "fhirrestypenum";
            public const string FLAGS = "flags";
        }
        
        private long _fhirrestypenum;
        private long _flags;
        private static string _tableName;


        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        public long fhirrestypenum {
            get {
                return _fhirrestypenum;
            }
            set {
                setFieldIfDifferent<long>(ref _fhirrestypenum, value, ColumnNames.FHIRRESTYPENUM);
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
        
        public new static string TableName {
            get {
                // Filled on first read from the class name, which gives the same string as the
                // table name passed in initTableDef.
                if ((_tableName == null)) {
                    _tableName = typeof(fhirresourcetype).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // Fields are passed by ref, so mapping reads and writes them directly and does not go
            // through setFieldIfDifferent.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
                        objectMapper.MapColumn(ref _fhirrestypenum, Columns.FHIRRESTYPENUM);
                        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        
        /// <summary>
        /// A zero key is the sign of a new row; any other value is kept as it is, so an imported
        /// key survives.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            // For example, a new row with key 0 gets the next counter value, say 42; a second call
            // then sees 42 and leaves it alone.
            if ((this.fhirrestypenum == 0)) {
                long maxNum;
                maxNum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FHIRResourceTypeNum);
                this.fhirrestypenum = maxNum;
            }
        }
        
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        /// <summary>
        /// Built once for the type by initTableDef and shared by every instance.
        /// </summary>
        [System.NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        internal static Meldanix.Data.TableDefinition initTableDef() {
// The key sits at index 0 and flags at 1; the index below reuses columns_local[0], so this order
// matters.
ColumnDefinition[] columns_local = new ColumnDefinition[2];
columns_local[0] = new ColumnDefinition("fhirrestypenum", Meldanix.Data.DataType.Integer);
columns_local[0].Property = "_fhirrestypenum";
columns_local[0].IsPrimary = true;
columns_local[0].IsIdentity = false;
// Counter slot 1357 feeds this key through GenerateLegacyKey.
columns_local[0].MaxNumKey = 1357;
// flags has no counter, so MaxNumKey stays 0.
columns_local[1] = new ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
columns_local[1].Property = "_flags";
columns_local[1].IsPrimary = false;
columns_local[1].IsIdentity = false;
columns_local[1].MaxNumKey = 0;
IndexDefinition[] indexes_local = new IndexDefinition[1];
indexes_local[0] = new IndexDefinition("fhirresourcetype1", new ColumnDefinition[] {
                columns_local[0]}, Meldanix.Data.DbSpace.S256);
// Unique on the key alone, the only index this table has.
indexes_local[0].IsUnique = true;
return new Meldanix.Data.TableDefinition("fhirresourcetype", columns_local, indexes_local, Meldanix.Data.DbSpace.S256, typeof(FenteLor.fhirresourcetype), "dranerel");
}
}

}
