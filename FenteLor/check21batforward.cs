/*
 * Maps the check21batforward table onto a serializable DataObject whose six private fields hold
 * one row. None of its columns is primary or an identity. initTableDef builds one static
 * TableDefinition with the columns and two indexes, all in the System space, and
 * GetTableDefinition returns it. The nested Columns class builds typed column objects from that
 * definition, and InitializeColumns binds each field to them through the mapper. SetMaxnumKey has
 * an empty body, so no field gets a generated key and callers must set every value themselves.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;

    /// <summary>
    /// Only instance fields are serialized; the static table definition and name cache stay out of
    /// a serialized row.
    /// </summary>
    [Serializable]
    public sealed class check21batforward : DataObject
    {
        /// <summary>
        /// batchnum is the first key column of index check21batforward1, and it starts at 0 like
        /// every numeric field here.
        /// </summary>
        private long _batchnum;
        private long _pocketnum;
        /// <summary>
        /// Starts from the shared ONBASE_DEFAULT_DATETIME constant rather than DateTime's default.
        /// </summary>
        private System.DateTime _processdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _usernum;
        private long _c21lognum;
        private string _depositaccount = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private static string _tableName;

        /// <summary>
        /// Every instance returns the one static definition built by initTableDef.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// INTEGER NOT NULL
        /// </summary>
        public long batchnum
        {
            get
            {
                return this._batchnum;
            }
            set
            {
                // The literal "batchnum" must match the name in initTableDef and ColumnNames, and
                // each setter below follows the same rule for its own column.
                base.setFieldIfDifferent(ref _batchnum, value, "batchnum");
            }
        }

        /// <summary>
        /// INTEGER NOT NULL
        /// </summary>
        public long pocketnum
        {
            get
            {
                return this._pocketnum;
            }
            set
            {
                base.setFieldIfDifferent(ref _pocketnum, value, "pocketnum");
            }
        }

        /// <summary>
        /// DATETIME NOT NULL
        /// </summary>
        public System.DateTime processdate
        {
            get
            {
                return this._processdate;
            }
            set
            {
                base.setFieldIfDifferent(ref _processdate, value, "processdate");
            }
        }

        /// <summary>
        /// INTEGER NOT NULL
        /// </summary>
        public long usernum
        {
            get
            {
                return this._usernum;
            }
            set
            {
                base.setFieldIfDifferent(ref _usernum, value, "usernum");
            }
        }

        /// <summary>
        /// INTEGER NOT NULL
        /// </summary>
        public long c21lognum
        {
            get
            {
                return this._c21lognum;
            }
            set
            {
                // c21lognum is the only key column of index check21batforward2.
                base.setFieldIfDifferent(ref _c21lognum, value, "c21lognum");
            }
        }

        /// <summary>
        /// CHAR(18)
        /// </summary>
        public string depositaccount
        {
            get
            {
                return this._depositaccount;
            }
            set
            {
                // depositaccount is the only string column, limited to 18 characters by its
                // definition.
                base.setFieldIfDifferent(ref _depositaccount, value, "depositaccount");
            }
        }

        /// <summary>
        /// Database table name.
        /// </summary>
        public static string TableName
        {
            get
            {
                // typeof(check21batforward).Name yields the same string as the literal passed to
                // TableDefinition, as long as the class keeps its name.
                if (_tableName == null) {
                    _tableName = typeof(check21batforward).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Method called from the generated constructors to initialize column objects.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this and passes each field by ref in table order, so a new
            // column needs a line here that matches initTableDef.
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref this._batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref this._pocketnum, Columns.POCKETNUM);
                objectMapper.MapColumn(ref this._processdate, Columns.PROCESSDATE);
                objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref this._c21lognum, Columns.C21LOGNUM);
                objectMapper.MapColumn(ref this._depositaccount, Columns.DEPOSITACCOUNT);
            });
        }

        /// <summary>
        /// Method to determine and set the next MAXNUM-key value into a new row.
        /// </summary>
        /// <param name="dataSourceName">
        /// Name of the data source to be used for database operations.
        /// </param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Indicates whether or not this object uses a non-standard key generation method
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // Returns false even though SetMaxnumKey generates nothing, so this class reports
                // standard key generation while assigning no key itself.
                return false;
            }
        }

        /// <summary>
        /// Defines how this object's table and events.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The array holds exactly six entries; adding a column means raising this length along
            // with the assignments.
            ColumnDefinition[] columns = new ColumnDefinition[6];
            columns[0] = new ColumnDefinition("batchnum", DataType.Integer);
            columns[0].Property = "_batchnum";
            // IsPrimary is false on all six columns, so this table declares no primary key.
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("pocketnum", DataType.Integer);
            columns[1].Property = "_pocketnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("processdate", DataType.DateTime);
            columns[2].Property = "_processdate";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("usernum", DataType.Integer);
            columns[3].Property = "_usernum";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition("c21lognum", DataType.Integer);
            columns[4].Property = "_c21lognum";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            // Length 18 matches the CHAR(18) in the depositaccount property docs.
            columns[5] = new ColumnDefinition("depositaccount", DataType.Char, 18L);
            columns[5].Property = "_depositaccount";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            // Two indexes: one on batchnum and pocketnum together, and one on c21lognum alone.
            IndexDefinition[] indexes = new IndexDefinition[2];
            // batchnum and pocketnum are taken by array position, in that order.
            indexes[0] = new IndexDefinition("check21batforward1", new ColumnDefinition[] {
                        columns[0],
                        columns[1]}, DbSpace.System);
            // This index takes columns[4], which is c21lognum; reordering the columns array means
            // updating this reference.
            indexes[1] = new IndexDefinition("check21batforward2", new ColumnDefinition[] {
                        columns[4]}, DbSpace.System);
            // Table and indexes both live in the System space under the "dranerel" owner.
            return new TableDefinition("check21batforward", columns, indexes, DbSpace.System, typeof(check21batforward), "dranerel");
        }

        /// <summary>
        /// The body is empty; field initializers give every starting value.
        /// </summary>
        public check21batforward()
        {
        }

        /// <summary>
        /// Static table definition object.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Column holder classes.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Reading check21batforward._tableDef forces the outer class's static initializer to
            /// run first. initTableDef never reads Columns, so there is no cycle.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn BATCHNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("batchnum", check21batforward._tableDef);
            public static readonly Meldanix.Data.IntegerColumn POCKETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("pocketnum", check21batforward._tableDef);
            public static readonly Meldanix.Data.DateTimeColumn PROCESSDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("processdate", check21batforward._tableDef);
            public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", check21batforward._tableDef);
            public static readonly Meldanix.Data.IntegerColumn C21LOGNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("c21lognum", check21batforward._tableDef);
            public static readonly Meldanix.Data.CharColumn DEPOSITACCOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("depositaccount", check21batforward._tableDef);
            /// <summary>
            /// All must list every column object, in the same order as the table definition.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                    BATCHNUM,
                    POCKETNUM,
                    PROCESSDATE,
                    USERNUM,
                    C21LOGNUM,
                    DEPOSITACCOUNT});
        }

        /// <summary>
        /// Column holder name constants.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Compile-time name constants matching the strings in initTableDef, the setters and
            /// Columns.
            /// </summary>
            public const string BATCHNUM = "batchnum";
            public const string POCKETNUM = "pocketnum";
            public const string PROCESSDATE = "processdate";
            public const string USERNUM = "usernum";
            public const string C21LOGNUM = "c21lognum";
            public const string DEPOSITACCOUNT = "depositaccount";
        }
    }
}
