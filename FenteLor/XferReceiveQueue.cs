/*
 * Maps one row of the xferreceivequeue database table onto a serializable data object. Each column
 * is held in a private backing field behind a property whose setter passes the change to the base
 * class's setFieldIfDifferent, along with the property name. The static definition built by
 * initTableDef feeds the Columns descriptors. InitializeColumns binds those descriptors to the
 * backing fields so a mapper can load or store a row. Before a new row is saved, SetMaxnumKey
 * fills the primary key from the key generator if it is still zero.
 */
namespace FenteLor {
    using System;
    using Meldanix.Data;
    using FenteLor.Common;

    
    /// <summary>
    /// Marked serializable, so the instance backing fields travel with a serialized object; the
    /// static table definition is not instance state and is built per process by its initializer.
    /// </summary>
    [Serializable()]
    public sealed class xferreceivequeue : DataObject {

        /// <summary>
        /// Returns the single shared static definition, so every instance reports the same table,
        /// columns and indexes.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        #region public variables

        /// <summary>
        /// Primary key value; zero means no key has been assigned yet, which is the condition
        /// SetMaxnumKey checks before generating one.
        /// </summary>
        private long _xferrecievenum;

        public long xferrecievenum
        {
            get => _xferrecievenum;
            // The setter doesn't write the field directly: it hands the field by reference, the
            // new value and the property name to setFieldIfDifferent, so the base class decides
            // whether to store it and knows which property it concerns. Every property below
            // follows the same pattern.
            set => base.setFieldIfDifferent<long>(ref _xferrecievenum, value, nameof(xferrecievenum));
        }

        /// <summary>
        /// Date fields start at the shared default date from Default instead of the DateTime
        /// default, so a fresh object carries that value until a loaded row or a caller replaces
        /// it.
        /// </summary>
        private DateTime _datereceived = Default.ONBASE_DEFAULT_DATETIME;
        
        public DateTime datereceived
        {
            get => _datereceived;
            set => base.setFieldIfDifferent<DateTime>(ref _datereceived, value, nameof(datereceived));
        }

        private long _xferpackagenum;
        
        public long xferpackagenum
        {
            get => _xferpackagenum;
            set => base.setFieldIfDifferent<long>(ref _xferpackagenum, value, nameof(xferpackagenum));
        }

        private long _xfersitenum;
        
        public long xfersitenum
        {
            get => _xfersitenum;
            set => base.setFieldIfDifferent<long>(ref _xfersitenum, value, nameof(xfersitenum));
        }

        private long _status;
        
        public long status
        {
            get => _status;
            set => base.setFieldIfDifferent<long>(ref _status, value, nameof(status));
        }

        private DateTime _laststatusupdate = Default.ONBASE_DEFAULT_DATETIME;
        
        public DateTime laststatusupdate
        {
            get => _laststatusupdate;
            set => base.setFieldIfDifferent<DateTime>(ref _laststatusupdate, value, nameof(laststatusupdate));
        }

        /// <summary>
        /// Starts at the shared default string rather than null; its column is defined in
        /// initTableDef as Char with length 200.
        /// </summary>
        private string _xferreceivename = Default.ONBASE_DEFAULT_STRING;

        public string xferreceivename
        {
            get => _xferreceivename;
            set => base.setFieldIfDifferent<string>(ref _xferreceivename, value, nameof(xferreceivename));
        }

        private long _totaldocs;
        
        public long totaldocs
        {
            get => _totaldocs;
            set => base.setFieldIfDifferent<long>(ref _totaldocs, value, nameof(totaldocs));
        }

        private long _pagecount;
        
        public long pagecount
        {
            get => _pagecount;
            set => base.setFieldIfDifferent<long>(ref _pagecount, value, nameof(pagecount));
        }

        private long _batchnum;
        
        public long batchnum
        {
            get => _batchnum;
            set => base.setFieldIfDifferent<long>(ref _batchnum, value, nameof(batchnum));
        }

        private long _usernum;
        
        public long usernum
        {
            get => _usernum;
            set => base.setFieldIfDifferent<long>(ref _usernum, value, nameof(usernum));
        }

