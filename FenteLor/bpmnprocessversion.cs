/*
 * Maps one row of the bpmnprocessversion table onto a DataObject with sixteen columns: fifteen
 * long values and one DateTime. Public properties read the private fields and write through
 * setFieldIfDifferent; InitializeColumns hands each field by reference to the mapper together with
 * its typed column object from Columns. initTableDef builds the table definition once, shared by
 * GetTableDefinition and every column object, and declares a unique index over processnum and
 * versionnum as the only key. No column is flagged primary or identity, and SetMaxnumKey does
 * nothing.
 */
using System;
using Meldanix.Types;
using Meldanix.Data;
using Meldanix.Logging;

namespace FenteLor
{
    [Serializable()]
    public sealed class bpmnprocessversion : DataObject
    {
        /// <summary>
        /// With versionnum this forms the unique key of index bpmnprocessversion1: rows (5, 1) and
        /// (5, 2) can coexist, but a second (5, 2) violates the index. The same two column names
        /// also appear in bpmnprocessvariable and bpmnprocessxapprover.
        /// </summary>
        private long _processnum;
        private long _versionnum;
        private long _approvalstatus;
        /// <summary>
        /// The only non-long field. It starts at Common.Default.ONBASE_DEFAULT_DATETIME rather than
        /// default(DateTime), so an unsaved object already holds the library default date. Nothing
        /// in this class assigns it when other fields change, so callers must set it themselves.
        /// </summary>
        private DateTime _lastupdated = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Long fields have no initializer and start at 0 until set or loaded. usernum carries no
        /// index in this table; bpmnprocessxapprover has a usernum column of its own.
        /// </summary>
        private long _usernum;
        private long _approvalruletype;
        /// <summary>
        /// Stored as a plain Integer column; this class attaches no unit, range or named values to
        /// it or to the other timer and expiry fields.
        /// </summary>
        private long _approvalruletimer;
        private long _approvalexpires;
        /// <summary>
        /// This and the other notification-number fields are plain Integer columns; the table
        /// definition declares no index or link to any other table on them.
        /// </summary>
        private long _publicnotifnum;
        private long _approvenotifnum;
        private long _rejectnotifnum;
        private long _expirednotifnum;
        /// <summary>
        /// Kept as one long; this class defines no named bits, so any value passes through
        /// unchanged.
        /// </summary>
        private long _flags;
        private long _audittimer;
        private long _auditnotifnum;
        /// <summary>
        /// Last field and last column: it is cols_l[15] and the final entry in Columns.All.
        /// </summary>
        private long _stylenum;

        /// <summary>
        /// Built once by the static initializer and returned to every instance. Columns reads it
        /// when creating its column objects; reading a static field first runs this type's static
        /// initialization, so each column object is made against the finished definition.
        /// </summary>
        [NonSerialized()] private static TableDefinition _tableDef = initTableDef();
        /// <inheritdoc/>
        protected internal override TableDefinition GetTableDefinition()
        { return _tableDef; }

        public long processnum
        {
            // Getters return the field directly and only setters pass through setFieldIfDifferent,
            // so reading a property never changes any state held by the base class.
            get { return this._processnum; }
            // The name string must stay equal to ColumnNames.PROCESSNUM and to the name in
            // initTableDef; the three are separate literals, so renaming a column means editing
            // all three places. Every setter below follows the same rule.
            set { setFieldIfDifferent(ref this._processnum, value, "processnum"); }
        }

        public long versionnum
        {
            get { return this._versionnum; }
            set { setFieldIfDifferent(ref this._versionnum, value, "versionnum"); }
        }

        public long approvalstatus
        {
            // Any long is accepted; this class defines no allowed set of status values.
            get { return this._approvalstatus; }
            set { setFieldIfDifferent(ref this._approvalstatus, value, "approvalstatus"); }
        }

        public DateTime lastupdated
        {
            get { return this._lastupdated; }
            set { setFieldIfDifferent(ref this._lastupdated, value, "lastupdated"); }
        }

