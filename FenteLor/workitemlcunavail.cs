/*
 * Maps one row of the workitemlcunavail table to an object with fourteen fields. The static
 * TableDefinition built by initTableDef describes the columns, the four-column primary key, one
 * index and the storage space. The nested Columns class builds typed column handles from that same
 * definition, and InitializeColumns binds each private field to its handle by reference. Each
 * property setter routes writes through setFieldIfDifferent with the column name. The Property
 * strings in initTableDef, the ColumnNames constants and the field names must all stay in step.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;

    [Serializable()]
    public sealed class workitemlcunavail: DataObject
    {
        /// <summary>
        /// These four fields, lcnum, statenum, contentnum and wfcontenttype, form the composite
        /// primary key in initTableDef, so a row is identified only by all four values together.
        /// Like the other long fields, they start at 0 until assigned or mapped.
        /// </summary>
        private long _lcnum;
        private long _statenum;
        private long _contentnum;
        private long _wfcontenttype;
        /// <summary>
        /// The DateTime fields start at the shared default from Common.Default rather than
        /// default(DateTime), so an unset date holds that value when the row is written.
        /// </summary>
        private DateTime _transdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _priority;
        private long _versionid;
        private long _ownernum;
        private long _ownedstatus;
        private DateTime _ownedsince = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _lastupdated = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _flags;
        private long _status;
        private long _contentclassnum;

        /// <summary>
        /// Filled on the first read of TableName and cached. It has no initializer and is left out
        /// of the type's static setup.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Built once when the type is initialized, because the static initializer calls
        /// initTableDef. Columns reads this field, so it must be set before any Columns handle is
        /// created. Accessing it from Columns triggers this class's static setup first.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Returns the single shared definition, so every instance reports the same TableDefinition
        /// object and no per-instance copy exists.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Every property follows this pattern: the getter returns the private field, and the
        /// setter passes that field by reference with its column name to setFieldIfDifferent. The
        /// column name passed here must match the name in initTableDef and ColumnNames.
        /// </summary>
        public long lcnum
        {
            get
            {
                return _lcnum;
            }
            set
            {
                setFieldIfDifferent(ref this._lcnum, value, "lcnum");
            }
        }

        public long statenum
        {
            get
            {
                return _statenum;
            }
            set
            {
                setFieldIfDifferent(ref this._statenum, value, "statenum");
            }
        }

        public long contentnum
        {
            get
            {
                return _contentnum;
            }
            set
            {
                setFieldIfDifferent(ref this._contentnum, value, "contentnum");
            }
        }

        public long wfcontenttype
        {
            get
            {
                return _wfcontenttype;
            }
            set
            {
                setFieldIfDifferent(ref this._wfcontenttype, value, "wfcontenttype");
            }
        }

        /// <summary>
        /// Like ownedsince and lastupdated, this is a DateTime column. A value that was never set
        /// still holds the shared default rather than DateTime.MinValue.
        /// </summary>
        public DateTime transdate
        {
            get
            {
                return _transdate;
            }
            set
            {
                setFieldIfDifferent(ref this._transdate, value, "transdate");
            }
        }

        public long priority
        {
            get
            {
                return _priority;
            }
            set
            {
                setFieldIfDifferent(ref this._priority, value, "priority");
            }
        }

        public long versionid
        {
            get
            {
                return _versionid;
            }
            set
            {
                setFieldIfDifferent(ref this._versionid, value, "versionid");
            }
        }

        public long ownernum
        {
            get
            {
                return _ownernum;
            }
            set
            {
                setFieldIfDifferent(ref this._ownernum, value, "ownernum");
            }
        }

        public long ownedstatus
        {
            get
            {
                return _ownedstatus;
            }
            set
            {
                setFieldIfDifferent(ref this._ownedstatus, value, "ownedstatus");
            }
        }

        public DateTime ownedsince
        {
            get
            {
                return _ownedsince;
            }
            set
            {
                setFieldIfDifferent(ref this._ownedsince, value, "ownedsince");
            }
        }

        public DateTime lastupdated
        {
            get
            {
                return _lastupdated;
            }
            set
            {
                setFieldIfDifferent(ref this._lastupdated, value, "lastupdated");
            }
        }

        /// <summary>
        /// A plain long with no bit meanings defined in this class. Any interpretation of the
        /// stored number happens elsewhere.
        /// </summary>
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }

        public long status
        {
            get
            {
                return _status;
            }
            set
            {
                setFieldIfDifferent(ref this._status, value, "status");
            }
        }

        public long contentclassnum
        {
            get
            {
                return _contentclassnum;
            }
            set
            {
                setFieldIfDifferent(ref this._contentclassnum, value, "contentclassnum");
            }
        }

        /// <summary>
        /// Builds the table schema column by column, in the same order used by Columns.All and
        /// InitializeColumns. Each column gets a database name, a DataType, the name of the backing
        /// private field, a primary-key flag, identity off and MaxNumKey 0. It then adds one index
        /// and wraps everything in a TableDefinition tied to this type.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The array length of 14 must equal the number of columns filled below. If a slot is
            // left unfilled, it remains null inside the definition.
            ColumnDefinition[] cols = new ColumnDefinition[14];
            // Columns 0 through 3 are marked primary, which makes the key composite. Because none
            // of them is an identity column, their values come from the assigned fields.
            cols[0] = new ColumnDefinition("lcnum", DataType.Integer);
            // Property holds the private field name as a string, so renaming a field without
            // updating this string breaks the link between the column and the field.
            cols[0].Property = "_lcnum";
            cols[0].IsPrimary = true;
            cols[0].IsIdentity = false;
            cols[0].MaxNumKey = 0;
            cols[1] = new ColumnDefinition("statenum", DataType.Integer);
            cols[1].Property = "_statenum";
            cols[1].IsPrimary = true;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;
            cols[2] = new ColumnDefinition("contentnum", DataType.Integer);
            cols[2].Property = "_contentnum";
            cols[2].IsPrimary = true;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;
            cols[3] = new ColumnDefinition("wfcontenttype", DataType.Integer);
            cols[3].Property = "_wfcontenttype";
            cols[3].IsPrimary = true;
            cols[3].IsIdentity = false;
            cols[3].MaxNumKey = 0;
            // From here on every column has IsPrimary set to false, so transdate through
            // contentclassnum are ordinary data columns.
            cols[4] = new ColumnDefinition("transdate", DataType.DateTime);
            cols[4].Property = "_transdate";
            cols[4].IsPrimary = false;
            cols[4].IsIdentity = false;
            cols[4].MaxNumKey = 0;
            cols[5] = new ColumnDefinition("priority", DataType.Integer);
            cols[5].Property = "_priority";
            cols[5].IsPrimary = false;
            cols[5].IsIdentity = false;
            cols[5].MaxNumKey = 0;
            cols[6] = new ColumnDefinition("versionid", DataType.Integer);
            cols[6].Property = "_versionid";
            cols[6].IsPrimary = false;
            cols[6].IsIdentity = false;
            cols[6].MaxNumKey = 0;
            cols[7] = new ColumnDefinition("ownernum", DataType.Integer);
            cols[7].Property = "_ownernum";
            cols[7].IsPrimary = false;
            cols[7].IsIdentity = false;
            cols[7].MaxNumKey = 0;
            cols[8] = new ColumnDefinition("ownedstatus", DataType.Integer);
            cols[8].Property = "_ownedstatus";
            cols[8].IsPrimary = false;
            cols[8].IsIdentity = false;
            cols[8].MaxNumKey = 0;
            cols[9] = new ColumnDefinition("ownedsince", DataType.DateTime);
            cols[9].Property = "_ownedsince";
            cols[9].IsPrimary = false;
            cols[9].IsIdentity = false;
            cols[9].MaxNumKey = 0;
            cols[10] = new ColumnDefinition("lastupdated", DataType.DateTime);
            cols[10].Property = "_lastupdated";
            cols[10].IsPrimary = false;
            cols[10].IsIdentity = false;
            cols[10].MaxNumKey = 0;
            cols[11] = new ColumnDefinition("flags", DataType.Integer);
            cols[11].Property = "_flags";
            cols[11].IsPrimary = false;
            cols[11].IsIdentity = false;
            cols[11].MaxNumKey = 0;
            cols[12] = new ColumnDefinition("status", DataType.Integer);
            cols[12].Property = "_status";
            cols[12].IsPrimary = false;
            cols[12].IsIdentity = false;
            cols[12].MaxNumKey = 0;
            cols[13] = new ColumnDefinition("contentclassnum", DataType.Integer);
            cols[13].Property = "_contentclassnum";
            cols[13].IsPrimary = false;
            cols[13].IsIdentity = false;
            cols[13].MaxNumKey = 0;
            // Only one index is declared, and it is separate from the primary key.
            IndexDefinition[] idxs = new IndexDefinition[1];
            // The index column order is contentnum, then contentclassnum, then wfcontenttype. This
            // differs from their order in the column array, so the leading column is contentnum.
            idxs[0] = new IndexDefinition("workitemlcunavail2", new ColumnDefinition[] {
                        cols[2],
                        cols[13],
                        cols[3]}, DbSpace.Temporary1);
            // The table name string is given explicitly, along with DbSpace.Temporary1, the same
            // space used by the index. The type argument ties the definition back to this class.
            return new TableDefinition("workitemlcunavail", cols, idxs, DbSpace.Temporary1, typeof(workitemlcunavail), "dranerel");
        }

        /// <summary>
        /// Returns the class name, which happens to equal the table name string passed to
        /// TableDefinition. If either one is renamed, the two values drift apart.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Concurrent first reads may each compute the name, but they all produce the same
                // string.
                if ((_tableName == null))
                {
                    _tableName = typeof(workitemlcunavail).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers a mapping action that binds every private field by reference to its Columns
        /// handle. This lets the mapper read and write the fields directly without going through
        /// the property setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Touching Columns inside the action triggers that class's static setup, which in turn
            // depends on _tableDef already existing.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
                objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
                objectMapper.MapColumn(ref _contentnum, Columns.CONTENTNUM);
                objectMapper.MapColumn(ref _wfcontenttype, Columns.WFCONTENTTYPE);
                objectMapper.MapColumn(ref _transdate, Columns.TRANSDATE);
                objectMapper.MapColumn(ref _priority, Columns.PRIORITY);
                objectMapper.MapColumn(ref _versionid, Columns.VERSIONID);
                objectMapper.MapColumn(ref _ownernum, Columns.OWNERNUM);
                objectMapper.MapColumn(ref _ownedstatus, Columns.OWNEDSTATUS);
                objectMapper.MapColumn(ref _ownedsince, Columns.OWNEDSINCE);
                objectMapper.MapColumn(ref _lastupdated, Columns.LASTUPDATED);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
                objectMapper.MapColumn(ref _contentclassnum, Columns.CONTENTCLASSNUM);
            });
        }

        /// <summary>
        /// This does nothing for this table, so no key value is generated here and the key fields
        /// keep whatever values were assigned.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Always false, so this type reports that it uses the standard key generation path.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Typed handles created by name from _tableDef, so each name must match a column declared
        /// in initTableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>("lcnum", workitemlcunavail._tableDef);
            public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>("statenum", workitemlcunavail._tableDef);
            public static readonly IntegerColumn CONTENTNUM = DatabaseColumn.Create<IntegerColumn>("contentnum", workitemlcunavail._tableDef);
            public static readonly IntegerColumn WFCONTENTTYPE = DatabaseColumn.Create<IntegerColumn>("wfcontenttype", workitemlcunavail._tableDef);
            public static readonly DateTimeColumn TRANSDATE = DatabaseColumn.Create<DateTimeColumn>("transdate", workitemlcunavail._tableDef);
            public static readonly IntegerColumn PRIORITY = DatabaseColumn.Create<IntegerColumn>("priority", workitemlcunavail._tableDef);
            public static readonly IntegerColumn VERSIONID = DatabaseColumn.Create<IntegerColumn>("versionid", workitemlcunavail._tableDef);
            public static readonly IntegerColumn OWNERNUM = DatabaseColumn.Create<IntegerColumn>("ownernum", workitemlcunavail._tableDef);
            public static readonly IntegerColumn OWNEDSTATUS = DatabaseColumn.Create<IntegerColumn>("ownedstatus", workitemlcunavail._tableDef);
            public static readonly DateTimeColumn OWNEDSINCE = DatabaseColumn.Create<DateTimeColumn>("ownedsince", workitemlcunavail._tableDef);
            public static readonly DateTimeColumn LASTUPDATED = DatabaseColumn.Create<DateTimeColumn>("lastupdated", workitemlcunavail._tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", workitemlcunavail._tableDef);
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", workitemlcunavail._tableDef);
            public static readonly IntegerColumn CONTENTCLASSNUM = DatabaseColumn.Create<IntegerColumn>("contentclassnum", workitemlcunavail._tableDef);
            /// <summary>
            /// Lists all fourteen handles in the same order as the column array.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {LCNUM,
            STATENUM,
            CONTENTNUM,
            WFCONTENTTYPE,
            TRANSDATE,
            PRIORITY,
            VERSIONID,
            OWNERNUM,
            OWNEDSTATUS,
            OWNEDSINCE,
            LASTUPDATED,
            FLAGS,
            STATUS,
            CONTENTCLASSNUM});
        }
        /// <summary>
        /// Constant column names for use where a string is needed. They duplicate the literals in
        /// initTableDef and must be kept identical.
        /// </summary>
        public static class ColumnNames
        {
            public const string LCNUM = "lcnum";
            public const string STATENUM = "statenum";
            public const string CONTENTNUM = "contentnum";
            public const string WFCONTENTTYPE = "wfcontenttype";
            public const string TRANSDATE = "transdate";
            public const string PRIORITY = "priority";
            public const string VERSIONID = "versionid";
            public const string OWNERNUM = "ownernum";
            public const string OWNEDSTATUS = "ownedstatus";
            public const string OWNEDSINCE = "ownedsince";
            public const string LASTUPDATED = "lastupdated";
            public const string FLAGS = "flags";
            public const string STATUS = "status";
            public const string CONTENTCLASSNUM = "contentclassnum";
        }
    }
}
