/*
 * Represents one row of stmtstats, a thirteen-column table of counts, dates, a status and two
 * names, laid out and bound in the same pattern as the device row classes. The static definition
 * from initTableDef places the table and its five indexes in the eiut space. The Columns objects
 * are created against that definition, and InitializeColumns binds each private field by reference
 * to its column in one fixed order. No column is marked primary and SetMaxnumKey is empty, so
 * nothing here assigns a key or checks that any field is filled before a row is used.
 */
using System;

namespace FenteLor
{
    /// <summary>
    /// This table is an auto generated DataObject. It is strongly typed and supports
    /// a LINQ style mapping.
    /// </summary>
    [Serializable()]
    public sealed class stmtstats : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Gets the table definition instance (schema definition) for this DataObject.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            // Every instance returns the same static definition object.
            return _tableDef;
        }

        /// <summary>
        /// Built when the type is first used. The Columns fields below read it, so initTableDef
        /// must not refer to Columns, or those column objects would be made with a null definition.
        /// </summary>
        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// The column objects.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each column object is created from its name string, which has to match a
            /// ColumnDefinition name in initTableDef, and a mismatch is not caught by the compiler.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn JOBNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("jobnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn INSTITUTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("institution", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn BATCHNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("batchnum", _tableDef);
            public static readonly Meldanix.Data.CharColumn PARSEFILENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("parsefilename", _tableDef);
            /// <summary>
            /// The two DateTime columns get DateTimeColumn objects, the two text columns get
            /// CharColumn objects, and the other nine get IntegerColumn objects.
            /// </summary>
            public static readonly Meldanix.Data.DateTimeColumn DATESTARTED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("datestarted", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn DATEENDED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("dateended", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn TOTALSTMTS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("totalstmts", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn TOTALCOMPLETED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("totalcompleted", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn TOTALCRIPPLED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("totalcrippled", _tableDef);
            public static readonly Meldanix.Data.CharColumn PQUEUENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("pqueuename", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn STATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("status", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ATSTEPEXECNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("atstepexecnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn PPM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ppm", _tableDef);

            /// <summary>
            /// Holds all thirteen columns in the same order as the map action and the definition
            /// array.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
                new Meldanix.Data.DatabaseColumn[] { JOBNUM, INSTITUTION, BATCHNUM, PARSEFILENAME, DATESTARTED, DATEENDED, TOTALSTMTS, TOTALCOMPLETED, TOTALCRIPPLED, PQUEUENAME, STATUS, ATSTEPEXECNUM, PPM }
            );
        }

        /// <summary>
        /// Property: jobnum
        /// </summary>
        public long jobnum {
            get {
                return this._jobnum;
            }
            set {
                // Like every setter here, it hands the field by reference, the value and the
                // column name to the base class instead of assigning directly. jobnum is the sole
                // column of index stmtstats1, which is not marked unique, and jobnum is not a
                // primary column.
                base.setFieldIfDifferent<long>(ref this._jobnum, value, "jobnum");
            }
        }

        /// <summary>
        /// The private field names are what the map action refs and the Property strings in
        /// initTableDef point to.
        /// </summary>
        private long _jobnum;


        /// <summary>
        /// Property: institution
        /// </summary>
        public long institution {
            get {
                return this._institution;
            }
            set {
                // institution appears in three indexes, stmtstats2, stmtstats4 and stmtstats5,
                // each time as the last column.
                base.setFieldIfDifferent<long>(ref this._institution, value, "institution");
            }
        }

        private long _institution;


        /// <summary>
        /// Property: batchnum
        /// </summary>
        public long batchnum {
            get {
                return this._batchnum;
            }
            set {
                // batchnum is in no index, and neither are parsefilename, the three totals,
                // pqueuename or ppm.
                base.setFieldIfDifferent<long>(ref this._batchnum, value, "batchnum");
            }
        }

        private long _batchnum;


        /// <summary>
        /// Property: parsefilename
        /// </summary>
        public string parsefilename {
            get {
                return this._parsefilename;
            }
            set {
                // Declared as a Char column of length 100 in initTableDef, and the setter passes a
                // string of any length through without checking.
                base.setFieldIfDifferent<string>(ref this._parsefilename, value, "parsefilename");
            }
        }

        /// <summary>
        /// Starts from the shared default string constant, as pqueuename does.
        /// </summary>
        private string _parsefilename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;


        /// <summary>
        /// Property: datestarted
        /// </summary>
        public System.DateTime datestarted {
            get {
                return this._datestarted;
            }
            set {
                // Starts from the shared default DateTime constant. datestarted is the leading
                // column of both stmtstats4 and stmtstats5.
                base.setFieldIfDifferent<System.DateTime>(ref this._datestarted, value, "datestarted");
            }
        }

        private System.DateTime _datestarted = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;


        /// <summary>
        /// Property: dateended
        /// </summary>
        public System.DateTime dateended {
            get {
                return this._dateended;
            }
            set {
                // dateended leads index stmtstats2, paired with institution.
                base.setFieldIfDifferent<System.DateTime>(ref this._dateended, value, "dateended");
            }
        }

        private System.DateTime _dateended = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;


        /// <summary>
        /// Property: totalstmts
        /// </summary>
        public long totalstmts {
            get {
                return this._totalstmts;
            }
            set {
                // The three totals are separate fields, so setting one does not change the others.
                base.setFieldIfDifferent<long>(ref this._totalstmts, value, "totalstmts");
            }
        }

        private long _totalstmts;


        /// <summary>
        /// Property: totalcompleted
        /// </summary>
        public long totalcompleted {
            get {
                return this._totalcompleted;
            }
            set {
                base.setFieldIfDifferent<long>(ref this._totalcompleted, value, "totalcompleted");
            }
        }

        private long _totalcompleted;


        /// <summary>
        /// Property: totalcrippled
        /// </summary>
        public long totalcrippled {
            get {
                return this._totalcrippled;
            }
            set {
                base.setFieldIfDifferent<long>(ref this._totalcrippled, value, "totalcrippled");
            }
        }

        private long _totalcrippled;


        /// <summary>
        /// Property: pqueuename
        /// </summary>
        public string pqueuename {
            get {
                return this._pqueuename;
            }
            set {
                // Declared as a Char column of length 250 in initTableDef, wider than
                // parsefilename's 100.
                base.setFieldIfDifferent<string>(ref this._pqueuename, value, "pqueuename");
            }
        }

        private string _pqueuename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;


        /// <summary>
        /// Property: status
        /// </summary>
        public long status {
            get {
                return this._status;
            }
            set {
                // status sits in the middle of stmtstats4, between datestarted and institution.
                base.setFieldIfDifferent<long>(ref this._status, value, "status");
            }
        }

        private long _status;


        /// <summary>
        /// Property: atstepexecnum
        /// </summary>
        public long atstepexecnum {
            get {
                return this._atstepexecnum;
            }
            set {
                // This is the only column of index stmtstats3.
                base.setFieldIfDifferent<long>(ref this._atstepexecnum, value, "atstepexecnum");
            }
        }

        private long _atstepexecnum;


        /// <summary>
        /// Property: ppm
        /// </summary>
        public long ppm {
            get {
                return this._ppm;
            }
            set {
                // ppm is the last column in every list and in the map action, so appending a
                // column after it means extending all of them in step.
                base.setFieldIfDifferent<long>(ref this._ppm, value, "ppm");
            }
        }

        private long _ppm;


        /// <summary>
        /// The table name.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Computed once on first read and cached. It yields "stmtstats", the same string
                // given as the table name in initTableDef.
                if (_tableName == null)
                {
                    _tableName = typeof(stmtstats).Name;
                }
                return _tableName;
            }
        }

        private static string _tableName;

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // The lambda captures this, so the mapper works on this instance's fields through the
            // refs, and the order here matches Columns.All and the definition array.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref this._jobnum, Columns.JOBNUM);
                objectMapper.MapColumn(ref this._institution, Columns.INSTITUTION);
                objectMapper.MapColumn(ref this._batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref this._parsefilename, Columns.PARSEFILENAME);
                objectMapper.MapColumn(ref this._datestarted, Columns.DATESTARTED);
                objectMapper.MapColumn(ref this._dateended, Columns.DATEENDED);
                objectMapper.MapColumn(ref this._totalstmts, Columns.TOTALSTMTS);
                objectMapper.MapColumn(ref this._totalcompleted, Columns.TOTALCOMPLETED);
                objectMapper.MapColumn(ref this._totalcrippled, Columns.TOTALCRIPPLED);
                objectMapper.MapColumn(ref this._pqueuename, Columns.PQUEUENAME);
                objectMapper.MapColumn(ref this._status, Columns.STATUS);
                objectMapper.MapColumn(ref this._atstepexecnum, Columns.ATSTEPEXECNUM);
                objectMapper.MapColumn(ref this._ppm, Columns.PPM);
            });
        }
        /// <summary>
        /// Left empty, and no column definition has a nonzero MaxNumKey, so this table gets no
        /// generated key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The column names.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These string constants equal the column names and can be used where a constant
            /// expression is needed, such as attribute arguments or switch labels. They repeat the
            /// strings in Columns and initTableDef, so all three must change together.
            /// </summary>
            public const string JOBNUM = "jobnum";
            public const string INSTITUTION = "institution";
            public const string BATCHNUM = "batchnum";
            public const string PARSEFILENAME = "parsefilename";
            public const string DATESTARTED = "datestarted";
            public const string DATEENDED = "dateended";
            public const string TOTALSTMTS = "totalstmts";
            public const string TOTALCOMPLETED = "totalcompleted";
            public const string TOTALCRIPPLED = "totalcrippled";
            public const string PQUEUENAME = "pqueuename";
            public const string STATUS = "status";
            public const string ATSTEPEXECNUM = "atstepexecnum";
            public const string PPM = "ppm";
        }

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // None of the thirteen definitions sets IsPrimary or IsIdentity to true, and each has
            // MaxNumKey 0. The Property strings must match the private field names exactly.
            var col_jobnum = new Meldanix.Data.ColumnDefinition("jobnum", Meldanix.Data.DataType.Integer) { Property = "_jobnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var col_institution = new Meldanix.Data.ColumnDefinition("institution", Meldanix.Data.DataType.Integer) { Property = "_institution", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var col_batchnum = new Meldanix.Data.ColumnDefinition("batchnum", Meldanix.Data.DataType.Integer) { Property = "_batchnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // Only the two Char columns carry a length, 100 here and 250 for pqueuename, while the
            // other eleven are Integer or DateTime and take none.
            var col_parsefilename = new Meldanix.Data.ColumnDefinition("parsefilename", Meldanix.Data.DataType.Char, 100L) { Property = "_parsefilename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var col_datestarted = new Meldanix.Data.ColumnDefinition("datestarted", Meldanix.Data.DataType.DateTime) { Property = "_datestarted", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var col_dateended = new Meldanix.Data.ColumnDefinition("dateended", Meldanix.Data.DataType.DateTime) { Property = "_dateended", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var col_totalstmts = new Meldanix.Data.ColumnDefinition("totalstmts", Meldanix.Data.DataType.Integer) { Property = "_totalstmts", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var col_totalcompleted = new Meldanix.Data.ColumnDefinition("totalcompleted", Meldanix.Data.DataType.Integer) { Property = "_totalcompleted", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var col_totalcrippled = new Meldanix.Data.ColumnDefinition("totalcrippled", Meldanix.Data.DataType.Integer) { Property = "_totalcrippled", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var col_pqueuename = new Meldanix.Data.ColumnDefinition("pqueuename", Meldanix.Data.DataType.Char, 250L) { Property = "_pqueuename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var col_status = new Meldanix.Data.ColumnDefinition("status", Meldanix.Data.DataType.Integer) { Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var col_atstepexecnum = new Meldanix.Data.ColumnDefinition("atstepexecnum", Meldanix.Data.DataType.Integer) { Property = "_atstepexecnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var col_ppm = new Meldanix.Data.ColumnDefinition("ppm", Meldanix.Data.DataType.Integer) { Property = "_ppm", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[]
            {
                col_jobnum, col_institution, col_batchnum, col_parsefilename, col_datestarted, col_dateended, col_totalstmts, col_totalcompleted, col_totalcrippled, col_pqueuename, col_status, col_atstepexecnum, col_ppm
            };

            // There are five indexes and none is marked unique. stmtstats1 is on jobnum and
            // stmtstats3 on atstepexecnum, while the three composite ones start with a date column
            // and end with institution; the column order inside each array is the order given to
            // the definition.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[]
            {
new Meldanix.Data.IndexDefinition("stmtstats1", new Meldanix.Data.ColumnDefinition[] { col_jobnum }, Meldanix.Data.DbSpace.eiut),
new Meldanix.Data.IndexDefinition("stmtstats2", new Meldanix.Data.ColumnDefinition[] { col_dateended, col_institution }, Meldanix.Data.DbSpace.eiut),
new Meldanix.Data.IndexDefinition("stmtstats3", new Meldanix.Data.ColumnDefinition[] { col_atstepexecnum }, Meldanix.Data.DbSpace.eiut),
new Meldanix.Data.IndexDefinition("stmtstats4", new Meldanix.Data.ColumnDefinition[] { col_datestarted, col_status, col_institution }, Meldanix.Data.DbSpace.eiut),
new Meldanix.Data.IndexDefinition("stmtstats5", new Meldanix.Data.ColumnDefinition[] { col_datestarted, col_institution }, Meldanix.Data.DbSpace.eiut),
            };

            // The table and all its indexes sit in the eiut space, unlike the device tables, which
            // use dranerel.
            return new Meldanix.Data.TableDefinition("stmtstats", columns, indexes, Meldanix.Data.DbSpace.eiut, typeof(stmtstats), "dranerel");
        }
    }
}
