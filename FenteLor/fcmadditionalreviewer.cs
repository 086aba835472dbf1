/*
 * Describes the fcmadditionalreviewer table and holds one of its rows, tying a reviewer user
 * number, a review status, flags and two dates to the etitemid, entitytypenum and seqnum values
 * that its secondary index covers. initTableDef builds the static definition first, the nested
 * Columns objects bind to it, and the map action in InitializeColumns pairs each backing field
 * with one of those columns. The properties route caller edits through setFieldIfDifferent. A new
 * object keeps fcaddreviewernum at zero until SetMaxnumKey draws a key. Unlike the other tables
 * here, the table and its indices pass named DbSpace values instead of DbSpace.None.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    /// <summary>
    /// Maps one row of fcmadditionalreviewer, which holds one reviewer per row; fcaddreviewernum is
    /// the primary key.
    /// </summary>
    [System.Serializable]
    public sealed class fcmadditionalreviewer : DataObject
    {
        #region Fields
        /// <summary>
        /// Zero on a new object; SetMaxnumKey replaces it only while it is still zero, and a loaded
        /// row brings its own value through the map action.
        /// </summary>
        private long _fcaddreviewernum;
        private long _etitemid;
        private long _entitytypenum;
        /// <summary>
        /// Third column of the secondary index, after etitemid and entitytypenum, so within that
        /// index it orders rows that share those two values.
        /// </summary>
        private long _seqnum;
        private long _reviewerusernum;
        /// <summary>
        /// A plain long with no range check in this class; any value the caller sets is stored as
        /// given.
        /// </summary>
        private long _reviewstatus;
        private long _flags;
        /// <summary>
        /// Both dates start at the shared default DateTime instead of DateTime.MinValue, so code
        /// that tests whether a date has been set should compare against that default.
        /// </summary>
        private DateTime _readydate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _reviewdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private static String _tableName;
        #endregion Fields

        /// <summary>
        /// All instances share the single static definition returned here.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Public Properties
        public long fcaddreviewernum
        {
            get { return _fcaddreviewernum; }
            // Setting the key by hand before SetMaxnumKey runs stops a key from being drawn,
            // because SetMaxnumKey acts only on zero.
            set { setFieldIfDifferent(ref _fcaddreviewernum, value, "fcaddreviewernum"); }
        }

        public long etitemid
        {
            get { return _etitemid; }
            set { setFieldIfDifferent(ref _etitemid, value, "etitemid"); }
        }

        public long entitytypenum
        {
            get { return _entitytypenum; }
            set { setFieldIfDifferent(ref _entitytypenum, value, "entitytypenum"); }
        }

        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }

        public long reviewerusernum
        {
            get { return _reviewerusernum; }
            set { setFieldIfDifferent(ref _reviewerusernum, value, "reviewerusernum"); }
        }

        public long reviewstatus
        {
            get { return _reviewstatus; }
            set { setFieldIfDifferent(ref _reviewstatus, value, "reviewstatus"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        public DateTime readydate
        {
            get { return _readydate; }
            // DateTime is a value type, so this field never holds null; it starts at the shared
            // default DateTime and changes only when set or loaded.
            set { setFieldIfDifferent(ref _readydate, value, "readydate"); }
        }

        public DateTime reviewdate
        {
            get { return _reviewdate; }
            set { setFieldIfDifferent(ref _reviewdate, value, "reviewdate"); }
        }

        ///<summary>
        /// fcmadditionalreviewer - FCMAdditionalReviewer:Data
        ///</summary>
        public static String TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Resolves to "fcmadditionalreviewer", which matches the table name literal in
                    // initTableDef; a class rename would change this value but not that literal.
                    _tableName = typeof(fcmadditionalreviewer).Name;
                }
                return _tableName;
            }
        }
        #endregion Public Properties

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each MapColumn call passes a backing field by reference, so loading a row writes the
            // fields directly without the property setters; the nine calls follow the column order
            // of initTableDef and Columns.All.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._fcaddreviewernum, Columns.FCADDREVIEWERNUM);

                objectMapper.MapColumn(ref this._etitemid, Columns.ETITEMID);

                objectMapper.MapColumn(ref this._entitytypenum, Columns.ENTITYTYPENUM);

                objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);

                objectMapper.MapColumn(ref this._reviewerusernum, Columns.REVIEWERUSERNUM);

                objectMapper.MapColumn(ref this._reviewstatus, Columns.REVIEWSTATUS);

                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);

                // The two date fields map to DateTimeColumn objects, matching their
                // DataType.DateTime definitions in initTableDef.
                objectMapper.MapColumn(ref this._readydate, Columns.READYDATE);

                objectMapper.MapColumn(ref this._reviewdate, Columns.REVIEWDATE);
            });
        }

        /// <summary>
        /// A nonzero fcaddreviewernum is kept, so a row that already has its key never draws a new
        /// one.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (fcaddreviewernum == 0)
            {
                // Draws from the FCAddReviewerNum counter of the shared key source for the given
                // data source.
                fcaddreviewernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCAddReviewerNum);
            }
        }

        /// <summary>
        /// Fixed at false, as in the other data objects in these files.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Must be initialized before the nested Columns class reads _tableDef, which static
        /// initialization order guarantees here.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// The names passed here must match names defined in initTableDef; seven columns are
        /// IntegerColumn and two DateTimeColumn, following the DataType of each definition.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn FCADDREVIEWERNUM = DatabaseColumn.Create<IntegerColumn>("fcaddreviewernum", _tableDef);
            public static readonly IntegerColumn ETITEMID = DatabaseColumn.Create<IntegerColumn>("etitemid", _tableDef);
            public static readonly IntegerColumn ENTITYTYPENUM = DatabaseColumn.Create<IntegerColumn>("entitytypenum", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly IntegerColumn REVIEWERUSERNUM = DatabaseColumn.Create<IntegerColumn>("reviewerusernum", _tableDef);
            public static readonly IntegerColumn REVIEWSTATUS = DatabaseColumn.Create<IntegerColumn>("reviewstatus", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly DateTimeColumn READYDATE = DatabaseColumn.Create<DateTimeColumn>("readydate", _tableDef);
            public static readonly DateTimeColumn REVIEWDATE = DatabaseColumn.Create<DateTimeColumn>("reviewdate", _tableDef);
            /// <summary>
            /// All must name every column here; a column left out would be missing from the set of
            /// all columns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(FCADDREVIEWERNUM, ETITEMID, ENTITYTYPENUM, SEQNUM, REVIEWERUSERNUM, REVIEWSTATUS, FLAGS, READYDATE, REVIEWDATE);
        }

        /// <summary>
        /// String constants with the same nine names, usable where a compile-time constant is
        /// needed; a renamed column must be changed here too.
        /// </summary>
        public static class ColumnNames
        {
            public const string FCADDREVIEWERNUM = "fcaddreviewernum";
            public const string ETITEMID = "etitemid";
            public const string ENTITYTYPENUM = "entitytypenum";
            public const string SEQNUM = "seqnum";
            public const string REVIEWERUSERNUM = "reviewerusernum";
            public const string REVIEWSTATUS = "reviewstatus";
            public const string FLAGS = "flags";
            public const string READYDATE = "readydate";
            public const string REVIEWDATE = "reviewdate";
        }

        /// <summary>
        /// Builds a new TableDefinition on each call; within this class it is called only from the
        /// _tableDef initializer.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition fcaddreviewernum;
            fcaddreviewernum = new ColumnDefinition("fcaddreviewernum", DataType.Integer);
            fcaddreviewernum.Property = "_fcaddreviewernum";
            // Not an identity column, so the key must be set by SetMaxnumKey before the row is
            // inserted.
            fcaddreviewernum.IsPrimary = true;
            fcaddreviewernum.IsIdentity = false;
            // The only nonzero MaxNumKey in this table; the eight other columns set 0.
            fcaddreviewernum.MaxNumKey = 636;
            ColumnDefinition etitemid;
            etitemid = new ColumnDefinition("etitemid", DataType.Integer);
            etitemid.Property = "_etitemid";
            etitemid.IsPrimary = false;
            etitemid.IsIdentity = false;
            etitemid.MaxNumKey = 0;
            ColumnDefinition entitytypenum;
            entitytypenum = new ColumnDefinition("entitytypenum", DataType.Integer);
            entitytypenum.Property = "_entitytypenum";
            entitytypenum.IsPrimary = false;
            entitytypenum.IsIdentity = false;
            entitytypenum.MaxNumKey = 0;
            ColumnDefinition seqnum;
            seqnum = new ColumnDefinition("seqnum", DataType.Integer);
            seqnum.Property = "_seqnum";
            seqnum.IsPrimary = false;
            seqnum.IsIdentity = false;
            seqnum.MaxNumKey = 0;
            ColumnDefinition reviewerusernum;
            reviewerusernum = new ColumnDefinition("reviewerusernum", DataType.Integer);
            reviewerusernum.Property = "_reviewerusernum";
            reviewerusernum.IsPrimary = false;
            reviewerusernum.IsIdentity = false;
            reviewerusernum.MaxNumKey = 0;
            ColumnDefinition reviewstatus;
            reviewstatus = new ColumnDefinition("reviewstatus", DataType.Integer);
            reviewstatus.Property = "_reviewstatus";
            reviewstatus.IsPrimary = false;
            reviewstatus.IsIdentity = false;
            reviewstatus.MaxNumKey = 0;
            ColumnDefinition flags;
            flags = new ColumnDefinition("flags", DataType.Integer);
            flags.Property = "_flags";
            flags.IsPrimary = false;
            flags.IsIdentity = false;
            flags.MaxNumKey = 0;
            ColumnDefinition readydate;
            // Both date columns are plain DateTime columns and hold the shared default until a
            // value is set.
            readydate = new ColumnDefinition("readydate", DataType.DateTime);
            readydate.Property = "_readydate";
            readydate.IsPrimary = false;
            readydate.IsIdentity = false;
            readydate.MaxNumKey = 0;
            ColumnDefinition reviewdate;
            reviewdate = new ColumnDefinition("reviewdate", DataType.DateTime);
            reviewdate.Property = "_reviewdate";
            reviewdate.IsPrimary = false;
            reviewdate.IsIdentity = false;
            reviewdate.MaxNumKey = 0;
            // Both indices pass DbSpace.Index1 and the table passes DbSpace.Data1, where the other
            // tables in these files pass DbSpace.None.
            IndexDefinition[] indices;
            // The second index covers etitemid, entitytypenum and seqnum in that order, so a
            // lookup on etitemid alone or with entitytypenum matches its leading columns while one
            // on seqnum alone does not; being non-unique, it lets two rows share all three values.
            indices = new IndexDefinition[]
                {
                    new IndexDefinition("fcmadditionalreviewer1", new ColumnDefinition[] {fcaddreviewernum}, DbSpace.Index1),
                    new IndexDefinition("fcmadditionalreviewer2", new ColumnDefinition[] {etitemid, entitytypenum, seqnum}, DbSpace.Index1)
                };
            // Uniqueness is enforced only on the primary key index.
            indices[0].IsUnique = true;
            // Keep this column order in step with Columns.All and the map action, which list the
            // same nine columns.
            return new TableDefinition("fcmadditionalreviewer", new ColumnDefinition[] {fcaddreviewernum, etitemid, entitytypenum, seqnum, reviewerusernum, reviewstatus, flags, readydate, reviewdate}, indices, DbSpace.Data1, typeof(fcmadditionalreviewer), "dranerel");
        }

        /// <summary>
        /// Fields keep their initializers: numeric fields at 0, so there is no key yet, and both
        /// dates at the shared default DateTime.
        /// </summary>
        public fcmadditionalreviewer()
            : base()
        {
        }
    }


}