        public long usernum
        {
            get { return this._usernum; }
            set { setFieldIfDifferent(ref this._usernum, value, "usernum"); }
        }

        public long approvalruletype
        {
            get { return this._approvalruletype; }
            set { setFieldIfDifferent(ref this._approvalruletype, value, "approvalruletype"); }
        }

        public long approvalruletimer
        {
            get { return this._approvalruletimer; }
            set { setFieldIfDifferent(ref this._approvalruletimer, value, "approvalruletimer"); }
        }

        public long approvalexpires
        {
            get { return this._approvalexpires; }
            set { setFieldIfDifferent(ref this._approvalexpires, value, "approvalexpires"); }
        }

        public long publicnotifnum
        {
            get { return this._publicnotifnum; }
            set { setFieldIfDifferent(ref this._publicnotifnum, value, "publicnotifnum"); }
        }

        public long approvenotifnum
        {
            get { return this._approvenotifnum; }
            set { setFieldIfDifferent(ref this._approvenotifnum, value, "approvenotifnum"); }
        }

        public long rejectnotifnum
        {
            get { return this._rejectnotifnum; }
            set { setFieldIfDifferent(ref this._rejectnotifnum, value, "rejectnotifnum"); }
        }

        public long expirednotifnum
        {
            get { return this._expirednotifnum; }
            set { setFieldIfDifferent(ref this._expirednotifnum, value, "expirednotifnum"); }
        }

        public long flags
        {
            get { return this._flags; }
            set { setFieldIfDifferent(ref this._flags, value, "flags"); }
        }

        public long audittimer
        {
            get { return this._audittimer; }
            set { setFieldIfDifferent(ref this._audittimer, value, "audittimer"); }
        }

        public long auditnotifnum
        {
            get { return this._auditnotifnum; }
            set { setFieldIfDifferent(ref this._auditnotifnum, value, "auditnotifnum"); }
        }

        public long stylenum
        {
            get { return this._stylenum; }
            set { setFieldIfDifferent(ref this._stylenum, value, "stylenum"); }
        }

        static string _tableName;

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Computed on first read and cached; typeof(bpmnprocessversion).Name gives
                    // "bpmnprocessversion", the same text passed as the table name in
                    // initTableDef, though only this value would follow a rename of the class.
                    _tableName = typeof(bpmnprocessversion).Name;
                }

