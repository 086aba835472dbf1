/*
 * Maps one row of the fhiroperationxtemplate table, which pairs an operation number with a
 * template number and adds a flags value. The static initTableDef builds the table definition
 * once. The Columns descriptors, GetTableDefinition and the map action in InitializeColumns all
 * refer to that single definition and to the three private fields. The property setters pass every
 * change through the base class's setFieldIfDifferent. Both key numbers must come from the caller,
 * because SetMaxnumKey generates nothing here.
 */
namespace FenteLor {
    using System;
    using Meldanix.Data;
    using FenteLor;
    
    [System.Serializable()]
    public sealed class fhiroperationxtemplate : DataObject {
        /// <summary>
        /// These typed column descriptors read _tableDef, so they bind to the same definition the
        /// instance returns from GetTableDefinition. All lists the three columns in the order
        /// initTableDef defines them.
        /// </summary>
        public static class Columns {
            
            public static readonly IntegerColumn FHIROPERATIONNUM = DatabaseColumn.Create<IntegerColumn>("fhiroperationnum", _tableDef);
            public static readonly IntegerColumn FHIRTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("fhirtemplatenum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        FHIROPERATIONNUM,
                        FHIRTEMPLATENUM,
                        FLAGS});
        }

        /// <summary>
        /// These constants hold the same names as the columns in initTableDef, and the setters pass
        /// them so that each write carries its column's name.
        /// </summary>
        public static class ColumnNames {
            
            public const string FHIROPERATIONNUM = "fhiroperationnum";
            public const string FHIRTEMPLATENUM = "fhirtemplatenum";
            public const string FLAGS = "flags";
        }
        
        private long _fhiroperationnum;
        private long _fhirtemplatenum;
        private long _flags;
        private static string _tableName;


        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        public long fhiroperationnum {
            get {
                return _fhiroperationnum;
            }
            set {
                // The field is assigned only through setFieldIfDifferent with the matching column
                // name, never directly, so the base class sees each change together with its
                // column. The other setters follow the same pattern.
                setFieldIfDifferent<long>(ref _fhiroperationnum, value, ColumnNames.FHIROPERATIONNUM);
            }
        }
        
        public long fhirtemplatenum {
            get {
                return _fhirtemplatenum;
            }
            set {
                setFieldIfDifferent<long>(ref _fhirtemplatenum, value, ColumnNames.FHIRTEMPLATENUM);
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
        /// Hides the base TableName. The class name is read once and cached, and it is the same
        /// string as the table name given to TableDefinition in initTableDef.
        /// </summary>
        public new static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(fhiroperationxtemplate).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The delegate binds each private field by reference to its column descriptor, so the
            // mapper works on the fields themselves rather than through the property setters.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
                        objectMapper.MapColumn(ref _fhiroperationnum, Columns.FHIROPERATIONNUM);
                        objectMapper.MapColumn(ref _fhirtemplatenum, Columns.FHIRTEMPLATENUM);
                        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        
        /// <summary>
        /// This method is intentionally empty, because neither key column has a generated key
        /// (every MaxNumKey here is 0). Both key numbers keep whatever values the caller assigned,
        /// including 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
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
columns_local[0] = new ColumnDefinition("fhiroperationnum", Meldanix.Data.DataType.Integer);
// Property holds the name of the private backing field declared above, matching the field bound to
// this column in InitializeColumns.
columns_local[0].Property = "_fhiroperationnum";
// Both this column and fhirtemplatenum are marked primary, so the key is the pair of numbers
// rather than either one alone.
columns_local[0].IsPrimary = true;
columns_local[0].IsIdentity = false;
columns_local[0].MaxNumKey = 0;
columns_local[1] = new ColumnDefinition("fhirtemplatenum", Meldanix.Data.DataType.Integer);
columns_local[1].Property = "_fhirtemplatenum";
columns_local[1].IsPrimary = true;
columns_local[1].IsIdentity = false;
columns_local[1].MaxNumKey = 0;
columns_local[2] = new ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
columns_local[2].Property = "_flags";
columns_local[2].IsPrimary = false;
columns_local[2].IsIdentity = false;
columns_local[2].MaxNumKey = 0;
// There are two single-column indexes, one on each key column, so rows can be found by either
// number alone. Neither index sets IsUnique, unlike the first index of the other tables.
IndexDefinition[] indexes_local = new IndexDefinition[2];
indexes_local[0] = new IndexDefinition("fhiroperationxtemplate1", new ColumnDefinition[] {
                columns_local[0]}, Meldanix.Data.DbSpace.S256);
indexes_local[1] = new IndexDefinition("fhiroperationxtemplate2", new ColumnDefinition[] {
                columns_local[1]}, Meldanix.Data.DbSpace.S256);
return new Meldanix.Data.TableDefinition("fhiroperationxtemplate", columns_local, indexes_local, Meldanix.Data.DbSpace.S256, typeof(FenteLor.fhiroperationxtemplate), "dranerel");
}
}

}
