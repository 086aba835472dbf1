/*
 * Maps one row of the fhirsettingsblob table. A row holds a blob number, a sequence number and a
 * text value of up to 64000 characters. Several rows may share one obblobnum, because the unique
 * index is on the pair of obblobnum and seqnum. initTableDef builds the definition that Columns,
 * GetTableDefinition and the map action share, and the setters pass writes through
 * setFieldIfDifferent. SetMaxnumKey fills obblobnum from the legacy key generator only while it is
 * 0.
 */
namespace FenteLor {
    using System;
    using Meldanix.Data;
    using FenteLor;
    
    [System.Serializable()]
    public sealed class fhirsettingsblob : DataObject {
        public static class Columns {
            
            /// <summary>
            /// These descriptors bind to _tableDef. OBBLOBDATA is a VarcharColumn, matching the
            /// String column in initTableDef.
            /// </summary>
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>("obblobdata", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        OBBLOBNUM,
                        SEQNUM,
                        OBBLOBDATA});
        }

        public static class ColumnNames {
            
            public const string OBBLOBNUM = "obblobnum";
            public const string SEQNUM = "seqnum";
            public const string OBBLOBDATA = "obblobdata";
        }
        
        private long _obblobnum;
        private long _seqnum;
        /// <summary>
        /// The text field starts from the shared default string rather than being left unset.
        /// </summary>
        private string _obblobdata = Common.Default.ONBASE_DEFAULT_STRING;
        private static string _tableName;


        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        public long obblobnum {
            get {
                return _obblobnum;
            }
            set {
                setFieldIfDifferent<long>(ref _obblobnum, value, ColumnNames.OBBLOBNUM);
            }
        }
        
        public long seqnum {
            get {
                return _seqnum;
            }
            set {
                setFieldIfDifferent<long>(ref _seqnum, value, ColumnNames.SEQNUM);
            }
        }
        
        public string obblobdata {
            get {
                return _obblobdata;
            }
            set {
                setFieldIfDifferent<string>(ref _obblobdata, value, ColumnNames.OBBLOBDATA);
            }
        }
        
        public new static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(fhirsettingsblob).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The fields are bound by reference in column order, so loading fills them directly
            // without calling the setters.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
                        objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
                        objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                        objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);
            });
        }
        
        /// <summary>
        /// Each row whose obblobnum is still 0 gets a fresh number here. Rows meant to share one
        /// obblobnum with different seqnum values must therefore have that number set on each of
        /// them, or each would receive its own. A nonzero value is never replaced.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if ((this.obblobnum == 0)) {
                long maxNum;
                maxNum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.OBBlobNum);
                this.obblobnum = maxNum;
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
columns_local[0] = new ColumnDefinition("obblobnum", Meldanix.Data.DataType.Integer);
columns_local[0].Property = "_obblobnum";
// Only obblobnum is marked primary, and seqnum is a plain column.
columns_local[0].IsPrimary = true;
columns_local[0].IsIdentity = false;
// The nonzero MaxNumKey sits on the column that SetMaxnumKey fills.
columns_local[0].MaxNumKey = 666;
columns_local[1] = new ColumnDefinition("seqnum", Meldanix.Data.DataType.Integer);
columns_local[1].Property = "_seqnum";
columns_local[1].IsPrimary = false;
columns_local[1].IsIdentity = false;
columns_local[1].MaxNumKey = 0;
columns_local[2] = new ColumnDefinition("obblobdata", Meldanix.Data.DataType.String, 64000);
columns_local[2].Property = "_obblobdata";
columns_local[2].IsPrimary = false;
columns_local[2].IsIdentity = false;
columns_local[2].MaxNumKey = 0;
IndexDefinition[] indexes_local = new IndexDefinition[1];
// The one unique index spans obblobnum and seqnum together. Two rows may share a blob number if
// their sequence numbers differ, such as (5, 1) and (5, 2), but not (5, 1) twice.
indexes_local[0] = new IndexDefinition("fhirsettingsblob1", new ColumnDefinition[] {
                columns_local[0],
                columns_local[1]}, Meldanix.Data.DbSpace.S256);
indexes_local[0].IsUnique = true;
return new Meldanix.Data.TableDefinition("fhirsettingsblob", columns_local, indexes_local, Meldanix.Data.DbSpace.S256, typeof(FenteLor.fhirsettingsblob), "dranerel");
}
}

}