        private long _remotequeueid;

        public long remotequeueid
        {
            get => _remotequeueid;
            set => base.setFieldIfDifferent<long>(ref _remotequeueid, value, nameof(remotequeueid));
        }

        #endregion public variables

        #region Columns

        /// <summary>
        /// Typed column descriptors, each created by name against _tableDef. The same name strings
        /// are repeated in initTableDef, ColumnNames and InitializeColumns, so a renamed or added
        /// column has to be changed in all four places.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn XFERRECIEVENUM = DatabaseColumn.Create<IntegerColumn>("xferrecievenum", _tableDef);
            public static readonly DateTimeColumn DATERECEIVED = DatabaseColumn.Create<DateTimeColumn>("datereceived", _tableDef);
            public static readonly IntegerColumn XFERPACKAGENUM = DatabaseColumn.Create<IntegerColumn>("xferpackagenum", _tableDef);
            public static readonly IntegerColumn XFERSITENUM = DatabaseColumn.Create<IntegerColumn>("xfersitenum", _tableDef);
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            public static readonly DateTimeColumn LASTSTATUSUPDATE = DatabaseColumn.Create<DateTimeColumn>("laststatusupdate", _tableDef);
            public static readonly CharColumn XFERRECEIVENAME = DatabaseColumn.Create<CharColumn>("xferreceivename", _tableDef);
            public static readonly IntegerColumn TOTALDOCS = DatabaseColumn.Create<IntegerColumn>("totaldocs", _tableDef);
            public static readonly IntegerColumn PAGECOUNT = DatabaseColumn.Create<IntegerColumn>("pagecount", _tableDef);
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn REMOTEQUEUEID = DatabaseColumn.Create<IntegerColumn>("remotequeueid", _tableDef);

