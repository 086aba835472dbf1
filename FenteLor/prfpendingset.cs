/*
 * Describes one row of the prfpendingset table as a serializable DataObject, with thirteen columns
 * mixing integers, 60-character strings and date-times. initTableDef builds the table definition
 * once at type initialization, and the Columns descriptors are then created against it by name.
 * InitializeColumns registers a map action that binds each private field by reference to its
 * descriptor, while property setters send every change through the base class under the column's
 * name. prfpendingsetnum is the primary key, and SetMaxnumKey fills it from KeyGenerator only
 * while it is still 0, so an instance built in code gets its key through that call.
 */
namespace FenteLor {
    [global::System.Serializable()]
    public sealed class prfpendingset : Meldanix.Data.DataObject {
        [global::System.NonSerializedAttribute()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Starts at 0, the value SetMaxnumKey reads as no key assigned yet.
        /// </summary>
        private long _prfpendingsetnum;
        /// <summary>
        /// String fields start at a shared default constant rather than null, so a fresh instance
        /// does not hold null in them.
        /// </summary>
        private string _patientname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private string _prfmedrecnumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// Date fields likewise start at a shared default constant instead of DateTime.MinValue.
        /// </summary>
        private System.DateTime _ptdob = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        
        private long _lcid;
        private System.DateTime _requestdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        
        private long _dptnum;
        private long _status;
        private long _createdby;
        private string _patientencounter = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private string _patientorder = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private long _flags;
        private long _patientchtnum;
        /// <summary>
        /// Cache for TableName, filled on first read.
        /// </summary>
        private static string _tableName;
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        /// <summary>
        /// Each descriptor type follows its column's data type: IntegerColumn for INTEGER,
        /// CharColumn for the CHAR columns, DateTimeColumn for DATETIME. Each name must equal the
        /// one in initTableDef and ColumnNames.
        /// </summary>
        public static class Columns {
            public static readonly Meldanix.Data.IntegerColumn PRFPENDINGSETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("prfpendingsetnum", _tableDef);
            public static readonly Meldanix.Data.CharColumn PATIENTNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("patientname", _tableDef);
            public static readonly Meldanix.Data.CharColumn PRFMEDRECNUMBER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("prfmedrecnumber", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn PTDOB = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("ptdob", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn LCID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("lcid", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn REQUESTDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("requestdate", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn DPTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("dptnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn STATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("status", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn CREATEDBY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("createdby", _tableDef);
            public static readonly Meldanix.Data.CharColumn PATIENTENCOUNTER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("patientencounter", _tableDef);
            public static readonly Meldanix.Data.CharColumn PATIENTORDER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("patientorder", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn PATIENTCHTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("patientchtnum", _tableDef);
            /// <summary>
            /// Lists all thirteen descriptors in definition order, from prfpendingsetnum to
            /// patientchtnum.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                        PRFPENDINGSETNUM,
                        PATIENTNAME,
                        PRFMEDRECNUMBER,
                        PTDOB,
                        LCID,
                        REQUESTDATE,
                        DPTNUM,
                        STATUS,
                        CREATEDBY,
                        PATIENTENCOUNTER,
                        PATIENTORDER,
                        FLAGS,
                        PATIENTCHTNUM});
        }
        
        public static class ColumnNames {
            public const string PRFPENDINGSETNUM = "prfpendingsetnum";
            public const string PATIENTNAME = "patientname";
            public const string PRFMEDRECNUMBER = "prfmedrecnumber";
            public const string PTDOB = "ptdob";
            public const string LCID = "lcid";
            public const string REQUESTDATE = "requestdate";
            public const string DPTNUM = "dptnum";
            public const string STATUS = "status";
            public const string CREATEDBY = "createdby";
            public const string PATIENTENCOUNTER = "patientencounter";
            public const string PATIENTORDER = "patientorder";
            public const string FLAGS = "flags";
            public const string PATIENTCHTNUM = "patientchtnum";
        }

        /// <summary>
        /// The primary key. Its setter, like every other one here, passes the field by reference
        /// and the column name to setFieldIfDifferent.
        /// </summary>
        public long prfpendingsetnum {
            get {
                return _prfpendingsetnum;
            }
            set {
                base.setFieldIfDifferent(ref _prfpendingsetnum, value, "prfpendingsetnum");
            }
        }
        
        /// <summary>
        /// The definition declares this column as CHAR with length 60.
        /// </summary>
        public string patientname {
            get {
                return _patientname;
            }
            set {
                base.setFieldIfDifferent(ref _patientname, value, "patientname");
            }
        }
        
        public string prfmedrecnumber {
            get {
                return _prfmedrecnumber;
            }
            set {
                base.setFieldIfDifferent(ref _prfmedrecnumber, value, "prfmedrecnumber");
            }
        }
        
        public System.DateTime ptdob {
            get {
                return _ptdob;
            }
            set {
                base.setFieldIfDifferent(ref _ptdob, value, "ptdob");
            }
        }
        
        public long lcid {
            get {
                return _lcid;
            }
            set {
                base.setFieldIfDifferent(ref _lcid, value, "lcid");
            }
        }
        
        public System.DateTime requestdate {
            get {
                return _requestdate;
            }
            set {
                base.setFieldIfDifferent(ref _requestdate, value, "requestdate");
            }
        }
        
        public long dptnum {
            get {
                return _dptnum;
            }
            set {
                base.setFieldIfDifferent(ref _dptnum, value, "dptnum");
            }
        }
        
        /// <summary>
        /// status is the second column of the prfpendingset2 index, after prfmedrecnumber.
        /// </summary>
        public long status {
            get {
                return _status;
            }
            set {
                base.setFieldIfDifferent(ref _status, value, "status");
            }
        }
        
        public long createdby {
            get {
                return _createdby;
            }
            set {
                base.setFieldIfDifferent(ref _createdby, value, "createdby");
            }
        }
        
        public string patientencounter {
            get {
                return _patientencounter;
            }
            set {
                base.setFieldIfDifferent(ref _patientencounter, value, "patientencounter");
            }
        }
        
        public string patientorder {
            get {
                return _patientorder;
            }
            set {
                base.setFieldIfDifferent(ref _patientorder, value, "patientorder");
            }
        }
        
        public long flags {
            get {
                return _flags;
            }
            set {
                base.setFieldIfDifferent(ref _flags, value, "flags");
            }
        }
        
        public long patientchtnum {
            get {
                return _patientchtnum;
            }
            set {
                base.setFieldIfDifferent(ref _patientchtnum, value, "patientchtnum");
            }
        }
        
        /// <summary>
        /// Read lazily from the class name, which equals the "prfpendingset" passed to
        /// TableDefinition; the two diverge if the class is renamed.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(prfpendingset).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Binds the thirteen fields by reference in the same order as Columns.All. Adding a column
        /// needs a field, property, descriptor, constant, definition and a line here.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper)=> {
                objectMapper.MapColumn(ref _prfpendingsetnum, Columns.PRFPENDINGSETNUM);
                objectMapper.MapColumn(ref _patientname, Columns.PATIENTNAME);
                objectMapper.MapColumn(ref _prfmedrecnumber, Columns.PRFMEDRECNUMBER);
                objectMapper.MapColumn(ref _ptdob, Columns.PTDOB);
                objectMapper.MapColumn(ref _lcid, Columns.LCID);
                objectMapper.MapColumn(ref _requestdate, Columns.REQUESTDATE);
                objectMapper.MapColumn(ref _dptnum, Columns.DPTNUM);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
                objectMapper.MapColumn(ref _createdby, Columns.CREATEDBY);
                objectMapper.MapColumn(ref _patientencounter, Columns.PATIENTENCOUNTER);
                objectMapper.MapColumn(ref _patientorder, Columns.PATIENTORDER);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _patientchtnum, Columns.PATIENTCHTNUM);
            });
        }
        
        public override void SetMaxnumKey(string dataSourceName) {
            // Zero means no key yet. An instance already holding 1200, for example, is left as it
            // is, so a second call keeps the key from the first unless the generator returned 0.
            if ((this.prfpendingsetnum == 0)) {
                // Asks KeyGenerator for a legacy key in the named data source under
                // LegacyKeys.PrfPendingSetNum and stores it through the property, so the
                // assignment goes through setFieldIfDifferent like any other set.
                this.prfpendingsetnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PrfPendingSetNum);
            }
        }
        
