using System;
using Meldanix.Data;


namespace FenteLor
{
    /// <summary>
    /// Represents properties for the [frmctlsub] DataObject.
    /// </summary>
    [Serializable]
    public sealed class frmctlsub : DataObject
    {
        #region Fields and TableDef

        /// <summary>
        /// One row holds one size entry of a control; seqnum tells apart several entries for the
        /// same control.
        /// </summary>
        private long _frmctlnum;

        private long _seqnum;

        private long _ctlsizex;

        private long _ctlsizey;

        private long _flags;

        private static string _tableName;


        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Public Property/Field Accessors

        public long frmctlnum
        {
            get
            {
                return _frmctlnum;
            }

            set
            {
                setFieldIfDifferent<long>(ref _frmctlnum, value, "frmctlnum");
            }
        }

        public long seqnum
        {
            get
            {
                return _seqnum;
            }

            set
            {
                setFieldIfDifferent<long>(ref _seqnum, value, "seqnum");
            }
        }

        public long ctlsizex
        {
            get
            {
                return _ctlsizex;
            }

            set
            {
                setFieldIfDifferent<long>(ref _ctlsizex, value, "ctlsizex");
            }
        }

        public long ctlsizey
        {
            get
            {
                return _ctlsizey;
            }

            set
            {
                setFieldIfDifferent<long>(ref _ctlsizey, value, "ctlsizey");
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
                setFieldIfDifferent<long>(ref _flags, value, "flags");
            }
        }

        #endregion // Public Property Accessors

        /// <summary>
        /// Gets the name of the table
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(frmctlsub).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Maps the fields to their columns
        /// </summary>
        /// <param name="builder">The builder used to initialize the columns</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _frmctlnum, Columns.FRMCTLNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _ctlsizex, Columns.CTLSIZEX);
                objectMapper.MapColumn(ref _ctlsizey, Columns.CTLSIZEY);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// No key is generated; the caller picks seqnum, and a repeat of (frmctlnum, seqnum) is
        /// rejected as a duplicate key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) { }
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        #region Table Columns

        public static class Columns
        {
            /// <summary>
            /// Represents the [frmctlnum] column
            /// </summary>
            public static readonly IntegerColumn FRMCTLNUM = DatabaseColumn.Create<IntegerColumn>("frmctlnum", _tableDef);

            /// <summary>
            /// Represents the [seqnum] column
            /// </summary>
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);

            /// <summary>
            /// Represents the [ctlsizex] column
            /// </summary>
            public static readonly IntegerColumn CTLSIZEX = DatabaseColumn.Create<IntegerColumn>("ctlsizex", _tableDef);

            /// <summary>
            /// Represents the [ctlsizey] column
            /// </summary>
            public static readonly IntegerColumn CTLSIZEY = DatabaseColumn.Create<IntegerColumn>("ctlsizey", _tableDef);

            /// <summary>
            /// Represents the [flags] column
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Allows for easier object construction with all columns typed properly
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { FRMCTLNUM, SEQNUM, CTLSIZEX, CTLSIZEY, FLAGS });
        }

        /// <summary>
        /// Since query flexibility is desired for most tables, the ColumnNames class provides
        /// short handed references to the string name of columns and properties to be used
        /// anywhere a string is necessary, as opposed to the IDatabaseColumn, 
        /// DatabaseColumn, and SmallIntColumn objects.  ALL CAPITALS
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Corresponds to Column/Property [frmctlnum]
            /// </summary>
            public const string FRMCTLNUM = "frmctlnum";

            /// <summary>
            /// Corresponds to Column/Property [seqnum]
            /// </summary>
            public const string SEQNUM = "seqnum";

            /// <summary>
            /// Corresponds to Column/Property [ctlsizex]
            /// </summary>
            public const string CTLSIZEX = "ctlsizex";

            /// <summary>
            /// Corresponds to Column/Property [ctlsizey]
            /// </summary>
            public const string CTLSIZEY = "ctlsizey";

            /// <summary>
            /// Corresponds to Column/Property [flags]
            /// </summary>
            public const string FLAGS = "flags";


        }
        #endregion


        /// <summary>
        /// Initialize the TableDefinition for this type.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns;
            IndexDefinition[] indices;
            // The primary key is (frmctlnum, seqnum); ctlsizex, ctlsizey and flags are plain data,
            // so they can change without changing the row's key.
            columns = new ColumnDefinition[] {
                new ColumnDefinition("frmctlnum", DataType.Integer) { Property="_frmctlnum", IsPrimary=true, IsIdentity=false, MaxNumKey=0 },
                new ColumnDefinition("seqnum", DataType.Integer) { Property="_seqnum", IsPrimary=true, IsIdentity=false, MaxNumKey=0 },
                new ColumnDefinition("ctlsizex", DataType.Integer) { Property="_ctlsizex", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
                new ColumnDefinition("ctlsizey", DataType.Integer) { Property="_ctlsizey", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
                new ColumnDefinition("flags", DataType.Integer) { Property="_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }
            };
            // The only index is on frmctlnum, to fetch every size entry of one control together.
            indices = new IndexDefinition[] {
                new IndexDefinition("frmctlsub1", new ColumnDefinition[] { columns[0] }, DbSpace.DefaultTableSpace)
            };
            return new TableDefinition("frmctlsub", columns, indices, DbSpace.DefaultTableSpace, typeof(frmctlsub), "dranerel");
        }

        /// <summary>
        /// Empty constructor just invokes base constructor.
        /// </summary>
        public frmctlsub() : base() { }
    }
}