            /// <summary>
            /// Groups all twelve descriptors in table order, for callers that need the full column
            /// list as one value.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                XFERRECIEVENUM,
                DATERECEIVED,
                XFERPACKAGENUM,
                XFERSITENUM,
                STATUS,
                LASTSTATUSUPDATE,
                XFERRECEIVENAME,
                TOTALDOCS,
                PAGECOUNT,
                BATCHNUM,
                USERNUM,
                REMOTEQUEUEID
            });
        }

        /// <summary>
        /// Plain compile-time name constants for code that needs a string rather than a descriptor;
        /// they repeat the literals used in Columns and initTableDef.
        /// </summary>
        public static class ColumnNames {
            public const string XFERRECIEVENUM = "xferrecievenum";
            public const string DATERECEIVED = "datereceived";
            public const string XFERPACKAGENUM = "xferpackagenum";
            public const string XFERSITENUM = "xfersitenum";
            public const string STATUS = "status";
            public const string LASTSTATUSUPDATE = "laststatusupdate";
            public const string XFERRECEIVENAME = "xferreceivename";
            public const string TOTALDOCS = "totaldocs";
            public const string PAGECOUNT = "pagecount";
            public const string BATCHNUM = "batchnum";
            public const string USERNUM = "usernum";
            public const string REMOTEQUEUEID = "remotequeueid";
        }

        #endregion Columns

        /// <summary>
        /// Built once by initTableDef during static initialization. Columns reads this field, and
        /// that read triggers this class's static initializer, so the definition exists before any
        /// descriptor is created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        /// <summary>
        /// The table name that is used in the database for this table
        /// </summary>
        public static string TableName {
            // Computed lazily from the class name, so it yields "xferreceivequeue", the same
            // string passed to the TableDefinition; renaming the class would change this value but
            // not the table definition.
            get {
                if (_tableName == null)
                {
                    _tableName = typeof(xferreceivequeue).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each backing field is passed by reference, so the mapper reads and writes the fields
            // directly and bypasses the property setters and setFieldIfDifferent. Each field is
            // paired with the Columns descriptor of the same name.
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref this._xferrecievenum, Columns.XFERRECIEVENUM);
                objectMapper.MapColumn(ref this._datereceived, Columns.DATERECEIVED);
                objectMapper.MapColumn(ref this._xferpackagenum, Columns.XFERPACKAGENUM);
                objectMapper.MapColumn(ref this._xfersitenum, Columns.XFERSITENUM);
                objectMapper.MapColumn(ref this._status, Columns.STATUS);
                objectMapper.MapColumn(ref this._laststatusupdate, Columns.LASTSTATUSUPDATE);
                objectMapper.MapColumn(ref this._xferreceivename, Columns.XFERRECEIVENAME);
                objectMapper.MapColumn(ref this._totaldocs, Columns.TOTALDOCS);
                objectMapper.MapColumn(ref this._pagecount, Columns.PAGECOUNT);
                objectMapper.MapColumn(ref this._batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref this._remotequeueid, Columns.REMOTEQUEUEID);
            });
        }

        public override void SetMaxnumKey(string dataSourceName) {
            // Only a zero key is replaced. A new object, whose key is still 0, gets a value from
            // KeyGenerator.GenerateLegacyKey for the given data source. An object already holding
            // a key such as 57 keeps it, so a second call doesn't draw another key. The assignment
            // goes through the property setter.
            if (this.xferrecievenum == 0) {
                this.xferrecievenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.XferRecieveNum);
             }
        }

        /// <summary>
        /// Control for non standard way key generation. 
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef() {
            // Array order matters: the index definitions below pick columns by position, so
            // inserting or reordering entries here silently changes which columns they cover. Each
            // Property string names the backing field for its column.
            ColumnDefinition[] columns = {
                    new ColumnDefinition("xferrecievenum", DataType.Integer)
                {
                    // The only primary column and the only one with a nonzero MaxNumKey. It is not
                    // an identity column, so its value comes from SetMaxnumKey or the caller
                    // rather than the database.
                    Property = "_xferrecievenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 489,
                },
                    new ColumnDefinition("datereceived", DataType.DateTime)
                {
                    Property = "_datereceived",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                    new ColumnDefinition("xferpackagenum", DataType.Integer)
                {
                    Property = "_xferpackagenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                    new ColumnDefinition("xfersitenum", DataType.Integer)
                {
                    Property = "_xfersitenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                    new ColumnDefinition("status", DataType.Integer)
                {
                    Property = "_status",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                    new ColumnDefinition("laststatusupdate", DataType.DateTime)
                {
                    Property = "_laststatusupdate",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                    new ColumnDefinition("xferreceivename", DataType.Char, 200L)
                {
                    Property = "_xferreceivename",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                    new ColumnDefinition("totaldocs", DataType.Integer)
                {
                    Property = "_totaldocs",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                    new ColumnDefinition("pagecount", DataType.Integer)
                {
                    Property = "_pagecount",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                    new ColumnDefinition("batchnum", DataType.Integer)
                {
                    Property = "_batchnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                    new ColumnDefinition("usernum", DataType.Integer)
                {
                    Property = "_usernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                    new ColumnDefinition("remotequeueid", DataType.Integer)
                {
                    Property = "_remotequeueid",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                }
            };
            // By position, index 1 covers xferrecievenum, index 2 covers xferpackagenum then
            // datereceived, and index 3 covers status then datereceived. A lookup can use a
            // composite index only through its leading column.
            IndexDefinition[] indexes = {
                    new IndexDefinition("xferreceivequeue1", new ColumnDefinition[] { columns[0] }, DbSpace.DEFAULT)
                {
                    // Unique on the key alone, so the database rejects a second row with the same
                    // xferrecievenum.
                    IsUnique = true,
                },
                    new IndexDefinition("xferreceivequeue2", new ColumnDefinition[] { columns[2], columns[1] }, DbSpace.DEFAULT),
                    new IndexDefinition("xferreceivequeue3", new ColumnDefinition[] { columns[4], columns[1] }, DbSpace.DEFAULT),
            };
            // Creates the table in the default space under the "dranerel" owner/schema argument.
            return new TableDefinition("xferreceivequeue", columns, indexes, DbSpace.DEFAULT, typeof(xferreceivequeue), "dranerel");
        }
    }
}