        /// <summary>
        /// Returns false for this type as well, even though it does generate its key in
        /// SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Builds the thirteen column definitions in the same order as Columns.All, each tied to
        /// its backing field by the Property string, then two indexes in the Default space.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef() {
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[13];
            columns[0] = new Meldanix.Data.ColumnDefinition("prfpendingsetnum", Meldanix.Data.DataType.INTEGER);
            columns[0].Property = "_prfpendingsetnum";
            // The only primary column, and also the only one given a non-zero MaxNumKey.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 947;
            // The four string columns (patientname, prfmedrecnumber, patientencounter,
            // patientorder) are CHAR with length 60, and they are the only columns given a length.
            columns[1] = new Meldanix.Data.ColumnDefinition("patientname", Meldanix.Data.DataType.CHAR, 60);
            columns[1].Property = "_patientname";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new Meldanix.Data.ColumnDefinition("prfmedrecnumber", Meldanix.Data.DataType.CHAR, 60);
            columns[2].Property = "_prfmedrecnumber";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            // ptdob and requestdate are the two DATETIME columns; every column that is neither a
            // string nor a date is INTEGER.
            columns[3] = new Meldanix.Data.ColumnDefinition("ptdob", Meldanix.Data.DataType.DATETIME);
            columns[3].Property = "_ptdob";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new Meldanix.Data.ColumnDefinition("lcid", Meldanix.Data.DataType.INTEGER);
            columns[4].Property = "_lcid";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new Meldanix.Data.ColumnDefinition("requestdate", Meldanix.Data.DataType.DATETIME);
            columns[5].Property = "_requestdate";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new Meldanix.Data.ColumnDefinition("dptnum", Meldanix.Data.DataType.INTEGER);
            columns[6].Property = "_dptnum";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = new Meldanix.Data.ColumnDefinition("status", Meldanix.Data.DataType.INTEGER);
            columns[7].Property = "_status";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            columns[8] = new Meldanix.Data.ColumnDefinition("createdby", Meldanix.Data.DataType.INTEGER);
            columns[8].Property = "_createdby";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;
            columns[9] = new Meldanix.Data.ColumnDefinition("patientencounter", Meldanix.Data.DataType.CHAR, 60);
            columns[9].Property = "_patientencounter";
            columns[9].IsPrimary = false;
            columns[9].IsIdentity = false;
            columns[9].MaxNumKey = 0;
            columns[10] = new Meldanix.Data.ColumnDefinition("patientorder", Meldanix.Data.DataType.CHAR, 60);
            columns[10].Property = "_patientorder";
            columns[10].IsPrimary = false;
            columns[10].IsIdentity = false;
            columns[10].MaxNumKey = 0;
            columns[11] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER);
            columns[11].Property = "_flags";
            columns[11].IsPrimary = false;
            columns[11].IsIdentity = false;
            columns[11].MaxNumKey = 0;
            columns[12] = new Meldanix.Data.ColumnDefinition("patientchtnum", Meldanix.Data.DataType.INTEGER);
            columns[12].Property = "_patientchtnum";
            columns[12].IsPrimary = false;
            columns[12].IsIdentity = false;
            columns[12].MaxNumKey = 0;
            // Two indexes, both in the Default space like the table itself, unlike the System
            // space used by the other table types here.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[2];
            indexes[0] = new Meldanix.Data.IndexDefinition("prfpendingset1", new Meldanix.Data.ColumnDefinition[] {
                        columns[0]}, Meldanix.Data.DbSpace.Default);
            // Only prfpendingset1, on the primary key alone, is marked unique.
            indexes[0].IsUnique = true;
            // Composite index on prfmedrecnumber followed by status (columns[2] and columns[7]),
            // listed in that order in the array.
            indexes[1] = new Meldanix.Data.IndexDefinition("prfpendingset2", new Meldanix.Data.ColumnDefinition[] {
                        columns[2],
                        columns[7]}, Meldanix.Data.DbSpace.Default);
            // This table name string must stay equal to TableName, which is derived from the class
            // name.
            return new Meldanix.Data.TableDefinition("prfpendingset", columns, indexes, Meldanix.Data.DbSpace.Default, typeof(prfpendingset), "dranerel");
        }
    }
}
