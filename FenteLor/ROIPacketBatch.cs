/*
 * Defines the roipacketbatch data object, an eight-column row that the Meldanix data layer works
 * with through the schema built here. One static table definition is created by initTableDef when
 * the type initializes. The nested Columns class builds typed column handles from that definition,
 * and InitializeColumns binds each handle to its private backing field by reference. Property
 * setters pass every write to the base-class helper along with the column name. SetMaxnumKey fills
 * the primary key from the legacy key generator, but only while the key is still zero. Column
 * names have to agree across ColumnNames, Columns, the map action and the column definitions.
 */
namespace FenteLor
{
    /// <summary>
    /// Data object that maps to the roipacketbatch table.
    /// </summary>
    [System.Serializable]
    public sealed class roipacketbatch : Meldanix.Data.DataObject
    {

        #region Database Schema

        #region Properties

        /// <summary>
        /// Private backing fields for the integer columns. InitializeColumns maps them by
        /// reference, and initTableDef names each one in a definition's Property string, so
        /// renaming a field means changing that string too. The datecreated backing field is
        /// declared near the end of the class, together with its default.
        /// </summary>
        private long _roipacketbatchnum;
        private long _roirequestnum;
        private long _batchstatus;
        private long _usernum;
        private long _priority;
        private long _status;
        private long _flags;
        /// <summary>
        /// Cache for TableName. It starts null and is filled on the first read.
        /// </summary>
        private static string _tableName;

        #endregion

        #region Database Methods
        /// <summary>
        /// Returns the single static definition shared by every instance, so all objects of this
        /// type see the same column and index layout.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region Fields

        public long roipacketbatchnum
        {
            get
            {
                return _roipacketbatchnum;
            }
            set
            {
                // Every setter passes the backing field by reference plus the column name. That
                // string must stay equal to the matching ColumnNames constant.
                setFieldIfDifferent(ref _roipacketbatchnum, value, "roipacketbatchnum");
            }
        }

        public long roirequestnum
        {
            get
            {
                return _roirequestnum;
            }
            set
            {
                setFieldIfDifferent(ref _roirequestnum, value, "roirequestnum");
            }
        }

        public long batchstatus
        {
            get
            {
                return _batchstatus;
            }
            set
            {
                setFieldIfDifferent(ref _batchstatus, value, "batchstatus");
            }
        }