                return _tableName;
            }
        }

        /// <inheritdoc/>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Sixteen MapColumn calls, one per field, in the same order as cols_l and Columns.All.
            // The ref argument lets the mapper read a field or store a loaded value directly into
            // it without passing through the property setter. Adding a column takes a field, a
            // property, a ColumnNames constant, a Columns object, a cols_l entry and a call here.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._processnum, Columns.PROCESSNUM);
                objectMapper.MapColumn(ref this._versionnum, Columns.VERSIONNUM);
                objectMapper.MapColumn(ref this._approvalstatus, Columns.APPROVALSTATUS);
                // lastupdated maps to a DateTimeColumn, the only non-integer column here, so the
                // field type and the column type must change together.
                objectMapper.MapColumn(ref this._lastupdated, Columns.LASTUPDATED);
                objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref this._approvalruletype, Columns.APPROVALRULETYPE);
                objectMapper.MapColumn(ref this._approvalruletimer, Columns.APPROVALRULETIMER);
                objectMapper.MapColumn(ref this._approvalexpires, Columns.APPROVALEXPIRES);
                objectMapper.MapColumn(ref this._publicnotifnum, Columns.PUBLICNOTIFNUM);
                objectMapper.MapColumn(ref this._approvenotifnum, Columns.APPROVENOTIFNUM);
                objectMapper.MapColumn(ref this._rejectnotifnum, Columns.REJECTNOTIFNUM);
                objectMapper.MapColumn(ref this._expirednotifnum, Columns.EXPIREDNOTIFNUM);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._audittimer, Columns.AUDITTIMER);
                objectMapper.MapColumn(ref this._auditnotifnum, Columns.AUDITNOTIFNUM);
                objectMapper.MapColumn(ref this._stylenum, Columns.STYLENUM);
            });
        }

        /// <inheritdoc/>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <inheritdoc/>
        public override bool UseNonStandardKeyGeneration => false;

        /// <summary>
        /// Constants for all sixteen column names, each equal to the literal in the matching setter
        /// and in initTableDef; the Columns objects are created from them.
        /// </summary>
        public static class ColumnNames
        {
            public const string PROCESSNUM = "processnum";
            public const string VERSIONNUM = "versionnum";
            public const string APPROVALSTATUS = "approvalstatus";
            public const string LASTUPDATED = "lastupdated";
            public const string USERNUM = "usernum";
            public const string APPROVALRULETYPE = "approvalruletype";
            public const string APPROVALRULETIMER = "approvalruletimer";
            public const string APPROVALEXPIRES = "approvalexpires";
            public const string PUBLICNOTIFNUM = "publicnotifnum";
            public const string APPROVENOTIFNUM = "approvenotifnum";
            public const string REJECTNOTIFNUM = "rejectnotifnum";
            public const string EXPIREDNOTIFNUM = "expirednotifnum";
            public const string FLAGS = "flags";
            public const string AUDITTIMER = "audittimer";
            public const string AUDITNOTIFNUM = "auditnotifnum";
            public const string STYLENUM = "stylenum";
        }

        /// <summary>
        /// Container for database column definitions
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Gets a column object that represents processnum
            /// </summary>
            /// <returns>Column representation that may be used with statement writers</returns>
            public static readonly IntegerColumn PROCESSNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PROCESSNUM, _tableDef);

            /// <summary>
            /// Gets a column object that represents versionnum
            /// </summary>
            /// <returns>Column representation that may be used with statement writers</returns>
            public static readonly IntegerColumn VERSIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VERSIONNUM, _tableDef);
            /// <summary>
            /// Gets a column object that represents approvalstatus
            /// </summary>
            /// <returns>Column representation that may be used with statement writers</returns>
            public static readonly IntegerColumn APPROVALSTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.APPROVALSTATUS, _tableDef);
            /// <summary>
            /// Gets a column object that represents lastupdated
            /// </summary>
            /// <returns>Column representation that may be used with statement writers</returns>
            public static readonly DateTimeColumn LASTUPDATED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LASTUPDATED, _tableDef);
            /// <summary>
            /// Gets a column object that represents usernum
            /// </summary>
            /// <returns>Column representation that may be used with statement writers</returns>
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
            /// <summary>
            /// Gets a column object that represents approvalruletype
            /// </summary>
            /// <returns>Column representation that may be used with statement writers</returns>
            public static readonly IntegerColumn APPROVALRULETYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.APPROVALRULETYPE, _tableDef);
            /// <summary>
            /// Gets a column object that represents approvalruletimer
            /// </summary>
            /// <returns>Column representation that may be used with statement writers</returns>
            public static readonly IntegerColumn APPROVALRULETIMER = DatabaseColumn.Create<IntegerColumn>(ColumnNames.APPROVALRULETIMER, _tableDef);
            /// <summary>
            /// Gets a column object that represents approvalexpires
            /// </summary>
            /// <returns>Column representation that may be used with statement writers</returns>
            public static readonly IntegerColumn APPROVALEXPIRES = DatabaseColumn.Create<IntegerColumn>(ColumnNames.APPROVALEXPIRES, _tableDef);
            /// <summary>
            /// Gets a column object that represents publicnotifnum
            /// </summary>
            /// <returns>Column representation that may be used with statement writers</returns>
            public static readonly IntegerColumn PUBLICNOTIFNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PUBLICNOTIFNUM, _tableDef);
            /// <summary>
            /// Gets a column object that represents approvenotifnum
            /// </summary>
            /// <returns>Column representation that may be used with statement writers</returns>
            public static readonly IntegerColumn APPROVENOTIFNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.APPROVENOTIFNUM, _tableDef);
            /// <summary>
            /// Gets a column object that represents rejectnotifnum
            /// </summary>
            /// <returns>Column representation that may be used with statement writers</returns>
            public static readonly IntegerColumn REJECTNOTIFNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REJECTNOTIFNUM, _tableDef);
            /// <summary>
            /// Gets a column object that represents expirednotifnum
            /// </summary>
            /// <returns>Column representation that may be used with statement writers</returns>
            public static readonly IntegerColumn EXPIREDNOTIFNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXPIREDNOTIFNUM, _tableDef);
            /// <summary>
            /// Gets a column object that represents flags
            /// </summary>
            /// <returns>Column representation that may be used with statement writers</returns>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            /// <summary>
            /// Gets a column object that represents audittimer
            /// </summary>
            /// <returns>Column representation that may be used with statement writers</returns>
            public static readonly IntegerColumn AUDITTIMER = DatabaseColumn.Create<IntegerColumn>(ColumnNames.AUDITTIMER, _tableDef);
            /// <summary>
            /// Gets a column object that represents auditnotifnum
            /// </summary>
            /// <returns>Column representation that may be used with statement writers</returns>
            public static readonly IntegerColumn AUDITNOTIFNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.AUDITNOTIFNUM, _tableDef);
            /// <summary>
            /// Gets a column object that represents stylenum
            /// </summary>
            /// <returns>Column representation that may be used with statement writers</returns>
            public static readonly IntegerColumn STYLENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STYLENUM, _tableDef);
            /// <summary>
            /// Gets a column object to represent all columns
            /// </summary>
            /// <returns>Column representation that may be used with statement writers</returns>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { PROCESSNUM, VERSIONNUM, APPROVALSTATUS, LASTUPDATED, USERNUM, APPROVALRULETYPE, APPROVALRULETIMER, APPROVALEXPIRES, PUBLICNOTIFNUM, APPROVENOTIFNUM, REJECTNOTIFNUM, EXPIREDNOTIFNUM, FLAGS, AUDITTIMER, AUDITNOTIFNUM, STYLENUM });
        }

        internal static TableDefinition initTableDef()
        {
            // Size 16 must equal the number of columns filled below, indices 0 to 15; any unfilled
            // slot would stay null in the definition.
            ColumnDefinition[] cols_l = new ColumnDefinition[16];

            cols_l[0] = new ColumnDefinition("processnum", DataType.Integer);
            // Property names the private field as text, so it must match the declaration exactly;
            // the compiler does not check it.
            cols_l[0].Property = "_processnum";
            cols_l[0].IsPrimary = false;
            cols_l[0].IsIdentity = false;
            // Every column repeats these settings: not primary, not identity, MaxNumKey 0.
            // Uniqueness comes only from the index built below.
            cols_l[0].MaxNumKey = 0;

            cols_l[1] = new ColumnDefinition("versionnum", DataType.Integer);
            cols_l[1].Property = "_versionnum";
            cols_l[1].IsPrimary = false;
            cols_l[1].IsIdentity = false;
            cols_l[1].MaxNumKey = 0;

            cols_l[2] = new ColumnDefinition("approvalstatus", DataType.Integer);
            cols_l[2].Property = "_approvalstatus";
            cols_l[2].IsPrimary = false;
            cols_l[2].IsIdentity = false;
            cols_l[2].MaxNumKey = 0;

            // DataType.DateTime takes no length argument, unlike the Char columns of
            // bpmnprocessvariable.
            cols_l[3] = new ColumnDefinition("lastupdated", DataType.DateTime);
            cols_l[3].Property = "_lastupdated";
            cols_l[3].IsPrimary = false;
            cols_l[3].IsIdentity = false;
            cols_l[3].MaxNumKey = 0;

            cols_l[4] = new ColumnDefinition("usernum", DataType.Integer);
            cols_l[4].Property = "_usernum";
            cols_l[4].IsPrimary = false;
            cols_l[4].IsIdentity = false;
            cols_l[4].MaxNumKey = 0;

            cols_l[5] = new ColumnDefinition("approvalruletype", DataType.Integer);
            cols_l[5].Property = "_approvalruletype";
            cols_l[5].IsPrimary = false;
            cols_l[5].IsIdentity = false;
            cols_l[5].MaxNumKey = 0;

            cols_l[6] = new ColumnDefinition("approvalruletimer", DataType.Integer);
            cols_l[6].Property = "_approvalruletimer";
            cols_l[6].IsPrimary = false;
            cols_l[6].IsIdentity = false;
            cols_l[6].MaxNumKey = 0;

            cols_l[7] = new ColumnDefinition("approvalexpires", DataType.Integer);
            cols_l[7].Property = "_approvalexpires";
            cols_l[7].IsPrimary = false;
            cols_l[7].IsIdentity = false;
            cols_l[7].MaxNumKey = 0;

            cols_l[8] = new ColumnDefinition("publicnotifnum", DataType.Integer);
            cols_l[8].Property = "_publicnotifnum";
            cols_l[8].IsPrimary = false;
            cols_l[8].IsIdentity = false;
            cols_l[8].MaxNumKey = 0;

            cols_l[9] = new ColumnDefinition("approvenotifnum", DataType.Integer);
            cols_l[9].Property = "_approvenotifnum";
            cols_l[9].IsPrimary = false;
            cols_l[9].IsIdentity = false;
            cols_l[9].MaxNumKey = 0;

            cols_l[10] = new ColumnDefinition("rejectnotifnum", DataType.Integer);
            cols_l[10].Property = "_rejectnotifnum";
            cols_l[10].IsPrimary = false;
            cols_l[10].IsIdentity = false;
            cols_l[10].MaxNumKey = 0;

            cols_l[11] = new ColumnDefinition("expirednotifnum", DataType.Integer);
            cols_l[11].Property = "_expirednotifnum";
            cols_l[11].IsPrimary = false;
            cols_l[11].IsIdentity = false;
            cols_l[11].MaxNumKey = 0;

            // The array order puts flags at index 12, before audittimer (13), auditnotifnum (14)
            // and stylenum (15), matching the field order, the map action and Columns.All.
            cols_l[12] = new ColumnDefinition("flags", DataType.Integer);
            cols_l[12].Property = "_flags";
            cols_l[12].IsPrimary = false;
            cols_l[12].IsIdentity = false;
            cols_l[12].MaxNumKey = 0;

            cols_l[13] = new ColumnDefinition("audittimer", DataType.Integer);
            cols_l[13].Property = "_audittimer";
            cols_l[13].IsPrimary = false;
            cols_l[13].IsIdentity = false;
            cols_l[13].MaxNumKey = 0;

            cols_l[14] = new ColumnDefinition("auditnotifnum", DataType.Integer);
            cols_l[14].Property = "_auditnotifnum";
            cols_l[14].IsPrimary = false;
            cols_l[14].IsIdentity = false;
            cols_l[14].MaxNumKey = 0;

            cols_l[15] = new ColumnDefinition("stylenum", DataType.Integer);
            cols_l[15].Property = "_stylenum";
            cols_l[15].IsPrimary = false;
            cols_l[15].IsIdentity = false;
            cols_l[15].MaxNumKey = 0;

            // Only one index is declared; the remaining fourteen columns are not part of any index
            // here.
            IndexDefinition[] inds_l = new IndexDefinition[1];
            // The index reuses cols_l[0] and cols_l[1] and is made unique on the next line, so
            // each pair of processnum and versionnum may occur only once.
            inds_l[0] = new IndexDefinition("bpmnprocessversion1", new ColumnDefinition[] { cols_l[0], cols_l[1] }, DbSpace.Indexes);
            inds_l[0].IsUnique = true;

            // The table name literal and typeof(bpmnprocessversion) tie this definition to the
            // class; DbSpace.Indexes is given for both the table and its index.
            return new TableDefinition("bpmnprocessversion", cols_l, inds_l, DbSpace.Indexes, typeof(bpmnprocessversion), "dranerel");

        }
    }
}
