/*
 * Maps one row of the fhirresourceoperation table. A row holds a generated operation number, the
 * number of a related resource, an operation type and a flags value. initTableDef builds the
 * definition once, and the Columns descriptors, GetTableDefinition and the map action in
 * InitializeColumns all refer to it. Writes from the properties go through setFieldIfDifferent,
 * while the mapper binds the four fields directly. A new row gets its operation number from
 * SetMaxnumKey, which draws a legacy key only while the number is 0. The table is indexed both by
 * that key and by the resource number.
 */
namespace FenteLor {
    using System;
    using Meldanix.Data;
    using FenteLor;
    
    [System.Serializable()]
    public sealed class fhirresourceoperation : DataObject {
        public static class Columns {
            
            /// <summary>
            /// Each descriptor reads _tableDef, and All lists the four columns in definition order,
            /// matching the map action below.
            /// </summary>
            public static readonly IntegerColumn FHIROPERATIONNUM = DatabaseColumn.Create<IntegerColumn>("fhiroperationnum", _tableDef);
            public static readonly IntegerColumn FHIREPRESOURCENUM = DatabaseColumn.Create<IntegerColumn>("fhirepresourcenum", _tableDef);
            public static readonly IntegerColumn OPERATIONTYPE = DatabaseColumn.Create<IntegerColumn>("operationtype", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        FHIROPERATIONNUM,
                        FHIREPRESOURCENUM,
                        OPERATIONTYPE,
                        FLAGS});
        }

        public static class ColumnNames {
            
            public const string FHIROPERATIONNUM = "fhiroperationnum";
            public const string FHIREPRESOURCENUM = "fhirepresourcenum";
            public const string OPERATIONTYPE = "operationtype";
            public const string FLAGS = "flags";
        }
        
        /// <summary>
        /// There is one long field per column. Only _fhiroperationnum is part of the key, and the
        /// other three are ordinary values that default to 0.
        /// </summary>
        private long _fhiroperationnum;
        private long _fhirepresourcenum;
        private long _operationtype;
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
                setFieldIfDifferent<long>(ref _fhiroperationnum, value, ColumnNames.FHIROPERATIONNUM);
            }
        }
        
        public long fhirepresourcenum {
            get {
                return _fhirepresourcenum;
            }
            set {
                setFieldIfDifferent<long>(ref _fhirepresourcenum, value, ColumnNames.FHIREPRESOURCENUM);
            }
        }
        
        public long operationtype {
            get {
                return _operationtype;
            }
            set {
                setFieldIfDifferent<long>(ref _operationtype, value, ColumnNames.OPERATIONTYPE);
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
        /// The class name is cached on first use and equals the table name string given to
        /// TableDefinition in initTableDef.
        /// </summary>
        public new static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(fhirresourceoperation).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The fields are passed by reference, so reading a row writes straight into them and
            // skips setFieldIfDifferent.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
                        objectMapper.MapColumn(ref _fhiroperationnum, Columns.FHIROPERATIONNUM);
                        objectMapper.MapColumn(ref _fhirepresourcenum, Columns.FHIREPRESOURCENUM);
                        objectMapper.MapColumn(ref _operationtype, Columns.OPERATIONTYPE);
                        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        
        /// <summary>
        /// A nonzero fhiroperationnum is left alone. Only 0 triggers GenerateLegacyKey with the
        /// FHIROperationNum key, so a row with number 7 keeps 7, while a fresh row at 0 receives
        /// the generated value. The assignment goes through the property setter, so the change is
        /// recorded like any other write.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if ((this.fhiroperationnum == 0)) {
                long maxNum;
                maxNum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FHIROperationNum);
                this.fhiroperationnum = maxNum;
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
ColumnDefinition[] columns_local = new ColumnDefinition[4];
columns_local[0] = new ColumnDefinition("fhiroperationnum", Meldanix.Data.DataType.Integer);
columns_local[0].Property = "_fhiroperationnum";
columns_local[0].IsPrimary = true;
columns_local[0].IsIdentity = false;
// The nonzero MaxNumKey sits only on the column that SetMaxnumKey fills.
columns_local[0].MaxNumKey = 1358;
// fhirepresourcenum is not part of the key, but it gets its own index below.
columns_local[1] = new ColumnDefinition("fhirepresourcenum", Meldanix.Data.DataType.Integer);
columns_local[1].Property = "_fhirepresourcenum";
columns_local[1].IsPrimary = false;
columns_local[1].IsIdentity = false;
columns_local[1].MaxNumKey = 0;
columns_local[2] = new ColumnDefinition("operationtype", Meldanix.Data.DataType.Integer);
columns_local[2].Property = "_operationtype";
columns_local[2].IsPrimary = false;
columns_local[2].IsIdentity = false;
columns_local[2].MaxNumKey = 0;
columns_local[3] = new ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
columns_local[3].Property = "_flags";
columns_local[3].IsPrimary = false;
columns_local[3].IsIdentity = false;
columns_local[3].MaxNumKey = 0;
IndexDefinition[] indexes_local = new IndexDefinition[2];
indexes_local[0] = new IndexDefinition("fhirresourceoperation1", new ColumnDefinition[] {
                columns_local[0]}, Meldanix.Data.DbSpace.S256);
// The index on the key column is unique, so each operation number identifies exactly one row.
indexes_local[0].IsUnique = true;
// The second index covers only fhirepresourcenum and does not set IsUnique, so several operations
// may point to the same resource number.
indexes_local[1] = new IndexDefinition("fhirresourceoperation2", new ColumnDefinition[] {
                columns_local[1]}, Meldanix.Data.DbSpace.S256);
return new Meldanix.Data.TableDefinition("fhirresourceoperation", columns_local, indexes_local, Meldanix.Data.DbSpace.S256, typeof(FenteLor.fhirresourceoperation), "dranerel");
}
}

}
