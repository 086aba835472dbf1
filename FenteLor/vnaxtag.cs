/*
 * Maps the vnaxtag table onto a serializable data object with fifteen columns and a two-column
 * primary key. The static initializer builds one shared TableDefinition through initTableDef, and
 * the nested Columns class then creates typed column handles from it, so _tableDef must exist
 * before Columns is first used. Each property writes through setFieldIfDifferent.
 * InitializeColumns registers a map action that binds every backing field by reference to its
 * handle. SetMaxnumKey generates nothing, so both key parts come from the caller.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Data object for the vnaxtag table: one extended tag value per revision, linked to a study,
    /// series and instance. The key is composite, made of vnaxtagnum and vnarevnum.
    /// </summary>
    [Serializable]
    public sealed class vnaxtag : DataObject
    {
        /// <summary>
        /// One table definition is shared by every instance and built once during type
        /// initialization. GetTableDefinition returns that same object, so a change in initTableDef
        /// reaches every vnaxtag row.
        /// </summary>
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();
        override protected internal TableDefinition GetTableDefinition() { return _tableDef; }

        /// <summary>
        /// Column handles depend on _tableDef already being built by the outer static initializer.
        /// Their order in All follows the column array in initTableDef.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each name string passed here must equal a column name given in initTableDef, because
            /// the handle is created from that name and _tableDef.
            /// </summary>
            public static readonly IntegerColumn VNAXTAGNUM = DatabaseColumn.Create<IntegerColumn>("vnaxtagnum", _tableDef);
            public static readonly IntegerColumn PARENTTAGNUM = DatabaseColumn.Create<IntegerColumn>("parenttagnum", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly IntegerColumn VNASTUDYNUM = DatabaseColumn.Create<IntegerColumn>("vnastudynum", _tableDef);
            public static readonly IntegerColumn VNASERIESNUM = DatabaseColumn.Create<IntegerColumn>("vnaseriesnum", _tableDef);
            public static readonly IntegerColumn VNAINSTANCENUM = DatabaseColumn.Create<IntegerColumn>("vnainstancenum", _tableDef);
            /// <summary>
            /// The tag group and element are kept as two separate integer columns rather than one
            /// combined number.
            /// </summary>
            public static readonly IntegerColumn DICOMTAGGROUP = DatabaseColumn.Create<IntegerColumn>("dicomtaggroup", _tableDef);
            public static readonly IntegerColumn DICOMTAGELEMENT = DatabaseColumn.Create<IntegerColumn>("dicomtagelement", _tableDef);
            /// <summary>
            /// The only character column; its 64 character limit is set by the matching
            /// ColumnDefinition in initTableDef.
            /// </summary>
            public static readonly CharColumn DICOMXTAGVALUE = DatabaseColumn.Create<CharColumn>("dicomxtagvalue", _tableDef);
            public static readonly IntegerColumn VNAREVNUM = DatabaseColumn.Create<IntegerColumn>("vnarevnum", _tableDef);
            public static readonly IntegerColumn VNAREVSTATUS = DatabaseColumn.Create<IntegerColumn>("vnarevstatus", _tableDef);
            public static readonly IntegerColumn VNAREVREASON = DatabaseColumn.Create<IntegerColumn>("vnarevreason", _tableDef);
            /// <summary>
            /// The only date and time column, typed DateTimeColumn to match DataType.DateTime in
            /// initTableDef.
            /// </summary>
            public static readonly DateTimeColumn CREATEDATE = DatabaseColumn.Create<DateTimeColumn>("createdate", _tableDef);
            public static readonly IntegerColumn DICOMLEVEL = DatabaseColumn.Create<IntegerColumn>("dicomlevel", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All holds all fifteen handles, listed in the same order as the column array.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(VNAXTAGNUM, PARENTTAGNUM, SEQNUM, VNASTUDYNUM, VNASERIESNUM, VNAINSTANCENUM, DICOMTAGGROUP, DICOMTAGELEMENT, DICOMXTAGVALUE, VNAREVNUM, VNAREVSTATUS, VNAREVREASON, CREATEDATE, DICOMLEVEL, FLAGS);
        }

        /// <summary>
        /// Plain string constants for callers that need only the column names. They repeat the
        /// literals used in Columns and initTableDef, so a rename must change all three places.
        /// </summary>
        public static class ColumnNames
        {
            public const string VNAXTAGNUM = "vnaxtagnum";
            public const string PARENTTAGNUM = "parenttagnum";
            public const string SEQNUM = "seqnum";
            public const string VNASTUDYNUM = "vnastudynum";
            public const string VNASERIESNUM = "vnaseriesnum";
            public const string VNAINSTANCENUM = "vnainstancenum";
            public const string DICOMTAGGROUP = "dicomtaggroup";
            public const string DICOMTAGELEMENT = "dicomtagelement";
            public const string DICOMXTAGVALUE = "dicomxtagvalue";
            public const string VNAREVNUM = "vnarevnum";
            public const string VNAREVSTATUS = "vnarevstatus";
            public const string VNAREVREASON = "vnarevreason";
            public const string CREATEDATE = "createdate";
            public const string DICOMLEVEL = "dicomlevel";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// First half of the composite key. The caller must assign it, since SetMaxnumKey leaves it
        /// untouched and no counter is attached.
        /// </summary>
        public long vnaxtagnum
        {
            get { return _vnaxtagnum; }
            set { setFieldIfDifferent(ref _vnaxtagnum, value, "vnaxtagnum"); }
        }
        private long _vnaxtagnum;

        /// <summary>
        /// An ordinary integer column. No index or key in initTableDef covers it, so the table
        /// definition does not link it to any other row.
        /// </summary>
        public long parenttagnum
        {
            get { return _parenttagnum; }
            set { setFieldIfDifferent(ref _parenttagnum, value, "parenttagnum"); }
        }
        private long _parenttagnum;

        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }
        private long _seqnum;

        /// <summary>
        /// Leading column of the vnaxtag2 index, so lookups by study together with revision can use
        /// that index.
        /// </summary>
        public long vnastudynum
        {
            get { return _vnastudynum; }
            set { setFieldIfDifferent(ref _vnastudynum, value, "vnastudynum"); }
        }
        private long _vnastudynum;

        public long vnaseriesnum
        {
            get { return _vnaseriesnum; }
            set { setFieldIfDifferent(ref _vnaseriesnum, value, "vnaseriesnum"); }
        }
        private long _vnaseriesnum;

        public long vnainstancenum
        {
            get { return _vnainstancenum; }
            set { setFieldIfDifferent(ref _vnainstancenum, value, "vnainstancenum"); }
        }
        private long _vnainstancenum;

        public long dicomtaggroup
        {
            get { return _dicomtaggroup; }
            set { setFieldIfDifferent(ref _dicomtaggroup, value, "dicomtaggroup"); }
        }
        private long _dicomtaggroup;

        public long dicomtagelement
        {
            get { return _dicomtagelement; }
            set { setFieldIfDifferent(ref _dicomtagelement, value, "dicomtagelement"); }
        }
        private long _dicomtagelement;

        public string dicomxtagvalue
        {
            get { return _dicomxtagvalue; }
            set { setFieldIfDifferent(ref _dicomxtagvalue, value, "dicomxtagvalue"); }
        }
        /// <summary>
        /// The platform default string rather than null, so an unsaved tag maps a defined value.
        /// </summary>
        private string _dicomxtagvalue = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Second half of the composite key. It also appears in both indexes, so a wrong revision
        /// number affects uniqueness and study lookups alike.
        /// </summary>
        public long vnarevnum
        {
            get { return _vnarevnum; }
            set { setFieldIfDifferent(ref _vnarevnum, value, "vnarevnum"); }
        }
        private long _vnarevnum;

        public long vnarevstatus
        {
            get { return _vnarevstatus; }
            set { setFieldIfDifferent(ref _vnarevstatus, value, "vnarevstatus"); }
        }
        private long _vnarevstatus;

        public long vnarevreason
        {
            get { return _vnarevreason; }
            set { setFieldIfDifferent(ref _vnarevreason, value, "vnarevreason"); }
        }
        private long _vnarevreason;

        public DateTime createdate
        {
            get { return _createdate; }
            set { setFieldIfDifferent(ref _createdate, value, "createdate"); }
        }
        /// <summary>
        /// Starts at the platform default date instead of DateTime.MinValue, so unset rows use the
        /// platform's sentinel date.
        /// </summary>
        private DateTime _createdate = Default.ONBASE_DEFAULT_DATETIME;

        public long dicomlevel
        {
            get { return _dicomlevel; }
            set { setFieldIfDifferent(ref _dicomlevel, value, "dicomlevel"); }
        }
        private long _dicomlevel;

        /// <summary>
        /// Stored as a plain long. No bit meanings are defined or checked in this class.
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        private long _flags;

        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Lazy and unsynchronized. Concurrent first calls can only store the same type
                // name, which equals the table name in initTableDef, so every caller gets the same
                // result.
                if (_tableName == null)
                {
                    _tableName = typeof(vnaxtag).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// The mapper binds each backing field by reference. Adding a column needs a matching
        /// field, a Columns entry, a ColumnDefinition and a MapColumn call here.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Only registers a lambda here; no mapping happens during this call. The lambda
            // captures this instance, so each ref points at this object's own fields.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _vnaxtagnum, Columns.VNAXTAGNUM);
                objectMapper.MapColumn(ref _parenttagnum, Columns.PARENTTAGNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _vnastudynum, Columns.VNASTUDYNUM);
                objectMapper.MapColumn(ref _vnaseriesnum, Columns.VNASERIESNUM);
                objectMapper.MapColumn(ref _vnainstancenum, Columns.VNAINSTANCENUM);
                objectMapper.MapColumn(ref _dicomtaggroup, Columns.DICOMTAGGROUP);
                objectMapper.MapColumn(ref _dicomtagelement, Columns.DICOMTAGELEMENT);
                objectMapper.MapColumn(ref _dicomxtagvalue, Columns.DICOMXTAGVALUE);
                objectMapper.MapColumn(ref _vnarevnum, Columns.VNAREVNUM);
                objectMapper.MapColumn(ref _vnarevstatus, Columns.VNAREVSTATUS);
                objectMapper.MapColumn(ref _vnarevreason, Columns.VNAREVREASON);
                // The DateTime field is paired with the DateTimeColumn handle. Each field's type
                // must fit the kind of handle it is mapped to.
                objectMapper.MapColumn(ref _createdate, Columns.CREATEDATE);
                objectMapper.MapColumn(ref _dicomlevel, Columns.DICOMLEVEL);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        /// <summary>
        /// Left empty: no key is generated here, and no column carries a MaxNumKey. Callers must
        /// set vnaxtagnum and vnarevnum themselves before saving.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        /// <summary>
        /// False keeps the standard key path. With the empty SetMaxnumKey, no key value is produced
        /// inside this class.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
				return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            // The array size must equal the number of columns assigned below; a slot left unfilled
            // would stay null.
            ColumnDefinition[] columns = new ColumnDefinition[15];
            // The first half of the composite key. The same number repeats once for each revision
            // row.
            columns[0] = new ColumnDefinition("vnaxtagnum", DataType.Integer) { Property = "_vnaxtagnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
            columns[1] = new ColumnDefinition("parenttagnum", DataType.Integer) { Property = "_parenttagnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[2] = new ColumnDefinition("seqnum", DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[3] = new ColumnDefinition("vnastudynum", DataType.Integer) { Property = "_vnastudynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[4] = new ColumnDefinition("vnaseriesnum", DataType.Integer) { Property = "_vnaseriesnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[5] = new ColumnDefinition("vnainstancenum", DataType.Integer) { Property = "_vnainstancenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[6] = new ColumnDefinition("dicomtaggroup", DataType.Integer) { Property = "_dicomtaggroup", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[7] = new ColumnDefinition("dicomtagelement", DataType.Integer) { Property = "_dicomtagelement", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // Char column capped at 64 characters. A longer tag value does not fit this
            // definition.
            columns[8] = new ColumnDefinition("dicomxtagvalue", DataType.Char, 64L) { Property = "_dicomxtagvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // The second primary key column. Each revision of a tag is a separate row under the
            // same vnaxtagnum, for example tag 7 at revisions 1 and 2.
            columns[9] = new ColumnDefinition("vnarevnum", DataType.Integer) { Property = "_vnarevnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
            columns[10] = new ColumnDefinition("vnarevstatus", DataType.Integer) { Property = "_vnarevstatus", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[11] = new ColumnDefinition("vnarevreason", DataType.Integer) { Property = "_vnarevreason", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // createdate is the only DateTime column; the unsaved value comes from the field
            // initializer, not from this definition.
            columns[12] = new ColumnDefinition("createdate", DataType.DateTime) { Property = "_createdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[13] = new ColumnDefinition("dicomlevel", DataType.Integer) { Property = "_dicomlevel", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[14] = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            // Two indexes. The first enforces the composite key; the second serves study lookups.
            IndexDefinition[] indexes = new IndexDefinition[2];
            // Unique over (vnaxtagnum, vnarevnum). This enforces the composite key, so the same
            // revision of one tag cannot be stored twice.
            indexes[0] = new IndexDefinition("vnaxtag1", new ColumnDefinition[] { columns[0], columns[9] }, DbSpace.Tables) { IsUnique = true };
            // Non-unique lookup by study and revision. Many tags share one study and revision.
            indexes[1] = new IndexDefinition("vnaxtag2", new ColumnDefinition[] { columns[3], columns[9] }, DbSpace.Tables);

            // The table and both indexes sit in the Tables space. The type argument ties this
            // definition back to vnaxtag.
            return new TableDefinition("vnaxtag", columns, indexes, DbSpace.Tables, typeof(vnaxtag), "dranerel");
        }
 
        /// <summary>
        /// Leaves every field at its initializer: the long fields at 0, including both key parts,
        /// and the string and date at the platform defaults.
        /// </summary>
        public vnaxtag()
        {
        }
    }
}