        public long usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                setFieldIfDifferent(ref _usernum, value, "usernum");
            }
        }

        public System.DateTime datecreated
        {
            get
            {
                return _datecreated;
            }
            set
            {
                // datecreated is the only DATETIME column. Until it is set, it holds the default
                // from its field initializer.
                setFieldIfDifferent(ref _datecreated, value, "datecreated");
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
                setFieldIfDifferent(ref _priority, value, "priority");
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
                setFieldIfDifferent(ref _status, value, "status");
            }
        }

        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        public static string TableName
        {
            get
            {
                // Filled lazily from nameof, which yields the class name roipacketbatch. That is
                // the same text passed as the table name in initTableDef.
                if(_tableName == null)
                {
                    _tableName = nameof(roipacketbatch);
                }
                return _tableName;
            }
        }

        #endregion

        #region Table and Columns

        public static class Columns
        {
            /// <summary>
            /// Each handle reads the outer class's _tableDef. Touching that static field runs the
            /// outer type initializer first, so the definition is built before it is passed to
            /// Create.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn ROIPACKETBATCHNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("roipacketbatchnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ROIREQUESTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("roirequestnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn BATCHSTATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("batchstatus", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn DATECREATED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("datecreated", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn PRIORITY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("priority", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn STATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("status", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All lists the eight handles in the same order as the column definitions array.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(ROIPACKETBATCHNUM, ROIREQUESTNUM, BATCHSTATUS, USERNUM, DATECREATED, PRIORITY, STATUS, FLAGS);
        }

        public static class ColumnNames
        {
            public const string ROIPACKETBATCHNUM = "roipacketbatchnum";
            public const string ROIREQUESTNUM = "roirequestnum";
            public const string BATCHSTATUS = "batchstatus";
            public const string USERNUM = "usernum";
            public const string DATECREATED = "datecreated";
            public const string PRIORITY = "priority";
            public const string STATUS = "status";
            public const string FLAGS = "flags";
        }

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // The map action binds each column handle to its backing field by reference, not to
            // the property. Anything written through these refs therefore does not go through
            // setFieldIfDifferent.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _roipacketbatchnum, Columns.ROIPACKETBATCHNUM);
                objectMapper.MapColumn(ref _roirequestnum, Columns.ROIREQUESTNUM);
                objectMapper.MapColumn(ref _batchstatus, Columns.BATCHSTATUS);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _datecreated, Columns.DATECREATED);
                objectMapper.MapColumn(ref _priority, Columns.PRIORITY);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        #endregion

        #region Keys

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced. A new object with roipacketbatchnum 0 gets a key from
            // the generator, while one already holding, say, 42 keeps it. A second call therefore
            // draws no second key.
            if(roipacketbatchnum == 0)
            {
                roipacketbatchnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RoiPacketBatchNum);
            }
        }

        public override bool UseNonStandardKeyGeneration => false;

        #endregion

        #region Schema Init

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Array positions matter here. The index definitions below refer to columns[0],
            // columns[1] and columns[6], so inserting or reordering entries retargets those
            // indexes without any error.
            var columns = new Meldanix.Data.ColumnDefinition[8];
            columns[0] = new Meldanix.Data.ColumnDefinition("roipacketbatchnum", Meldanix.Data.DataType.INTEGER);
            columns[0].Property = "_roipacketbatchnum";
            // roipacketbatchnum is the only primary column and the only one with a nonzero
            // MaxNumKey. The other seven columns use 0.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 877L;

            columns[1] = new Meldanix.Data.ColumnDefinition("roirequestnum", Meldanix.Data.DataType.INTEGER);
            columns[1].Property = "_roirequestnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0L;

            columns[2] = new Meldanix.Data.ColumnDefinition("batchstatus", Meldanix.Data.DataType.INTEGER);
            columns[2].Property = "_batchstatus";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0L;

            columns[3] = new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.INTEGER);
            columns[3].Property = "_usernum";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0L;

            columns[4] = new Meldanix.Data.ColumnDefinition("datecreated", Meldanix.Data.DataType.DATETIME);
            columns[4].Property = "_datecreated";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0L;

            columns[5] = new Meldanix.Data.ColumnDefinition("priority", Meldanix.Data.DataType.INTEGER);
            columns[5].Property = "_priority";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0L;

            columns[6] = new Meldanix.Data.ColumnDefinition("status", Meldanix.Data.DataType.INTEGER);
            columns[6].Property = "_status";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0L;

            columns[7] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER);
            columns[7].Property = "_flags";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0L;

            // Three indexes are defined. The first is a unique index on the primary key. The other
            // two are non-unique indexes on roirequestnum and status, so many batches may share a
            // request number or a status value.
            var indexes = new Meldanix.Data.IndexDefinition[3];
            indexes[0] = new Meldanix.Data.IndexDefinition("roipacketbatch1", new[] { columns[0] }, Meldanix.Data.DbSpace.SELECTDATA);
            indexes[0].IsUnique = true;

            indexes[1] = new Meldanix.Data.IndexDefinition("roipacketbatch2", new[] { columns[1] }, Meldanix.Data.DbSpace.SELECTDATA);

            indexes[2] = new Meldanix.Data.IndexDefinition("roipacketbatch3", new[] { columns[6] }, Meldanix.Data.DbSpace.SELECTDATA);

            // The table and its indexes are placed in the SELECTDATA space. The template, page
            // cost, overlay and pricing tables use MASTER instead.
            return new Meldanix.Data.TableDefinition("roipacketbatch", columns, indexes, Meldanix.Data.DbSpace.SELECTDATA, typeof(roipacketbatch), "dranerel");
        }

        /// <summary>
        /// Built once during type initialization, before any instance or the Columns class can read
        /// it.
        /// </summary>
        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        #endregion

        #endregion

        /// <summary>
        /// Default for datecreated, applied to each instance before the empty constructor body
        /// runs.
        /// </summary>
        System.DateTime _datecreated = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Creates a new instance of <see cref="roipacketbatch"/> using default property values.
        /// </summary>
        public roipacketbatch()
        {
        }

    }
}
