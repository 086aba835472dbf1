/*
 * Maps one row of the rmbatch table, in the WorkFlow database space, onto an object with one
 * private field per column. A single static TableDefinition, built once by initTableDef, describes
 * the nine columns and their one unique index. GetTableDefinition hands that definition to the
 * DataObject base, and the nested Columns class builds its typed column objects from it.
 * InitializeColumns registers a map action that ties each backing field to its column. Each
 * property setter goes through setFieldIfDifferent. Nothing here generates the batch id, because
 * SetMaxnumKey has an empty body.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Provides table/columns information and CRUD operations for rmbatch
    /// </summary>
    [Serializable]
    public sealed class rmbatch : DataObject
    {
        /// <summary>
        /// Built once, when the type is first touched. The nested Columns class reads this field in
        /// its own static initializers. Reading rmbatch._tableDef from Columns makes the runtime
        /// run rmbatch's static initializer first, so the field is already set when Columns uses
        /// it.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Every instance returns the same shared definition, so no instance has columns of its
        /// own.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        /// <summary>
        /// Nothing in this class assigns the batch id. The column is not an identity and
        /// SetMaxnumKey does nothing, so the value comes only from a caller through rmbatchid or
        /// from the column mapper.
        /// </summary>
        private long _rmbatchid;
        /// <summary>
        /// Starts at the shared default string instead of the language default. initTableDef gives
        /// the column 200 characters, but nothing in this class trims or checks the length.
        /// </summary>
        private string _batchname = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// status, usernum, numberdocuments, verifyitemnum and flags are long in memory. They are
        /// declared DataType.INTEGER in initTableDef, are exposed as IntegerColumn, and start at 0.
        /// </summary>
        private long _status;
        private long _usernum;
        /// <summary>
        /// Both dates start at Default.ONBASE_DEFAULT_DATETIME, so an instance that has not been
        /// loaded or assigned carries that value.
        /// </summary>
        private DateTime _datestarted = Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _dateended = Default.ONBASE_DEFAULT_DATETIME;
        private long _numberdocuments;
        private long _verifyitemnum;
        private long _flags;

        /// <summary>
        /// Initializes a new instance of the rmbatch class
        /// </summary>
        public rmbatch() : base()
        {
        }

        #region Properties

        /// <summary>Value of rmbatch.rmbatchid</summary>
        public long rmbatchid
        {
            get => _rmbatchid;
            // Each setter passes the field by ref together with nameof of its property. Renaming a
            // property therefore also changes the name that setFieldIfDifferent receives.
            set => this.setFieldIfDifferent(ref _rmbatchid, value, nameof(rmbatchid));
        }

        /// <summary>Value of rmbatch.batchname</summary>
        public string batchname
        {
            get => _batchname;
            set => this.setFieldIfDifferent(ref _batchname, value, nameof(batchname));
        }

        /// <summary>Value of rmbatch.status</summary>
        public long status
        {
            get => _status;
            set => this.setFieldIfDifferent(ref _status, value, nameof(status));
        }

        /// <summary>Value of rmbatch.usernum</summary>
        public long usernum
        {
            get => _usernum;
            set => this.setFieldIfDifferent(ref _usernum, value, nameof(usernum));
        }

        /// <summary>Value of rmbatch.datestarted</summary>
        public DateTime datestarted
        {
            get => _datestarted;
            set => this.setFieldIfDifferent(ref _datestarted, value, nameof(datestarted));
        }

        /// <summary>Value of rmbatch.dateended</summary>
        public DateTime dateended
        {
            get => _dateended;
            // No code here ties dateended to datestarted, so the two can be set in either order
            // and to any pair of values.
            set => this.setFieldIfDifferent(ref _dateended, value, nameof(dateended));
        }

        /// <summary>Value of rmbatch.numberdocuments</summary>
        public long numberdocuments
        {
            get => _numberdocuments;
            set => this.setFieldIfDifferent(ref _numberdocuments, value, nameof(numberdocuments));
        }

        /// <summary>Value of rmbatch.verifyitemnum</summary>
        public long verifyitemnum
        {
            get => _verifyitemnum;
            set => this.setFieldIfDifferent(ref _verifyitemnum, value, nameof(verifyitemnum));
        }

        /// <summary>Value of rmbatch.flags</summary>
        public long flags
        {
            get => _flags;
            set => this.setFieldIfDifferent(ref _flags, value, nameof(flags));
        }

        #endregion

        /// <summary>
        /// Table name
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Table name
        /// </summary>
        public static string TableName
        {
            get
            {
                // Computed on the first read and cached. Concurrent first reads each compute the
                // same string, so a race only repeats the work.
                if (_tableName == null)
                {
                    // The name comes from the type, not from the "rmbatch" literal in
                    // initTableDef. The two agree only while the class and that literal keep the
                    // same spelling.
                    _tableName = typeof(rmbatch).Name;
                }

                return _tableName;
            }
        }



        /// <summary>
        /// Sets up column definitions
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The action is handed to the builder, not run here. Each MapColumn receives a ref to
            // a backing field, so any write made through it lands in the field directly and skips
            // the property setter.
            builder.SetMapAction(objectMapper =>
            {
                // The nine calls follow the same order as defs1 and Columns.All. Adding a column
                // takes a field, a property, a ColumnDefinition, a Columns entry and a ColumnNames
                // constant, as well as a line here.
                objectMapper.MapColumn(ref _rmbatchid, rmbatch.Columns.RMBATCHID);
                objectMapper.MapColumn(ref _batchname, rmbatch.Columns.BATCHNAME);
                objectMapper.MapColumn(ref _status, rmbatch.Columns.STATUS);
                objectMapper.MapColumn(ref _usernum, rmbatch.Columns.USERNUM);
                objectMapper.MapColumn(ref _datestarted, rmbatch.Columns.DATESTARTED);
                objectMapper.MapColumn(ref _dateended, rmbatch.Columns.DATEENDED);
                objectMapper.MapColumn(ref _numberdocuments, rmbatch.Columns.NUMBERDOCUMENTS);
                objectMapper.MapColumn(ref _verifyitemnum, rmbatch.Columns.VERIFYITEMNUM);
                objectMapper.MapColumn(ref _flags, rmbatch.Columns.FLAGS);
            });
        }

        /// <summary>
        /// Updates the table and sets max num keys in primary column
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary> Whether or not non-standard key generation is used </summary>
        public override bool UseNonStandardKeyGeneration => true;

        /// <summary>
        /// Runs once, from the static initializer of _tableDef. It uses only string literals, never
        /// Columns or ColumnNames, which would read _tableDef while that field is still null.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The length 9 must match the number of slots filled below, or an unfilled slot stays
            // null.
            ColumnDefinition[] defs1 = new ColumnDefinition[9];
            ColumnDefinition[] columnDefinitionArray29;
            defs1[0] = new ColumnDefinition("rmbatchid", DataType.INTEGER);
            defs1[0].Property = "_rmbatchid";
            // The id column is not flagged primary here, unlike calendarviewid in rmcalendarview.
            // Uniqueness of rmbatchid comes from the rmbatch1 index built below.
            defs1[0].IsPrimary = false;
            defs1[0].IsIdentity = false;
            defs1[0].MaxNumKey = 0;
            // 200 is the maximum length of batchname. The other eight columns take no length
            // argument.
            defs1[1] = new ColumnDefinition("batchname", DataType.CHAR, 200);
            defs1[1].Property = "_batchname";
            defs1[1].IsPrimary = false;
            defs1[1].IsIdentity = false;
            defs1[1].MaxNumKey = 0;
            defs1[2] = new ColumnDefinition("status", DataType.INTEGER);
            defs1[2].Property = "_status";
            defs1[2].IsPrimary = false;
            defs1[2].IsIdentity = false;
            defs1[2].MaxNumKey = 0;
            defs1[3] = new ColumnDefinition("usernum", DataType.INTEGER);
            defs1[3].Property = "_usernum";
            defs1[3].IsPrimary = false;
            defs1[3].IsIdentity = false;
            defs1[3].MaxNumKey = 0;
            defs1[4] = new ColumnDefinition("datestarted", DataType.DATETIME);
            defs1[4].Property = "_datestarted";
            defs1[4].IsPrimary = false;
            defs1[4].IsIdentity = false;
            defs1[4].MaxNumKey = 0;
            defs1[5] = new ColumnDefinition("dateended", DataType.DATETIME);
            defs1[5].Property = "_dateended";
            defs1[5].IsPrimary = false;
            defs1[5].IsIdentity = false;
            defs1[5].MaxNumKey = 0;
            defs1[6] = new ColumnDefinition("numberdocuments", DataType.INTEGER);
            defs1[6].Property = "_numberdocuments";
            defs1[6].IsPrimary = false;
            defs1[6].IsIdentity = false;
            defs1[6].MaxNumKey = 0;
            defs1[7] = new ColumnDefinition("verifyitemnum", DataType.INTEGER);
            defs1[7].Property = "_verifyitemnum";
            defs1[7].IsPrimary = false;
            defs1[7].IsIdentity = false;
            defs1[7].MaxNumKey = 0;
            defs1[8] = new ColumnDefinition("flags", DataType.INTEGER);
            defs1[8].Property = "_flags";
            defs1[8].IsPrimary = false;
            defs1[8].IsIdentity = false;
            defs1[8].MaxNumKey = 0;
            // There is one index, on rmbatchid alone, in the same WorkFlow space as the table.
            IndexDefinition[] indices3 = new IndexDefinition[1];
            // This array holds the same ColumnDefinition object as defs1[0], not a copy. A later
            // change to defs1[0] is therefore seen through the index as well.
            columnDefinitionArray29 = new ColumnDefinition[] { defs1[0] };
            indices3[0] = new IndexDefinition(("rmbatch1"), 
            columnDefinitionArray29, DbSpace.WorkFlow);
            // A unique index means two rows with the same rmbatchid cannot both be stored once the
            // index exists in the database.
            indices3[0].IsUnique = true;
            return new TableDefinition( "rmbatch", defs1, indices3,  DbSpace.WorkFlow, typeof(rmbatch), "dranerel");
        }

        /// <summary>
        /// Database columns
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column definition
            /// </summary>
            public readonly static IntegerColumn RMBATCHID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RMBATCHID, _tableDef);
            /// <summary>
            /// Column definition
            /// </summary>
            public readonly static CharColumn BATCHNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.BATCHNAME, _tableDef);
            /// <summary>
            /// Column definition
            /// </summary>
            public readonly static IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STATUS, _tableDef);
            /// <summary>
            /// Column definition
            /// </summary>
            public readonly static IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
            /// <summary>
            /// Column definition
            /// </summary>
            public readonly static DateTimeColumn DATESTARTED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATESTARTED, _tableDef);
            /// <summary>
            /// Column definition
            /// </summary>
            public readonly static DateTimeColumn DATEENDED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATEENDED, _tableDef);
            /// <summary>
            /// Column definition
            /// </summary>
            public readonly static IntegerColumn NUMBERDOCUMENTS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.NUMBERDOCUMENTS, _tableDef);
            /// <summary>
            /// Column definition
            /// </summary>
            public readonly static IntegerColumn VERIFYITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VERIFYITEMNUM, _tableDef);
            /// <summary>
            /// Column definition
            /// </summary>
            public readonly static IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            // field for use by external classes to access all columns
            /// <summary>
            /// Access all columns
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RMBATCHID, BATCHNAME, STATUS, USERNUM, DATESTARTED, DATEENDED, NUMBERDOCUMENTS, VERIFYITEMNUM, FLAGS });
        }

        /// <summary>
        /// Database column names
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>Name of column rmbatch.rmbatchid </summary>
            public const string RMBATCHID = "rmbatchid";
            /// <summary>Name of column rmbatch.batchname </summary>
            public const string BATCHNAME = "batchname";
            /// <summary>Name of column rmbatch.status </summary>
            public const string STATUS = "status";
            /// <summary>Name of column rmbatch.usernum </summary>
            public const string USERNUM = "usernum";
            /// <summary>Name of column rmbatch.datestarted </summary>
            public const string DATESTARTED = "datestarted";
            /// <summary>Name of column rmbatch.dateended </summary>
            public const string DATEENDED = "dateended";
            /// <summary>Name of column rmbatch.numberdocuments </summary>
            public const string NUMBERDOCUMENTS = "numberdocuments";
            /// <summary>Name of column rmbatch.verifyitemnum </summary>
            public const string VERIFYITEMNUM = "verifyitemnum";
            /// <summary>Name of column rmbatch.flags </summary>
            public const string FLAGS = "flags";
        }
    }

}
