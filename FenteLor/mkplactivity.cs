/*
 * Maps one row of the mkplactivity table onto a serializable data object with eight typed fields.
 * The static definition from initTableDef is returned by GetTableDefinition, and the column
 * objects in Columns are bound to it. InitializeColumns ties each backing field to its column, and
 * each property setter reports its change through setFieldIfDifferent by name. SetMaxnumKey
 * assigns the primary key from the MarketPlaceActivityNum legacy counter only when mkplactnum is
 * zero.
 */
using System;

namespace FenteLor {
    [Serializable]
    public sealed class mkplactivity
    : Meldanix.Data.DataObject {
        /// <summary>
        /// Every instance shares the one definition built by initTableDef.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        /// <summary>
        /// Primary key. Zero marks it as unassigned, and that is the only case SetMaxnumKey acts
        /// on.
        /// </summary>
        private long _mkplactnum;
        public long mkplactnum {
            get { return _mkplactnum; }
            set { setFieldIfDifferent(ref _mkplactnum, value, "mkplactnum");; }
        }

        private long _usernum;
        public long usernum {
            get { return _usernum; }
            set { setFieldIfDifferent(ref _usernum, value, "usernum");; }
        }

        /// <summary>
        /// Both date fields start at the shared default date from Common.Default instead of the
        /// DateTime zero value.
        /// </summary>
        private System.DateTime _createddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        public System.DateTime createddate {
            get { return _createddate; }
            set { setFieldIfDifferent(ref _createddate, value, "createddate");; }
        }

        private System.DateTime _duedate = Common.Default.ONBASE_DEFAULT_DATETIME;
        public System.DateTime duedate {
            get { return _duedate; }
            set { setFieldIfDifferent(ref _duedate, value, "duedate");; }
        }

        private long _status;
        public long status {
            get { return _status; }
            set { setFieldIfDifferent(ref _status, value, "status");; }
        }

        /// <summary>
        /// Declared in initTableDef as a Char column of length 255. The setter stores the string
        /// without checking its length.
        /// </summary>
        private string _mkplacttitle = Common.Default.ONBASE_DEFAULT_STRING;
        public string mkplacttitle {
            get { return _mkplacttitle; }
            set { setFieldIfDifferent(ref _mkplacttitle, value, "mkplacttitle");; }
        }

        private long _relateditemnum;
        public long relateditemnum {
            get { return _relateditemnum; }
            set { setFieldIfDifferent(ref _relateditemnum, value, "relateditemnum");; }
        }

        private long _flags;
        public long flags {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags");; }
        }

        private static string _tableName;
        /// <summary>
        /// Returns the cached class name, "mkplactivity", which matches the table name literal
        /// given to TableDefinition.
        /// </summary>
        public static string TableName {
            get {
                if(_tableName == null) {
                    _tableName = typeof(mkplactivity).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Binds the eight fields by reference to their typed columns, in the same order as
        /// Columns.All and the initTableDef array. A new field must be added here, in Columns, in
        /// ColumnNames and in initTableDef.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper => {
                    objectMapper.MapColumn(ref _mkplactnum, Columns.MKPLACTNUM);
                    objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                    objectMapper.MapColumn(ref _createddate, Columns.CREATEDDATE);
                    objectMapper.MapColumn(ref _duedate, Columns.DUEDATE);
                    objectMapper.MapColumn(ref _status, Columns.STATUS);
                    objectMapper.MapColumn(ref _mkplacttitle, Columns.MKPLACTTITLE);
                    objectMapper.MapColumn(ref _relateditemnum, Columns.RELATEDITEMNUM);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                });
        }

        /// <summary>
        /// Runs the generator only for a zero key. An object that already holds mkplactnum 12 keeps
        /// it, while one holding 0 receives a generated value through the setter, so the new key is
        /// tracked like any other change.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if (mkplactnum == 0) {
                mkplactnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MarketPlaceActivityNum);
            }
        }

        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        /// <summary>
        /// Created by the type initializer before Columns can read it. initTableDef does not touch
        /// Columns, which keeps the two initializers independent of each other.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Reading any member here first triggers the outer type initializer via _tableDef, so each
        /// column is created against a finished definition.
        /// </summary>
        public static class Columns {
            public static readonly Meldanix.Data.IntegerColumn MKPLACTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mkplactnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn CREATEDDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("createddate", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn DUEDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("duedate", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn STATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("status", _tableDef);
            public static readonly Meldanix.Data.CharColumn MKPLACTTITLE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("mkplacttitle", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn RELATEDITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("relateditemnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Holds all eight columns in declaration order.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {MKPLACTNUM, USERNUM, CREATEDDATE, DUEDATE, STATUS, MKPLACTTITLE, RELATEDITEMNUM, FLAGS});
        }

        /// <summary>
        /// Constant name strings that must match the setter names, Columns and initTableDef.
        /// </summary>
        public static class ColumnNames {
            public const string MKPLACTNUM = "mkplactnum";
            public const string USERNUM = "usernum";
            public const string CREATEDDATE = "createddate";
            public const string DUEDATE = "duedate";
            public const string STATUS = "status";
            public const string MKPLACTTITLE = "mkplacttitle";
            public const string RELATEDITEMNUM = "relateditemnum";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Eight columns in array order. Only mkplactnum is primary and has a nonzero MaxNumKey,
        /// and no column is an identity column. The Property strings name the private fields that
        /// back each column.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef() {
            var columns = new Meldanix.Data.ColumnDefinition[8];
            columns[0] = (new Meldanix.Data.ColumnDefinition("mkplactnum", Meldanix.Data.DataType.Integer));
            columns[0].Property = "_mkplactnum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 1171;
            columns[1] = (new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.Integer));
            columns[1].Property = "_usernum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = (new Meldanix.Data.ColumnDefinition("createddate", Meldanix.Data.DataType.AbsTime));
            columns[2].Property = "_createddate";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = (new Meldanix.Data.ColumnDefinition("duedate", Meldanix.Data.DataType.AbsTime));
            columns[3].Property = "_duedate";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = (new Meldanix.Data.ColumnDefinition("status", Meldanix.Data.DataType.Integer));
            columns[4].Property = "_status";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = (new Meldanix.Data.ColumnDefinition("mkplacttitle", Meldanix.Data.DataType.Char, 255));
            columns[5].Property = "_mkplacttitle";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = (new Meldanix.Data.ColumnDefinition("relateditemnum", Meldanix.Data.DataType.Integer));
            columns[6].Property = "_relateditemnum";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = (new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer));
            columns[7].Property = "_flags";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            // Both indexes pick columns by array position. The first is unique on mkplactnum
            // (columns[0]) and the second is non-unique on usernum (columns[1]), so reordering the
            // array would silently retarget them.
            var indexes = new Meldanix.Data.IndexDefinition[2];
            indexes[0] = (new Meldanix.Data.IndexDefinition("mkplactivity1", new Meldanix.Data.ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.Data));
            indexes[0].IsUnique = true;
            indexes[1] = (new Meldanix.Data.IndexDefinition("mkplactivity2", new Meldanix.Data.ColumnDefinition[] { columns[1] }, Meldanix.Data.DbSpace.Data));
            return new Meldanix.Data.TableDefinition("mkplactivity", columns, indexes, Meldanix.Data.DbSpace.Data, typeof(mkplactivity), "dranerel");
        }
    }
}
