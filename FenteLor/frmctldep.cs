using System;
using Meldanix.Data;


namespace FenteLor
{
    /// <summary>
    /// Represents properties for the [frmctldep] DataObject.
    /// </summary>
    [Serializable]
    public sealed class frmctldep : DataObject
    {
        #region Fields and TableDef

        /// <summary>
        /// The three columns together form the primary key, so one control can hold several
        /// dependency rows that differ in depfrmitem or flags.
        /// </summary>
        private long _frmctlnum;

        private long _depfrmitem;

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

        public long depfrmitem
        {
            get
            {
                return _depfrmitem;
            }

            set
            {
                setFieldIfDifferent<long>(ref _depfrmitem, value, "depfrmitem");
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
                    _tableName = typeof(frmctldep).Name;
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
                objectMapper.MapColumn(ref _depfrmitem, Columns.DEPFRMITEM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// No key is generated here; the composite key comes entirely from the values the caller
        /// sets.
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
            /// Represents the [depfrmitem] column
            /// </summary>
            public static readonly IntegerColumn DEPFRMITEM = DatabaseColumn.Create<IntegerColumn>("depfrmitem", _tableDef);

            /// <summary>
            /// Represents the [flags] column
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Allows for easier object construction with all columns typed properly
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { FRMCTLNUM, DEPFRMITEM, FLAGS });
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
            /// Corresponds to Column/Property [depfrmitem]
            /// </summary>
            public const string DEPFRMITEM = "depfrmitem";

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
            // All three columns are primary, so changing flags on a saved row changes its key, not
            // just a data value.
            columns = new ColumnDefinition[] {
                new ColumnDefinition("frmctlnum", DataType.Integer) { Property="_frmctlnum", IsPrimary=true, IsIdentity=false, MaxNumKey=0 },
                new ColumnDefinition("depfrmitem", DataType.Integer) { Property="_depfrmitem", IsPrimary=true, IsIdentity=false, MaxNumKey=0 },
                new ColumnDefinition("flags", DataType.Integer) { Property="_flags", IsPrimary=true, IsIdentity=false, MaxNumKey=0 }
            };
            // Separate non-unique indexes on frmctlnum and depfrmitem allow lookup from either
            // side of a dependency.
            indices = new IndexDefinition[] {
                new IndexDefinition("frmctldep1", new ColumnDefinition[] { columns[0] }, DbSpace.DefaultTableSpace),
                new IndexDefinition("frmctldep2", new ColumnDefinition[] { columns[1] }, DbSpace.DefaultTableSpace)
            };
            return new TableDefinition("frmctldep", columns, indices, DbSpace.DefaultTableSpace, typeof(frmctldep), "dranerel");
        }

        /// <summary>
        /// Empty constructor just invokes base constructor.
        /// </summary>
        public frmctldep() : base() { }
    }
}
